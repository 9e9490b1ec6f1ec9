using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;

// ArcGIS
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.ArcMapUI;

//Production
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Desktop.Commands;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo
{
    /// <summary>
    /// Summary description for ModifyMarginsCommand.
    /// </summary>
    [ComVisible(true)]
    [Guid("D5349639-F546-43FA-9A68-96874E878A3D")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("ModifyMargins")]
    public class ModifyMarginsCommand : AeroBaseMxCommand
    {
        // Class private members
        private ComAeroEnableChecker m_oEnableChecker = null;

        // Arc Objects
        // Require the dockable window
        IDockableWindow m_ipDockableWindow = null;

        /// <summary>
        /// Resource lookups and the enable-checker setup run in a try block, so a missing resource
        /// is only reported. If that happens, m_oEnableChecker may stay null.
        /// </summary>
        public ModifyMarginsCommand()
            :
            base("ESRI.Production.Aviation.WelreTo.Images.Aero_ModifyMargins1.png")
        {
            try
            {
                // Set the command properties
                m_category = Constants.BELVEDORCategory;
                m_caption = Properties.Resources.ModifyMargins;
                m_message = Properties.Resources.SetTheMarginsForAllOraSetOfAnnotationsInOneOrServeral;
                m_toolTip = Properties.Resources.ModifyMargins; 
                m_name = m_category + "_" + "ModifyMargins";

                // Help topic id for this command. It must match an entry in the help system.
                m_helpID = 35003;

                // Initialize the Enable checker
                m_oEnableChecker = new ComAeroEnableChecker();
                // Set restriction
                m_oEnableChecker.EnableIfAeroPDModelZalteLio = true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }

        }

        #region base class overrides

        /// <summary>
        /// Toggles the panel. It shows the window when it is hidden and hides it when it is
        /// visible. If OnCreate did not find the window, clicking does nothing.
        /// </summary>
        public override void OnClick()
        {
            try
            {
                // Get the dockable window
                if (m_ipDockableWindow != null)
                {
                    // Call show on the dockable window to get the right client contained inside it 
                    // and the dockable window frame to actually happen.
                    m_ipDockableWindow.Show(!Checked); // Also takes state as parameter.
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        public override bool Enabled
        {
            get
            {
                // Enabled only when the base conditions and the ZalteLio product-model restriction set
                // in the constructor both pass.
                return base.Enabled && m_oEnableChecker.CheckEnableConditions();
            }
        }

        public override void OnCreate(object hook)
        {
            try
            {
                // The base call must run first, because Application is only available once the
                // hook has been processed.
                base.OnCreate(hook);

                // Get DockableWindowManager
                IDockableWindowManager ipManager = Application as IDockableWindowManager;

                if (ipManager != null)
                {
                    // Create the UID of the dockable window we want to toggle.                 
                    UID uid = new UIDClass();
                    // This must be the class id of the margins dockable window. If no window with
                    // this id is registered, m_ipDockableWindow stays null and the command stays
                    // unchecked.
                    uid.Value = "{E2B00ADB-AE46-4802-82B5-41749A09525F}";
                    // Call GetDockableWindow to get the dockable window.
                    m_ipDockableWindow = ipManager.GetDockableWindow(uid);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// The value comes from the window itself rather than a stored flag. This keeps the button
        /// state correct when the user closes the panel through its own frame.
        /// </summary>
        public override bool Checked
        {
            get
            {
                // Always get the state from the dockable window with the “IsVisible” method to make sure the state is in sync.
                if ((m_ipDockableWindow != null) && m_ipDockableWindow.IsVisible())
                    return true;
                else
                    return false;
            }
        }
        #endregion
    }
}
