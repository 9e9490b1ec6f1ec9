/*
 * Loads areas of interest from S-57 cell files into the product library's AOI feature classes. The
 * click handler needs a Production Framework product library with a workspace. It asks the user
 * for cell paths and product classes in PLAOILoaderDialog, then reads every existing cell into an
 * S57CellAOI. For each selected product class it opens the matching PL_<name>_AOI feature class
 * and inserts one feature per coverage geometry, plus the no-coverage geometries for non-chart
 * types. A versioned workspace is wrapped in an edit session that is saved only when every class
 * loads without an exception.
 */
using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Nautical.Dialogs;
using ESRI.Production.Nautical.Utilities;
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.Commands
{
	[ComVisible(true)]
	[Guid("E88DD489-4172-487D-A078-21C0F0E61BEE")]
	[ClassInterface(ClassInterfaceType.None)]
	[ProgId("ESRI.Production.Nautical.Commands.PLAOILoaderCommand")]
	public class PLAOILoaderCommand : PLTSBaseMxCommand
    {
        #region Constructor
        /// <summary>
        /// Every UI property is set here, before the framework reads it.
        /// </summary>
        public PLAOILoaderCommand() :
            base(string.Empty, Constants.HC_NAUTICAL_EXTENSION_NAME)
        {
            // Setup UI properties
            m_category = Properties.Resources.NauticalComponentCategory;
            m_caption = Properties.Resources.PLAOILoader;
            m_message = Properties.Resources.PLAOILoaderMessage;
            m_toolTip = Properties.Resources.PLAOILoader;
            m_name = "Nautical_PLAOILoader";
            m_helpFile = "csPLTSNauticalSolution.hlp";
            m_bitmap = Properties.Resources.PL_AOI_Loader;
            // This utility is used only by Enabled, to ask whether the nautical extension is
            // enabled.
            m_ipPltsDesktopUtils = new PLTSDesktopUtilsClass();
        }

        private ESRI.Production.Desktop.IPLTSDesktopUtils m_ipPltsDesktopUtils;
        /// <summary>
        /// Set on each click from the Production Framework extension and kept afterwards, so an
        /// earlier library stays in use if the extension is not found later.
        /// </summary>
        private IProductLibrary m_ipProductLibrary;
        #endregion

        #region Overridden Class Members

        public override void OnCreate(object hook)
        {
            // The base class must receive the hook first so that Application is available.
            base.OnCreate(hook);
            var ipApplication = Application;
        }

        /// <summary>
        /// Occurs when this command is clicked.
        /// </summary>
        public override void OnClick()
        {
            PLAOILoaderDialog pAOILoaderDialog;

            try
            {
                if (Application != null)
                {
                    // The extension is looked up by its display name, and a null result leaves
                    // m_ipProductLibrary unchanged.
                    IFrameworkExtension pFrameworkExt = Application.FindExtensionByName("Production Framework") as IFrameworkExtension;
                    if (pFrameworkExt != null)
                    {
                        m_ipProductLibrary = pFrameworkExt.ProductLibrary;
                    }
                }

                // Without a product library workspace there are no AOI feature classes to write
                // to, so the command stops before showing any dialog.
                if (m_ipProductLibrary == null || m_ipProductLibrary.Workspace == null)
                {
                    MessageBox.Show(Properties.Resources.ErrPLNotSet,Properties.Resources.InvalidPLCaption,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                pAOILoaderDialog = new PLAOILoaderDialog();
                pAOILoaderDialog.App = Application;

                // Cancel or close in the dialog ends the command without reading any cell.
                if (pAOILoaderDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                IS57Utils ipS57Utils = new S57UtilsClass();
                int iScale;
                IGeometryBag pCovGeoBag = null;
                IGeometryBag pNoCovGeoBag = null;
                // Read the S57 cell 
                IStatusDialog pStatusDlg = new StatusDialogClass();
                pStatusDlg.Cancellable = false;
                pStatusDlg.InitializeWithProgression(Properties.Resources.ImportAOITitle,
                                                    Properties.Resources.ExtensionName,
                                                    Properties.Resources.PLAOILoader,
                                                    Application.hWnd,
                                                    productionProgressorType.Batched);

                // The step progressor belonging to the status dialog carries every progress and
                // error message shown during the run.
                IStepProgressor pStepProgressor = pStatusDlg.TrackCancel.Progressor as IStepProgressor;
                pStatusDlg.DoModal();
                List<S57CellAOI> vS57CellsAOI = new List<S57CellAOI>();
                try
                {
                    // Paths that do not exist are skipped without a message, so the list can be
                    // shorter than the selection.
                    foreach (string sCellPath in pAOILoaderDialog.InputCellPaths)
                    {
                        if (File.Exists(sCellPath))
                        {
                            // The name is the text after the last directory separator with every
                            // ".000" removed, e.g. "C:\data\ABC.000" gives "ABC".
                            string sCellName = sCellPath.Substring(sCellPath.LastIndexOf(Path.DirectorySeparatorChar) + 1);
                            // Remove the .000 extension from the cell name
                            sCellName = sCellName.Replace(".000","");

                            pStepProgressor.Message = "Reading cell " + sCellName;
                            // Extract the M_COVR geometries and the scale
                            ipS57Utils.LoadMCOVRFromS57File(sCellPath, pStepProgressor, out iScale,
                                                        out pCovGeoBag, out pNoCovGeoBag);
                            // Create a cellaoi structure
                            S57CellAOI oS57CellAOI = new S57CellAOI();
                            oS57CellAOI.CellName = sCellName;
                            oS57CellAOI.CovGeometries = pCovGeoBag;
                            oS57CellAOI.NoCovGeometries = pNoCovGeoBag;
                            oS57CellAOI.Scale = iScale;

                            vS57CellsAOI.Add(oS57CellAOI);
                        }
                    } // foreach (string sCellPath in dlgPLAOILoader.InputCellPaths)
                }
                catch (Exception e)
                {
                    pStepProgressor.Message = Properties.Resources.ErrorMsg + e.Message;
                    pStatusDlg.ProcessFinished();
                    ExceptionsUtilities.HandleException(e);
                    return;
                }

                // Obtain the PL AOI feature classes for the specified PL type
                IWorkspaceEdit ipWorkspaceEdit = m_ipProductLibrary.Workspace as IWorkspaceEdit;
                IFeatureWorkspace ipFtWorkspace = m_ipProductLibrary.Workspace as IFeatureWorkspace;
                // Get the first table dataset
                ITable ipTable = m_ipProductLibrary.Workspace.get_Datasets(esriDatasetType.esriDTTable).Next() as ITable;
                if (ipTable == null)
                {
                    MessageBox.Show(Properties.Resources.ErrorNoPLTables);
                    return;
                }
                ISQLSyntax ipSQLSyntax = m_ipProductLibrary.Workspace as ISQLSyntax;
                string sCatalog, sSchema, sTable;
                ipSQLSyntax.ParseTableName((ipTable as IDataset).Name, out sCatalog, out sSchema, out sTable);
                // Calculate the qualified name prefix (strip the name of the parent)
                string sQualifiedNamePrefix = sCatalog != null && sCatalog.Length > 0 ? sCatalog + "." : "";
                sQualifiedNamePrefix += sSchema != null && sSchema.Length > 0 ? sSchema + "." : "";

                // If the workspace is versioned, start edit operation
                bool bEditingOn = false;
                // Only a versioned workspace gets an edit session, so in any other workspace the
                // inserts are not wrapped in an edit operation.
                if (m_ipProductLibrary.Workspace is IVersionedWorkspace)
                {
                    ipWorkspaceEdit.StartEditing(false);
                    ipWorkspaceEdit.StartEditOperation();
                    bEditingOn = true;
                }

                try
                {
                    INauticalEngineUtils ipNauticalEngineUtils = new NauticalEngineUtilsClass();
                    #region Import the cells AOIs for each product type             
                    // Each product class selected in the dialog receives AOIs from every cell that
                    // was read.
                    foreach (IPCatClass pCatClass in pAOILoaderDialog.SelectedPCatClassNodes)
                    {
                        // Get the pl feature class name
                        string sPCFeatureClass = sQualifiedNamePrefix + "PL_" + pCatClass.Name + "_AOI";
                        // The field indexes below are looked up once per feature class and reused
                        // for every inserted feature.
                        IFeatureClass ipPCFeatureClass = ipFtWorkspace.OpenFeatureClass(sPCFeatureClass);
                        int iGFIDFldInd = ipPCFeatureClass.FindField("GFID");
                        int iCompilationScale = ipPCFeatureClass.FindField("CompilationScale");
                        int iCreator = ipPCFeatureClass.FindField("Creator");
                        int iNameFldInd = ipPCFeatureClass.FindField("Name");
                        int iAlias = ipPCFeatureClass.FindField("Alias");
                        int iUseData = ipPCFeatureClass.FindField("UseData");
                        // Chart product types get coverage areas only, and the no-coverage block
                        // below is skipped for them.
                        bool bIsChart = ipNauticalEngineUtils.IsChartType(ipNauticalEngineUtils.GetSolutionTypeFromPCatEntry((IPCatEntry)pCatClass));    

                        ISchemaLock ipSchemaLock = (ISchemaLock)ipPCFeatureClass;
                        IFeatureClassLoad ipFtLoad = ipPCFeatureClass as IFeatureClassLoad;
                        try
                        {
                            // An exclusive schema lock is taken while load-only mode is on, and
                            // the finally block returns it to shared.
                            ipSchemaLock.ChangeSchemaLock(esriSchemaLock.esriExclusiveSchemaLock);

                            // Turn on IFeatureClassLoad
                            if (ipFtLoad != null)
                                ipFtLoad.LoadOnlyMode = true;

                            // Open an InsertCursor and insert AOI for 
                            // each cell and geometry related to M_COVR features
                            using (ComReleaser oComReleaser = new ComReleaser())
                            {
                                IFeatureBuffer ipFtBuffer = ipPCFeatureClass.CreateFeatureBuffer();
                                oComReleaser.ManageLifetime(ipFtBuffer);

                                // Create InsertCursor wit recycling = true. 
                                IFeatureCursor ipFeatureCursor = ipPCFeatureClass.Insert(true);
                                oComReleaser.ManageLifetime(ipFeatureCursor);

                                foreach (S57CellAOI pS57CellAOI in vS57CellsAOI)
                                {
                                    pStepProgressor.Message = string.Format(Properties.Resources.ImportingAOI, pS57CellAOI.CellName);

                                    // One buffer is reused for every insert, so each field is set
                                    // again before each InsertFeature.
                                    IGeometryCollection ipGeometryCollection = pS57CellAOI.CovGeometries as IGeometryCollection;

                                    // Insert all the geometries for the cell for the CoverageAreaInUse=TRUE
                                    for (int iGeometryIndex = 0; iGeometryIndex < ipGeometryCollection.GeometryCount; iGeometryIndex++)
                                    {
                                        // Each feature gets a new GUID in braces format ("B").
                                        ipFtBuffer.set_Value(iGFIDFldInd, System.Guid.NewGuid().ToString("B"));
                                        ipFtBuffer.set_Value(iCompilationScale, pS57CellAOI.Scale);
                                        ipFtBuffer.set_Value(iCreator, Environment.UserName);

                                        string sName = "";
                                        // The first geometry gets no number and later ones count
                                        // from 2, e.g. three geometries of cell "ABC" give
                                        // "ABC_Cov", "ABC_Cov2" and "ABC_Cov3".
                                        if (iGeometryIndex == 0)
                                            sName = pS57CellAOI.CellName + "_Cov";
                                        else
                                            sName = pS57CellAOI.CellName + "_Cov" + (iGeometryIndex + 1);
                                        ipFtBuffer.set_Value(iNameFldInd, sName);
                                        ipFtBuffer.set_Value(iAlias, sName);
                                        // UseData is -1 for coverage areas and 0 for the
                                        // no-coverage areas below.
                                        ipFtBuffer.set_Value(iUseData, -1);
                                        ipFtBuffer.Shape = ipGeometryCollection.get_Geometry(iGeometryIndex);

                                        ipFeatureCursor.InsertFeature(ipFtBuffer);
                                    }
                                    // Insert all the geometries for the cell for the CoverageAreaInUse=FALSE
                                    // Only if is not a chart
                                    if (pS57CellAOI.NoCovGeometries != null && !bIsChart)
                                    {
                                        IGeometryCollection ipNoCoverageGeometries = pS57CellAOI.NoCovGeometries as IGeometryCollection;
                                        for (int iGeometryIndex = 0; iGeometryIndex < ipNoCoverageGeometries.GeometryCount; iGeometryIndex++)
                                        {
                                            ipFtBuffer.set_Value(iGFIDFldInd, System.Guid.NewGuid().ToString("B"));
                                            ipFtBuffer.set_Value(iCompilationScale, pS57CellAOI.Scale);
                                            ipFtBuffer.set_Value(iCreator, Environment.UserName);

                                            string sName = "";
                                            if (iGeometryIndex == 0)
                                                sName = pS57CellAOI.CellName + "_NoCov";
                                            else
                                                sName = pS57CellAOI.CellName + "_NoCov" + (iGeometryIndex + 1);
                                            ipFtBuffer.set_Value(iNameFldInd, sName);
                                            ipFtBuffer.set_Value(iAlias, sName);
                                            ipFtBuffer.set_Value(iUseData, 0);
                                            ipFtBuffer.Shape = ipNoCoverageGeometries.get_Geometry(iGeometryIndex);

                                            ipFeatureCursor.InsertFeature(ipFtBuffer);
                                        }
                                    }
                                }
                                // Flush writes any buffered inserts before the ComReleaser
                                // releases the cursor and buffer.
                                ipFeatureCursor.Flush();
                            }
                        }
                        catch(Exception e)
                        {
                            if (bEditingOn)
                            {
                                ipWorkspaceEdit.StopEditOperation();
                                ipWorkspaceEdit.StopEditing(false);
                                bEditingOn = false;
                            }
                            pStepProgressor.Message = Properties.Resources.ErrorMsg + e.Message;
                            pStatusDlg.ProcessFinished();
                            ExceptionsUtilities.HandleException(e);
                            // A failure on one product class returns at once, so later classes are
                            // skipped; the edit session is stopped without saving, and the finally
                            // block below still resets load mode and the schema lock.
                            return;
                        }
                        finally
                        {
                            // Turn off IFeatureClassLoad
                            if (ipFtLoad != null)
                                ipFtLoad.LoadOnlyMode = false;
                            ipSchemaLock.ChangeSchemaLock(esriSchemaLock.esriSharedSchemaLock);
                        }
                    }
                    #endregion

                    // The count reported is the number of cells read, not the number of features
                    // inserted.
                    pStepProgressor.Message = String.Format(Properties.Resources.PLAOILoaderCompleteMessage,vS57CellsAOI.Count);
                    pStatusDlg.ProcessFinished();
                }
                catch (System.Exception ex)
                {
                    // A failure outside the per-class block ends the edit session without saving,
                    // and bEditingOn is cleared so the finally block does not stop it again.
                    if (bEditingOn)
                    {
                        ipWorkspaceEdit.StopEditOperation();
                        ipWorkspaceEdit.StopEditing(false);
                        bEditingOn = false;
                    }
                    pStepProgressor.Message = Properties.Resources.ErrorMsg + ex.Message;
                    pStatusDlg.ProcessFinished();
                    ExceptionsUtilities.HandleException(ex);
                    return;
                }
                finally
                {
                    // If the workspace is versioned, stop edit operation
                    if (bEditingOn)
                    {
                        ipWorkspaceEdit.StopEditOperation();
                        ipWorkspaceEdit.StopEditing(true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure not handled above, including one from the dialog or the extension
                // lookup, is passed to the shared exception handler.
                ExceptionsUtilities.HandleException(ex);
            }
        }
        #endregion

        #region Properties

        public override bool Enabled
        {
            get
            {
                // Any exception while checking the extension disables the command instead of
                // propagating.
                try
                {
                    // Returns if the extension is enabled
                    if (!base.Enabled || m_ipPltsDesktopUtils == null ||
                        !m_ipPltsDesktopUtils.Extension_IsEnabled(Constants.HC_NAUTICAL_EXTENSION_NAME, Application))
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
                return true;
            }
        }
        #endregion
    }
}
