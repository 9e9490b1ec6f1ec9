/*
 * Defines a COM-visible ArcMap command that opens the carto-features dialog. The command is
 * enabled only when the base command allows it and its enable checker passes, and the checker
 * disables it while an edit session is in progress. On click it builds the form, initializes it
 * with the production database workspace when one is available, gives it an icon made from the
 * command's bitmap, and shows it modally. Any exception is routed to ExceptionHandler under this
 * namespace.
 */
using System;

using System.Runtime.InteropServices;
using ESRI.Production.Aviation.WelreTo.Forms;
using System.Windows.Forms;
using ESRI.Production.Aeronautical.Desktop.Commands;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Desktop;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Engine;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aviation.WelreTo.Commands
{
    /// <summary>
    /// The fixed GUID is the COM class ID used to register the command, and ClassInterfaceType.None
    /// exposes only the interfaces the class implements.
    /// </summary>
    [Guid("8E525C4A-2BED-4E17-BB65-C1E655E78FA5")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class CreateCartoFeaturesCommand : AeroBaseMxCommand
    {
        /// <summary>
        /// Holds the enable rules set in the constructor; Enabled consults it on each query.
        /// </summary>
        private ComAeroEnableChecker m_oEnableChecker;
        public CreateCartoFeaturesCommand()
            : base("ESRI.Production.Aviation.WelreTo.Images.Aero_CreateCartoFeatures1.png")
        {
            m_category = Constants.BELVEDORCategory;
            m_caption = Properties.Resources.CartoFeature;
            // The name joins category and caption with an underscore, so category "X" and caption
            // "Y" give "X_Y".
            m_name = m_category + "_" + m_caption;
            m_message = Properties.Resources.CreateCGraphicCopies;
            m_toolTip = Properties.Resources.CartoFeature;
            m_helpID = 99935072; 

            m_oEnableChecker = new ComAeroEnableChecker();
            m_oEnableChecker.EnableIfAeroPDModelZalteLio = true;
            // This is the reverse of clsCreateRings, which requires an edit session to be in
            // progress.
            m_oEnableChecker.DisableIfEditSessionInProgress = true;
        }

        public override bool Enabled
        {
            get
            {
                // The base check runs first and short-circuits, so the checker is not consulted
                // when the base already reports disabled.
                return base.Enabled && m_oEnableChecker.CheckEnableConditions();
            }
        }

        public override void OnClick()
        {
            CreateCartoFeaturesForm frmCreateCartoForm = new CreateCartoFeaturesForm();
            try
            {
                // If either the database or its workspace is null, Init and the icon setup are
                // skipped, but the dialog is still shown.
                if ((AeroReferenceUtilities.ProductionDatabase != null) && (AeroReferenceUtilities.ProductionDatabase.Workspace != null))
                {
                    frmCreateCartoForm.Init(AeroReferenceUtilities.ProductionDatabase.Workspace);

                    IntPtr handle = m_bitmap.GetHicon();
                    System.Drawing.Icon newIcon = System.Drawing.Icon.FromHandle(handle);
                    // The form gets a clone of the icon built from the command's bitmap, not the
                    // Icon object wrapping the raw handle.
                    frmCreateCartoForm.Icon = newIcon.Clone() as System.Drawing.Icon;                    
                    frmCreateCartoForm.ShowIcon = true;

                }
                // Blocks until the user closes the dialog.
                frmCreateCartoForm.ShowDialog();
            }
            catch (Exception ex) { ExceptionHandler.HandleException(typeof(CreateCartoFeaturesCommand).Namespace, ex); }
        }
    }
}
