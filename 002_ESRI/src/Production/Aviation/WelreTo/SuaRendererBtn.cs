/*
 * Adds a desktop command that opens the special use airspace renderer dialog. The constructor sets
 * the command's text, category and enable rules and keeps the document that is current at
 * construction. Enabled combines the base state with those rules. OnClick searches that document's
 * focus map for the layer whose dataset is named SPECIALUSEAIRSPACE and hands it to
 * SpecialUseRendererForm.
 */
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Aeronautical.Desktop.Commands;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aviation.WelreTo.Forms;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aviation.WelreTo
{
    using System;
    /// <summary>
    /// Command that opens the renderer dialog for the special use airspace layer.
    /// </summary>
    [ComVisible(true)]
    [Guid("245A431E-BA4D-414D-9DB1-0B37916B41A3")]
    [ClassInterface(ClassInterfaceType.None)]
    public class SuaRendererBtn : AeroBaseMxCommand
    {
        private IMxDocument m_pMxDoc;

        /// <summary>
        /// Sets up the buttons tooltip and legend text.
        /// </summary>
        public SuaRendererBtn()
            : base("ESRI.Production.Aviation.WelreTo.Images.Aero_SUARenderer.png")
        {
            try
            {
                this.m_category = Constants.BELVEDORCategory;
                this.m_caption = Properties.Resources.SUARenderer;
                // The command name is the category and the caption joined by an underscore, so it
                // follows the caption resource text.
                this.m_name = this.m_category + "_" + this.m_caption;
                this.m_message = Properties.Resources.RenderSpecialUseAirspace;
                this.m_toolTip = Properties.Resources.SUARenderer;
                this.m_helpID = 35017;
                //Set up enable checker

                m_oEnableChecker = new ComAeroEnableChecker();
                // Both flags are evaluated later by CheckEnableConditions inside Enabled. With the
                // second flag, an edit session in progress disables the command.
                m_oEnableChecker.EnableIfAeroPDModelZalteLio = true;
                this.m_oEnableChecker.DisableIfEditSessionInProgress = true;
                // The document is read once here, not on each click. The as-cast leaves the field
                // null if the current document is not an IMxDocument.
                this.m_pMxDoc = Desktop.FrameworkUtilities.GetCurrentDocument() as IMxDocument;
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        private ComAeroEnableChecker m_oEnableChecker;

        public override bool Enabled
        {
            get
            {
                // The command is enabled only when the base condition and every checker condition
                // hold.
                return base.Enabled && m_oEnableChecker.CheckEnableConditions();
            }
        }

        public override void OnClick()
        {
            try
            {
                IGeoFeatureLayer pSUAFeatureLayer = null;
                UID pUID = new UIDClass();
                pUID.Value = "{E156D7E5-22AF-11D3-9F99-00C04F6BC78E}";
                // Layers are requested filtered by the fixed UID and recursively, so layers inside
                // group layers are included. Each returned layer is cast to IGeoFeatureLayer.
                IEnumLayer pEnumLayer = this.m_pMxDoc.FocusMap.get_Layers(pUID, true);
                pSUAFeatureLayer = null;
                if (pEnumLayer != null)
                {
                    pSUAFeatureLayer = (IGeoFeatureLayer)pEnumLayer.Next();
                    while (pSUAFeatureLayer != null)
                    {
                        if (pSUAFeatureLayer.FeatureClass != null)
                        {
                            // Matching ignores case and the user prefix of the dataset name, and
                            // the first match ends the loop. If none matches, the loop ends on
                            // null and null is passed to the form.
                            if (WorkspaceUtilities.GetDatasetLessUser(pSUAFeatureLayer.FeatureClass as IDataset).ToString().ToUpper() == "SPECIALUSEAIRSPACE")
                            {
                                break;
                            }
                        }
                        pSUAFeatureLayer = (IGeoFeatureLayer)pEnumLayer.Next();
                    }

                }

                SpecialUseRendererForm frmDialog = new SpecialUseRendererForm();
                // The dialog is shown modally only when Initialize returns true. Its icon is built
                // from the command's bitmap, and a clone is assigned to the form.
                if (frmDialog.Initialize(pSUAFeatureLayer))
                {
                    IntPtr pIcon = base.m_bitmap.GetHicon();
                    Icon icon = Icon.FromHandle(pIcon);
                    frmDialog.Icon = icon.Clone() as Icon;
                    frmDialog.ShowIcon = true;
                    frmDialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                Engine.ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

    }
}
