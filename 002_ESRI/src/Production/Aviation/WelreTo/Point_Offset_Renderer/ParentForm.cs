/*
 * Edits an offset renderer's settings as an ArcMap property page. Initialize clones the renderer
 * it receives and PopulatePage fills the combo boxes from the map's point layers and from the
 * selected layer's fields. After that, each control handler writes straight into the clone and
 * calls SetDirty. Apply copies the clone's properties one by one onto the renderer passed to it
 * and calls SetClean, so edits reach that renderer only then. While PopulatePage fills the
 * controls, the m_bSuspendEvents flag makes some handlers skip their writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using System.Runtime.InteropServices;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo.Point_Offset_Renderer
{
    [Guid("0253A8A9-5361-41BC-B18E-03B41663BC03")]
    [ComVisible(true)]
    public partial class ParentForm : BasePropertyPageForm
    {
        /// <summary>
        /// Host application, taken in Initialize and read by PopulatePage to reach the document's
        /// table of contents and focus map.
        /// </summary>
        private IApplication m_pApp;
        /// <summary>
        /// Map, then layer, then named lists of field names; rebuilt on every PopulatePage call,
        /// and PopulateFieldsCombo reads one layer's "RotationFields" and "RendererFields" lists
        /// from it.
        /// </summary>
        private Dictionary<IMap, Dictionary<ILayer, Dictionary<string, List<string>>>> m_pMapLayerFieldDictionary;
        /// <summary>
        /// Working clone of the renderer being edited; every handler writes here and Apply copies
        /// from here. If Initialize gets no IOffsetRenderer clone it stays null and Apply copies
        /// nothing.
        /// </summary>
        private IOffsetRenderer m_pOffsetRenderer;
        /// <summary>
        /// True while PopulatePage fills controls. The navaid, save and update handlers and
        /// TextValidation check it; the render field and rotation handlers do not, so the
        /// selections PopulateFieldsCombo makes are still written to the clone.
        /// </summary>
        private bool m_bSuspendEvents;
        public ParentForm()
        {
            InitializeComponent();
        }

        private void cboNavaids_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            try
            {
                if (m_bSuspendEvents) { return; }
                // The "<None>" entry carries a null object, so choosing it clears FixedLayer;
                // every other entry carries its feature layer.
                ObjectComboBoxItem oNavaid = cboNavaids.SelectedItem as ObjectComboBoxItem;
                IFeatureLayer pFeatLayer = oNavaid.CustomObject as IFeatureLayer;
                if (pFeatLayer == null)
                {
                    m_pOffsetRenderer.FixedLayer = null;
                }
                else
                {
                    m_pOffsetRenderer.FixedLayer = pFeatLayer;
                }
                SetDirty();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

        }

        private void cboRenderField_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            try
            {
                // The placeholder means offsets are calculated rather than read from a field, so
                // update and save are unchecked and disabled and OffsetField becomes empty. A real
                // field re-enables only the update box, because save is enabled only by checking
                // update.
                if (cboRenderField.Text == "<Calculate Offset>")
                {
                    chkUpdate.CheckState = CheckState.Unchecked;
                    chkUpdate.Enabled = false;
                    chkSave.CheckState = CheckState.Unchecked;
                    chkSave.Enabled = false;
                    m_pOffsetRenderer.OffsetField = "";
                }
                else
                {
                    chkUpdate.Enabled = true;
                    m_pOffsetRenderer.OffsetField = cboRenderField.Text;
                }
                SetDirty();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

        }

        /// <summary>
        /// "&lt;None&gt;" is stored as an empty RotationField. This handler has no try block and no
        /// suspend check, so it also runs when PopulateFieldsCombo sets the selection.
        /// </summary>
        private void cboRotation_SelectedIndexChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            (m_pOffsetRenderer as IRotationRenderer).RotationField = cboRotation.Text == "<None>" ? "" : cboRotation.Text;
            SetDirty();
        }

        private void chkSave_CheckStateChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            try
            {
                if (m_bSuspendEvents) { return; }
                if (chkSave.CheckState == CheckState.Checked)
                {
                    // The warning is shown before the flag is set, and only when the box becomes
                    // checked.
                    MessageBox.Show(Resources.PORSaveGeomWarn, Resources.PORWarning, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    m_pOffsetRenderer.SaveGeometryField = true;
                }
                else
                {
                    m_pOffsetRenderer.SaveGeometryField = false;
                }
                SetDirty();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

        }

        private void chkUpdate_CheckStateChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            try
            {
                if (m_bSuspendEvents) { return; }
                if (chkUpdate.CheckState == CheckState.Checked)
                {
                    MessageBox.Show(Resources.PORUpdateMsg, Resources.PORWarning, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    m_pOffsetRenderer.UpdateOffsetField = true;
                    chkSave.Enabled = true;
                }
                else
                {
                    // Unchecking save here raises chkSave_CheckStateChanged, which clears
                    // SaveGeometryField on the clone unless events are suspended.
                    chkSave.CheckState = CheckState.Unchecked;
                    chkSave.Enabled = false;
                    m_pOffsetRenderer.UpdateOffsetField = false;
                }
                SetDirty();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Flipping the flag instead of setting it makes each click produce a value different from
        /// the last, which Apply then copies to the renderer; two clicks before Apply restore the
        /// original value.
        /// </summary>
        private void cmdResetCache_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            try
            {
                //Toggle dummy property page flag here to reset cache
                if (m_pOffsetRenderer.PropertyPageToggle)
                {
                    m_pOffsetRenderer.PropertyPageToggle = false;
                }
                else
                {
                    m_pOffsetRenderer.PropertyPageToggle = true;
                }
                SetDirty();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        private void txtCoicidentalRadius_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            try
            {
                double dTest = TextValidation(txtCoicidentalRadius, m_pOffsetRenderer.CoincidentalSearchDistance.ToString());
                // -99999 is TextValidation's "store nothing" result, returned while events are
                // suspended, so a typed -99999 is never stored either; SetDirty runs in both
                // cases.
                if (dTest != -99999)
                {
                    m_pOffsetRenderer.CoincidentalSearchDistance = dTest;
                }
                SetDirty();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        private void txtOffset_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            try
            {
                // Same steps as the coincidental radius: validate against the current value, store
                // unless -99999, mark dirty.
                double dTest = TextValidation(txtOffset, m_pOffsetRenderer.OffsetDistance.ToString());
                if (dTest != -99999)
                {
                    m_pOffsetRenderer.OffsetDistance = dTest;
                }
                SetDirty();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        private void txtOffsetRadius_TextChanged(System.Object eventSender, System.EventArgs eventArgs)
        {
            try
            {
                // Same steps for the offset search distance.
                double dTest = TextValidation(txtOffsetRadius, m_pOffsetRenderer.OffsetSearchDistance.ToString());
                if (dTest != -99999)
                {
                    m_pOffsetRenderer.OffsetSearchDistance = dTest;
                }
                SetDirty();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        public void PopulatePage()
        {
            try
            {
                // Suspending writes here means setting cboNavaids.SelectedIndex below leaves the
                // clone's FixedLayer as it was.
                m_bSuspendEvents = true;
                IMxDocument pMXDoc = m_pApp.Document as IMxDocument;
                ILayer pSelLayer = null;
                // Only a feature layer selected in the table of contents counts; its fields fill
                // the field combos and it is left out of the navaid list.
                if (pMXDoc.CurrentContentsView.SelectedItem != null && pMXDoc.CurrentContentsView.SelectedItem is IFeatureLayer)
                {
                    pSelLayer = pMXDoc.CurrentContentsView.SelectedItem as ILayer;
                }
                // The renderer's own map comes first; the focus map is the fallback when the
                // renderer has none.
                IMap pMap = m_pOffsetRenderer.Map;
                if (pMap == null)
                {
                    pMap = pMXDoc.FocusMap;
                }
                m_pMapLayerFieldDictionary = Utilities.BuildMapFeatureLayerFieldDictionary(pMap);
                Dictionary<ILayer, Dictionary<string, List<string>>> pDict = m_pMapLayerFieldDictionary[pMap];
                // Index 0 is always "<None>", which stays selected when no layer name matches
                // FixedLayer.
                ObjectComboBoxItem oNavaid = new ObjectComboBoxItem("<None>", null);
                cboNavaids.Items.Add(oNavaid);
                IFeatureLayer pFL;
                int iTemp = 0;
                for (int i = 0; i < pDict.Count; i++)
                {
                    pFL = pDict.Keys.ElementAt(i) as IFeatureLayer;
                    // Only point feature classes are offered; the selected layer is excluded by
                    // comparing names, not references.
                    if (pFL.FeatureClass != null && pFL.FeatureClass.ShapeType == esriGeometryType.esriGeometryPoint)
                    {
                        if (pSelLayer != null)
                        {
                            if (pSelLayer.Name != pFL.Name)
                            {
                                oNavaid = new ObjectComboBoxItem(pFL.Name, pFL);
                                cboNavaids.Items.Add(oNavaid);
                            }
                        }
                        else
                        {
                            oNavaid = new ObjectComboBoxItem(pFL.Name, pFL);
                            cboNavaids.Items.Add(oNavaid);
                        }
                        // Layers are matched by name, and iTemp takes the index of the item just
                        // added. Example: items "<None>", A, B with FixedLayer named B give iTemp
                        // 2.
                        if (m_pOffsetRenderer.FixedLayer != null)
                        {
                            if (pFL.Name == m_pOffsetRenderer.FixedLayer.Name)
                            {
                                iTemp = cboNavaids.Items.Count - 1;
                            }
                        }
                    }
                }
                cboNavaids.SelectedIndex = iTemp;

                //Populate renderer fields combo
                if (pSelLayer != null && pDict.ContainsKey(pSelLayer))
                {
                    PopulateFieldsCombo(pDict[pSelLayer]);
                }
                m_bSuspendEvents = false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        /// <summary>
        /// The dictionary must hold both "RotationFields" and "RendererFields" keys. Each combo
        /// starts with its placeholder at index 0. Current values are matched ignoring case and
        /// surrounding spaces, so an OffsetField of " offset " selects the "OFFSET" entry. With no
        /// match the placeholder is selected, and for the render field that clears OffsetField on
        /// the clone through its handler.
        /// </summary>
        private void PopulateFieldsCombo(Dictionary<string, List<string>> FieldDict)
        {
            cboRenderField.Items.Clear();
            cboRenderField.Items.Add("<Calculate Offset>");
            cboRotation.Items.Clear();
            cboRotation.Items.Add("<None>");
            int iRotTemp = 0;
            int iOffTemp = 0;
            List<string> pRotList = FieldDict["RotationFields"];
            List<string> pFieldList = FieldDict["RendererFields"];
            IRotationRenderer pRotRend = m_pOffsetRenderer as IRotationRenderer;

            //Add rotation fields to combobox
            for (int i = 0; i < pRotList.Count; i++)
            {
                cboRotation.Items.Add(pRotList[i]);
                if (pRotList[i].ToUpper().Trim() == pRotRend.RotationField.ToUpper().Trim())
                {
                    iRotTemp = cboRotation.Items.Count - 1;
                }
            }

            //Add renderer fields to combobox
            for (int i = 0; i < pFieldList.Count; i++)
            {
                cboRenderField.Items.Add(pFieldList[i]);
                if (pFieldList[i].ToUpper().Trim() == m_pOffsetRenderer.OffsetField.ToUpper().Trim())
                {
                    iOffTemp = cboRenderField.Items.Count - 1;
                }
            }
            // Setting these indices raises both combos' handlers, which write the chosen names
            // into the clone and call SetDirty; the render field is set first.
            cboRenderField.SelectedIndex = iOffTemp;
            cboRotation.SelectedIndex = iRotTemp;
        }
        /// <summary>
        /// Returns -99999 while events are suspended and 0 for empty text, otherwise the parsed
        /// value. Text that does not parse is replaced with sOrigVal, the renderer's current value
        /// as text, and that is parsed instead. Example: typing "1x" while the value is 2.5 puts
        /// "2.5" back in the box and returns 2.5.
        /// </summary>
        private double TextValidation(TextBox TxtItem, string sOrigVal)
        {
            if (m_bSuspendEvents) { return -99999; }
            if (TxtItem.Text == System.String.Empty)
            {
                return 0;
            }
            double dTest;
            if (!double.TryParse(TxtItem.Text, out dTest) && TxtItem.Text.Length > 0)
            {
                if (TxtItem.Text != "." || TxtItem.Text != "0.")
                {
                    TxtItem.Text = sOrigVal;
                }
            }
            return double.Parse(TxtItem.Text);
        }
        public override void Initialize(object ipUnknown)
        {
            try
            {
                IOffsetRenderer pOffsetRenderer = ipUnknown as IOffsetRenderer;
                // Edits go to a clone, so the renderer passed in is unchanged until Apply copies
                // values onto it.
                m_pOffsetRenderer = (pOffsetRenderer as IClone).Clone() as IOffsetRenderer;
                if (m_pOffsetRenderer != null)
                {
                    m_pApp = FrameworkUtilities.GetCurrentApplication();
                    // These assignments run before PopulatePage sets the suspend flag. Any text
                    // that changes therefore raises its TextChanged handler, which parses the
                    // value into the clone and calls SetDirty.
                    txtCoicidentalRadius.Text = pOffsetRenderer.CoincidentalSearchDistance.ToString();
                    txtOffset.Text = pOffsetRenderer.OffsetDistance.ToString();
                    txtOffsetRadius.Text = pOffsetRenderer.OffsetSearchDistance.ToString();
                    PopulatePage();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
        public override void Apply(object ipUnknown)
        {
            try
            {
                if (m_pOffsetRenderer != null)
                {
                    // Each property is copied separately, RotationField through IRotationRenderer;
                    // a renderer property not listed here never reaches the target.
                    IOffsetRenderer pOffsetRenderer = ipUnknown as IOffsetRenderer;
                    pOffsetRenderer.CoincidentalSearchDistance = m_pOffsetRenderer.CoincidentalSearchDistance;
                    pOffsetRenderer.FixedLayer = m_pOffsetRenderer.FixedLayer;
                    pOffsetRenderer.OffsetDistance = m_pOffsetRenderer.OffsetDistance;
                    pOffsetRenderer.OffsetField = m_pOffsetRenderer.OffsetField;
                    pOffsetRenderer.OffsetSearchDistance = m_pOffsetRenderer.OffsetSearchDistance;
                    pOffsetRenderer.UpdateOffsetField = m_pOffsetRenderer.UpdateOffsetField;
                    pOffsetRenderer.PropertyPageToggle = m_pOffsetRenderer.PropertyPageToggle;
                    pOffsetRenderer.SaveGeometryField = m_pOffsetRenderer.SaveGeometryField;
                    (pOffsetRenderer as IRotationRenderer).RotationField = (m_pOffsetRenderer as IRotationRenderer).RotationField;
                }
                // SetClean runs even when there is no clone to copy from.
                SetClean();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }
    }
}
