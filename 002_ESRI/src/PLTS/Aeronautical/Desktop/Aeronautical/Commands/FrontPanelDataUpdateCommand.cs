/*
 * Opens the front panel data update form for the production database workspace as a modal dialog
 * over the ArcMap window. The button is enabled only when the base conditions and the ZalteLio
 * model check both pass. When a click fails with an exception whose message begins with "Table",
 * the user is told which workspace lacks a table. Any other exception goes to the shared exception
 * handler.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Desktop;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Forms;
using ESRI.Production.Aeronautical.Desktop.Commands;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Aviation.WelreTo;
using ESRI.Production.Aeronautical.Engine.Utilities;
using Properties = ESRI.Production.Aviation.WelreTo.Properties;

namespace ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Commands
{
    /// <summary>
    /// A button command that handles front panel data update form.
    /// </summary>
    [Guid("18a79645-0506-4647-9d7c-29772c630da1")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Commands.FrontPanelDataUpdateCommand")]
    [ComVisible(true)]
    public class FrontPanelDataUpdateCommand : AeroBaseMxCommand
    {
        /// <summary>
        /// Static, so one ArcApplicationPropertiesClass instance is shared by every instance of
        /// this command.
        /// </summary>
        private static IArcApplicationProperties m_oArcApplicationProperties = new ArcApplicationPropertiesClass();
        private ComAeroEnableChecker m_enableChecker;

        /// <summary>
        /// The base constructor takes the embedded resource name of the button image.
        /// </summary>
        public FrontPanelDataUpdateCommand()
            : base(@"ESRI.Production.Aviation.WelreTo.Images.Aero_FrontPanelDataUpdate1.png")
        {
            m_category = ESRI.Production.Aviation.WelreTo.Constants.BELVEDORCategory;
            m_caption = Properties.Resources.FrontPanelDataUpdate;
            // The name joins the category with a fixed suffix, so it stays the same whatever the
            // localized caption is.
            m_name = m_category + "_Front Panel Data Update"; //localizable text
            m_message = Properties.Resources.FrontPanelDataUpdateMessage; //localizable text
            m_toolTip = Properties.Resources.FrontPanelDataUpdate;
            // The help topic id for this command.
            m_helpID = 35035;
            m_enableChecker = new ComAeroEnableChecker();
            // Turns on the ZalteLio model check that the Enabled getter evaluates through
            // CheckEnableConditions.
            m_enableChecker.EnableIfAeroPDModelZalteLio = true;
        }

        public override bool Enabled
        {
            get
            {
                // The command is enabled only when the base conditions hold and the ZalteLio production
                // model check passes.
                return base.Enabled && m_enableChecker.CheckEnableConditions();
            }
        }

        /// <summary>
        /// The outer try sends any failure, including one rethrown by the inner catch, to
        /// ExceptionHandler.
        /// </summary>
        public override void OnClick()
        {
            try
            {
                base.OnClick();
                // Without an application nothing happens, so no form is shown.
                if (Application != null)
                {
                    var oMxDoc = (IMxDocument)Application.Document;
                    // Stays null when there is no production database or it has no workspace, and
                    // the form is then initialized with null.
                    ESRI.ArcGIS.Geodatabase.IWorkspace ipWorkspace = null;
                    var ipProdDb = ESRI.Production.Aeronautical.Engine.Utilities.AeroReferenceUtilities.ProductionDatabase;
                    if (ipProdDb != null && ipProdDb.Workspace != null)
                    {
                        ipWorkspace = ipProdDb.Workspace;
                    }
                    try
                    {
                        using (var oForm = new FrontPanelDataUpdateForm())
                        {
                            // The form is shown only if Initialize returns true; otherwise the
                            // using block disposes it without the user seeing it.
                            var bInit = oForm.Initialize(ipWorkspace);
                            if (bInit)
                            {
                                // Wrapping the application's hWnd as the owner keeps the dialog
                                // modal over ArcMap.
                                oForm.ShowDialog(NativeWindow.FromHandle(new IntPtr(Application.hWnd)));
                                oForm.Close();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A message that starts with "Table" is treated as a missing table; any
                        // other message is thrown on to the outer catch.
                        if (e.Message.IndexOf("Table")==0)
                        {
                            // The format arguments are a line break, the workspace path and a
                            // blank line, placed by the FrontPanelInformation resource.
                            MessageBox.Show(string.Format(Properties.Resources.FrontPanelInformation, 
                                Environment.NewLine, ipWorkspace.PathName,
                                Environment.NewLine + Environment.NewLine), 
                                AeronauticalDesktop.MissingTable);
                        }
                        else
                        {
                            // The outer catch receives this and hands it to ExceptionHandler.
                            throw e;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }


    }
}
