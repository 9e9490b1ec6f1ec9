/*
 * Opens the dialog for editing unit conversion definitions kept in the production library
 * workspace. A click first checks that the library has a workspace and that the conversions
 * support table opens. It then creates the dialog, gives it the workspace plus the conversions and
 * rounding-rule tables, and shows it modally. Each failed check shows an information message and
 * ends the click. Unexpected errors are logged and reported to the user as an open failure.
 */
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Editor;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Common;
using ESRI.Production.Nautical.Dialogs;
using ESRI.Production.Nautical.Properties;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.Commands
{
    [Guid("7CB1FC78-2511-40b6-A9E7-11DB27F51F1D")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ProgId("ESRI.Production.Nautical.Commands.UnitConversionDefinitionCommand")]
    public sealed class UnitConversionDefinitionCommand : PLTSBaseGxCommand
    {
        public UnitConversionDefinitionCommand()
            : base(string.Empty, Constants.HC_NAUTICAL_EXTENSION_NAME)
        {
            // Resource values are set inside a guarded block, so a resource that fails to load is
            // logged and the command is still constructed.
            try
            {
                m_name = "Nautical_UnitConversionsDefinition";
                m_message = Resources.UnitConversionDefinitionCommandMessage;
                m_caption = Resources.UnitConversionDefinitionCommandCaption;
                m_toolTip = Resources.UnitConversionDefinitionCommandToolTip;
                m_category = Resources.NauticalComponentCategory;
                m_helpFile = "csPLTSNauticalSolution.hlp";
                m_helpID = 99950025;
                m_bitmap = Resources.UnitConversionDefinition;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Resources.UnitConversionDefinitionCommandName, ex);
            }
        }

        #region Overriden Class Methods

        public override void OnClick()
        {
            try
            {
                //validate ckb and table exists
                if (!HasValidConnection())
                {
                    // Returns quietly because HasValidConnection has already shown the user the
                    // reason.
                    return;
                }

                //2. Instantiate the form
                UnitConversionDefinitionDialog pDialog = new UnitConversionDefinitionDialog();

                //5. Open the table from the geodatabase
                if (!LoadTableFromCKB(ref pDialog))
                {
                    // LoadTableFromCKB also shows its own message before returning false.
                    return;
                }

                //7. Open the form
                pDialog.ShowDialog();
            }
            catch (Exception ex)
            {
                // Errors raised while the dialog is open also land here, since ShowDialog runs
                // inside this try.
                ExceptionHandler.HandleException(Resources.UnitConversionDefinitionCommandName, ex);
                MessageBox.Show(NativeWindow.FromHandle(new System.IntPtr(this.Application.hWnd)), Resources.UnitConversionDlg_OpenFailed, Resources.UnitConversionDefinitionCommandName);
            }
        }

        #endregion

        /// <summary>
        /// Validate that a CKB exists and that the required support tables reside in it
        /// </summary>
        /// <returns>TRUE if CKB and table found</returns>
        private bool HasValidConnection()
        {
            //1. Get a pointer to the PLTS framework extension library
            IFrameworkExtension pExtension = (IFrameworkExtension)((IArcApplicationProperties)new ArcApplicationPropertiesClass()).ExtensionManager.FindExtension(Constants.HC_PRODUCTIONFRAMEWORK_EXTENSION_NAME);
            // The framework extension is found by name through the application's extension
            // manager; its product library supplies the workspace and the support tables.
            IProductLibrary pPLibrary = pExtension.ProductLibrary;

            //2. Check the CKB connection (Does a CKB exist?)
            IWorkspace pWSpace = pPLibrary.Workspace;
            NativeWindow pNativeWindowParent = NativeWindow.FromHandle(new System.IntPtr(this.Application.hWnd));

            // A null library workspace means there is no library connection, which is reported
            // before any table is opened.
            if (pWSpace == null)
            {
                System.Windows.Forms.MessageBox.Show(pNativeWindowParent, Resources.UnitConversion_NoCKB,
                    Resources.UnitConversionDefinitionCommandName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            //3. Check the CKB for a table... the support table that is required (does it exist?)
            ITable pConvTable = null;
            // Opening the table can fail by throwing or by returning null; both cases show the
            // same tables-not-found message and return false.
            try
            {
                pConvTable = pPLibrary.OpenTable(Constants.SUPPORT_TABLE_UCE_CONVERSIONS);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(pNativeWindowParent, Resources.UnitConversion_TablesNotInCKB,
                    Resources.UnitConversionDefinitionCommandName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (pConvTable == null)
            {
                System.Windows.Forms.MessageBox.Show(pNativeWindowParent, Resources.UnitConversion_TablesNotInCKB,
                    Resources.UnitConversionDefinitionCommandName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Load the ConversionsTable from a CKB
        /// </summary>
        /// <param name="UCDialog">UnitConversionDefinitionDialog window to get tables.</param>
        /// <returns>True if it opened properly.</returns>
        private bool LoadTableFromCKB(ref UnitConversionDefinitionDialog UCDialog)
        {
            //1. Get a pointer to the Production Library & RndRule Table
            IFrameworkExtension pExtension = (IFrameworkExtension)((IArcApplicationProperties)new ArcApplicationPropertiesClass()).ExtensionManager.FindExtension(Constants.HC_PRODUCTIONFRAMEWORK_EXTENSION_NAME);
            // The extension and library are looked up again here rather than passed in from
            // HasValidConnection.
            IProductLibrary pPLibrary = pExtension.ProductLibrary;

            //2. Now open the table
            UCDialog.Workspace = pPLibrary.Workspace;
            // HasValidConnection checked only the conversions table. The rounding-rule table is
            // first opened here, and if either open throws, the message is shown and the dialog is
            // never displayed.
            try
            {
                UCDialog.ConversionsTable = pPLibrary.OpenTable(Constants.SUPPORT_TABLE_UCE_CONVERSIONS);
                UCDialog.RoundingRuleTable = pPLibrary.OpenTable(Constants.SUPPORT_TABLE_UCE_ROUNDINGRULES);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(NativeWindow.FromHandle(new System.IntPtr(this.Application.hWnd)), Resources.UnitConversion_TablesNotInCKB,
                    Resources.UnitConversionDefinitionCommandName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // On success the dialog holds the workspace and both tables before OnClick shows it.
            return true;
        }
    }

}
