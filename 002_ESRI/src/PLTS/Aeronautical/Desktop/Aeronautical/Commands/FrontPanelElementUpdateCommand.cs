/*
 * Updates the front panel elements in the page layout of the current map document. It uses the
 * production workspace and the parent product of the focus map's product instance. The command is
 * disabled in data view and when the ZalteLio model check fails. It warns and stops when the
 * product environment has no focus map instance. After the update it shows any message that
 * FrontPanelUpdate.Update returns, marks the document dirty and refreshes the view. Known failure
 * messages are shown as warnings, and all other errors go to the shared exception handler.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ESRI.Production.Engine;
using ESRI.Production.Aviation.WelreTo;
using ESRI.Production.Aviation.WelreTo.FrontPanelUpdate;
using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.Production.Aeronautical.Desktop.Commands;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.ArcGIS.Framework;
using Properties = ESRI.Production.Aviation.WelreTo.Properties;

namespace ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Commands
{
    /// <summary>
    /// A button command that handles front panel data update form.
    /// </summary>
    [Guid("d6811145-56fe-4fcb-9682-17f1a38933ed")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("Commands.FrontPanelElementUpdateCommand")]
    [ComVisible(true)]
    public class FrontPanelElementUpdateCommand : AeroBaseMxCommand
    {
        /// <summary>
        /// Static, so one ArcApplicationPropertiesClass instance is shared by every instance of
        /// this command.
        /// </summary>
        private static IArcApplicationProperties m_oArcApplicationProperties = new ArcApplicationPropertiesClass();
        private ComAeroEnableChecker m_enableChecker;

        public FrontPanelElementUpdateCommand()
            : base(@"ESRI.Production.Aviation.WelreTo.Images.Aero_FrontPanelElementUpdate2.png")
        {
            m_category = ESRI.Production.Aviation.WelreTo.Constants.BELVEDORCategory;
            m_caption = Properties.Resources.FrontPanelElementUpdate;
            m_name = m_category + "_Front Panel Element Update"; //localizable text
            m_message = Properties.Resources.FrontPanelElementUpdateMessage; //localizable text
            m_toolTip = Properties.Resources.FrontPanelElementUpdate;
            // The help topic id for this command, the one after the data update command's id.
            m_helpID = 35036;
            m_enableChecker = new ComAeroEnableChecker();
            m_enableChecker.EnableIfAeroPDModelZalteLio = true;
            // The update works on the page layout's graphics container, so the command is switched
            // off while the data view is active.
            m_enableChecker.DisableIfDataView = true;
        }

        public override bool Enabled
        {
            get
            {
                return base.Enabled && m_enableChecker.CheckEnableConditions();
            }
        }

        public override void OnClick()
        {
            // Declared outside the try so the NullReferenceException handler can name the product
            // in its message.
            IPCatProduct pCatBELVEDORProduct = null;
            try
            {
                base.OnClick();
                if (Application != null)
                {
                    ESRI.Production.Engine.IPCatEnvironment ipPCatEnvironment = AeroReferenceUtilities.PCatEnvironment;
                    // The warning appears only when an environment exists but has no focus map
                    // instance. If the environment itself is null, the click goes on with a null
                    // product.
                    if (ipPCatEnvironment != null && ipPCatEnvironment.FocusMapPCatInstance == null)
                    {
                        MessageBox.Show(AeronauticalDesktop.NoFocusMapEntry, Caption,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    var oMxDoc = (IMxDocument)Application.Document;
                    // The update needs a page layout; without one the click does nothing more.
                    if (oMxDoc != null && oMxDoc.PageLayout != null)
                    {
                        // The front panel elements are read and written through the page layout's
                        // graphics container.
                        var ipGraphicsCon = (IGraphicsContainer)oMxDoc.PageLayout;
                        ESRI.ArcGIS.Geodatabase.IWorkspace targetWorkspace = null;
                        var ipProdDb = ESRI.Production.Aeronautical.Engine.Utilities.AeroReferenceUtilities.ProductionDatabase;
                        // With no production database the target workspace stays null and is
                        // passed to FrontPanelUpdate as null.
                        if (ipProdDb != null)
                        {
                            targetWorkspace = ipProdDb.Workspace;
                        }
                        if (ipPCatEnvironment != null)
                        {
                            var pCatInstance = ipPCatEnvironment.FocusMapPCatInstance;
                            if (pCatInstance != null)
                            {
                                // The product is the parent of the focus map's instance; it stays
                                // null if the environment or the instance is missing.
                                pCatBELVEDORProduct = pCatInstance.ParentProduct;
                            }
                        }
                        
                        var ipoFrontPanelUpdate = new ESRI.Production.Aviation.WelreTo.FrontPanelUpdate.FrontPanelUpdate(ipGraphicsCon, targetWorkspace);
                        // Update returns a message string; a null or empty result means there is
                        // nothing to report.
                        string sFrontPanelUpdateReturn = ipoFrontPanelUpdate.Update(pCatBELVEDORProduct);
                        if (!string.IsNullOrEmpty(sFrontPanelUpdateReturn))
                        {
                            MessageBox.Show(sFrontPanelUpdateReturn, Caption,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        // Marking the document dirty makes ArcMap treat the changed elements as
                        // unsaved edits, and the refresh redraws them.
                        var ipoDocDirty = (IDocumentDirty)oMxDoc;
                        ipoDocDirty.SetDirty();
                        oMxDoc.ActiveView.Refresh();
                    }
                }
            }
            catch (System.NullReferenceException elem)
            {
                // Only the known front panel null-data message is reported as missing data;
                // pCatBELVEDORProduct is dereferenced for the message, so this path assumes a
                // product was found.
                if (elem.Message.Equals(Properties.Resources.FrontPanelDataWasNull))
                {
                    // The message names the parent product, pCatBELVEDORProduct.Name.
                    System.Windows.Forms.MessageBox.Show(
                        Properties.Resources.SomeOfTheDataInTheFrontpanelinformationTableIsMissing + System.Environment.NewLine + Properties.Resources.PleaseCheckThatTheTableContainsTheNecessaryDataFor + pCatBELVEDORProduct.Name + ".",
                        Properties.Resources.MissingData);
                }
                else
                {
                    // A NullReferenceException with any other message goes to the shared handler.
                    ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, elem);
                }
            }
            catch (Exception ex)
            {
                // The two known messages are matched by their resource prefixes and shown as
                // warnings. The method then returns, so these messages do not reach
                // ExceptionHandler.
                if (ex.Message.StartsWith(Properties.Resources.TheCurrentMxdIsMissingTheFollowingFrontPanelElements) ||
                    ex.Message.StartsWith(Properties.Resources.ErrorUpdatingFrontPanelElements))
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, Properties.Resources.FrontPanelElementUpdate, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }


    }
}
