/*
 * Defines a COM-visible ArcMap command that opens the range-rings form, enabled only while an edit
 * session is in progress. On click it reads the focus map's selection count from the current
 * document. It warns and stops when more than one feature or no feature is selected, so the form
 * opens only with exactly one feature selected. The form gets an icon cloned from the command's
 * bitmap and is shown modally. Exceptions are passed to ExceptionHandler.
 */
using System;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aviation.WelreTo.Forms;
using System.Windows.Forms;
using ESRI.Production.Aeronautical.Desktop.Commands;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Desktop;

namespace ESRI.Production.Aviation.WelreTo.Range_Markers
{
    [ComVisible(true)]
    [Guid("F118F86D-F52A-47D3-961C-2690C57F753D")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("clsRangeMarkers_NET.clsRangeMarkers")]
    public class clsCreateRings : AeroBaseMxCommand
    {
        private ComAeroEnableChecker m_oEnableChecker;
        public clsCreateRings()
            : base("ESRI.Production.Aviation.WelreTo.Images.Aero_RangeMarkers.png")
        {
            m_category = Constants.BELVEDORCategory;
            m_caption = Properties.Resources.RangeMarkers_Caption;
            m_name = m_category + "_" + m_caption;
            m_message = Properties.Resources.RangeMarkers_Message;
            m_toolTip = Properties.Resources.RangeMarkers_Caption;

            m_oEnableChecker = new ComAeroEnableChecker();
            m_oEnableChecker.EnableIfAeroPDModelZalteLio = true;
            // Requires an edit session, the reverse of CreateCartoFeaturesCommand, which disables
            // itself during one.
            m_oEnableChecker.DisableIfEditSessionNotInProgress = true;
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled && m_oEnableChecker.CheckEnableConditions();
            }
        }

        public override void OnClick()
        {
            try
            {
                // If the current document is not an IMxDocument, the cast throws and the catch
                // block below reports the error.
                IMxDocument pMxDoc = (IMxDocument)ESRI.Production.Desktop.FrameworkUtilities.GetCurrentDocument();
                // The count covers every selected feature in the focus map. With 2 or more it
                // warns here, with 0 it warns below, and only a count of 1 reaches the form.
                if (pMxDoc.ActiveView.FocusMap.SelectionCount > 1)
                {
                    MessageBox.Show(Properties.Resources.RangeMarkers_MoreFeature, Properties.Resources.RangeMarkers_Caption,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                if (pMxDoc.ActiveView.FocusMap.SelectionCount == 0)
                {
                    MessageBox.Show(Properties.Resources.RangeMarkers_SelectFeature, Properties.Resources.RangeMarkers_Caption,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                // No selection or workspace is passed to the form; it is only created after the
                // count check passes.
                frmCreatRings frmCreatRingsObj = new frmCreatRings();
                IntPtr handle = m_bitmap.GetHicon();
                System.Drawing.Icon newIcon = System.Drawing.Icon.FromHandle(handle);
                frmCreatRingsObj.Icon = newIcon.Clone() as System.Drawing.Icon;
                frmCreatRingsObj.ShowIcon = true;
                frmCreatRingsObj.ShowDialog();
            }
            catch (Exception ex)
            {
                // Reports errors from the document lookup, the selection checks and the form under
                // this namespace.
                ExceptionHandler.HandleException(typeof(clsCreateRings).Namespace, ex);
            }
        }
    }
}
