/*
 * Gathers helper routines for nautical production work on ArcGIS geodatabases and product
 * libraries. The export-table methods share two instance fields: the table name and the flag
 * value. S57UpdateExportTable runs the editor's workspace through a chain of guards and passes the
 * version name to IsUpdateTimeStamp, while SetHistoricalMarker reads the same version's row to
 * record a historical marker. PostData posts the edit version either through an extension's
 * command or through DoPost. Static helpers zip and unzip directories, report check-out state and
 * write access, and prompt before overwriting export files, and CreateExtractionQueries builds
 * scale-band SQL filters for extraction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Engine;
using ESRI.Production.Nautical.Properties;

using ESRI.ArcGIS.ADF.Connection.Local;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.DataSourcesFile;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.ArcGIS.DataSourcesOleDB;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Output;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// COM-visible class reached through INauticalUtils; ClassInterfaceType.None gives COM clients
    /// only the implemented interface, and the fixed Guid keeps its class ID stable.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("1b1039f3-900c-4379-b3b0-5d4b19be36b9")]
    [ComVisible(true)]
    public class NauticalUtils : INauticalUtils
    {
        #region Constructor / Destructor
        public NauticalUtils()
        {
        }

        /// <summary>
        /// The finalizer only drops the reference to the export table name; it releases no COM
        /// objects.
        /// </summary>
        ~NauticalUtils()
        {
            m_sExportTableName = null;
        }
        #endregion

        #region INauticalUtils Interface Implementation

        /// <summary>
        /// Method to set a workspace to be a Versioned Geodatabase.
        /// </summary>
        /// <param name="ipWorkspace">The IWorkspace instance to be examined.</param>
        /// <param name="ipFeatureDataset">The IFeatureDataset instance to be examined.</param>
        public void CheckSetRegisteredAsVersioned(IWorkspace ipWorkspace, IFeatureDataset ipFeatureDataset)
        {
            // Any failure goes to the shared exception handler instead of being thrown, so callers
            // get no signal that registration or archiving failed.
            try
            {
                // Only versioned workspaces are touched; for any other workspace the method does
                // nothing.
                if (ipWorkspace is IVersionedWorkspace)
                {
                    // A null or non-versionable dataset yields null here, which skips both
                    // registration and archiving.
                    IVersionedObject3 ipVersionedObject3 = ipFeatureDataset as IVersionedObject3;
                    if (ipVersionedObject3 != null)
                    {
                        if (!(ipVersionedObject3.IsRegisteredAsVersioned))
                        {
                            //true: this object and objects contained is versioned.
                            ipVersionedObject3.RegisterAsVersioned(true);
                        }
                        // Archiving is enabled on every call that reaches this point, so a dataset
                        // that was already registered still gets EnableArchiving called on it.
                        IArchivableObject ipArchivableObject = ipFeatureDataset as IArchivableObject;
                        if (ipArchivableObject != null)
                        {
                            ipArchivableObject.EnableArchiving(null, null, false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Resources.NauticalUtils, ex);
            }
        }

        /// <summary>
        /// Returns true only when the editor's workspace is a remote database workspace that holds
        /// the export table, its version name can be read, and IsUpdateTimeStamp succeeds. Each
        /// guard below returns false early, and any exception is handled and also gives false.
        /// </summary>
        public bool S57UpdateExportTable(ESRI.ArcGIS.Framework.IApplication ipApp)
        {
            bool vRetVal = false;
            try
            {
                if (ipApp == null)
                {
                    return vRetVal;
                }
                //get the workspace
                ESRI.ArcGIS.Editor.IEditor ipEditor = DesktopUtilities.Application_GetEditor(ipApp);
                if (ipEditor == null)
                {
                    return vRetVal;
                }
                ESRI.ArcGIS.Geodatabase.IWorkspace ipWorkspace = ipEditor.EditWorkspace;
                if (ipWorkspace == null)
                {
                    return vRetVal;
                }
                if (ipWorkspace.Type != ESRI.ArcGIS.Geodatabase.esriWorkspaceType.esriRemoteDatabaseWorkspace)
                {
                    return vRetVal;
                }

                ESRI.ArcGIS.Geodatabase.IWorkspace2 ipWorkspace2 = ipWorkspace as ESRI.ArcGIS.Geodatabase.IWorkspace2;
                // Without the export table there is nothing to stamp, so false is returned without
                // raising an error.
                if (!ipWorkspace2.get_NameExists(ESRI.ArcGIS.Geodatabase.esriDatasetType.esriDTTable, m_sExportTableName))
                {
                    return vRetVal;
                }

                string sVerName = GetVersionName(ipWorkspace);
                // GetVersionName reports its own failure and returns null, so this check only
                // needs to stop.
                if (sVerName == null)
                {
                    return vRetVal;
                }
                // The editor is passed on so IsUpdateTimeStamp can write the timestamp only while
                // an edit session is in the editing state.
                vRetVal = IsUpdateTimeStamp(sVerName, ipApp.hWnd, ipWorkspace, ipEditor);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Resources.NauticalUtils, ex);
            }
            return vRetVal;
        }

        /// <summary>
        /// Posts the current edit version to the version it was reconciled against. When the named
        /// extension is loaded and the command with the given UID is found and enabled, that
        /// command performs the post. In every other case DoPost posts directly. There is no catch
        /// here, so DoPost's missing-parent error and the FailPost error reach the caller.
        /// </summary>
        public void PostData(ESRI.ArcGIS.Framework.IApplication ipApp)
        {
            ESRI.ArcGIS.Editor.IEditor ipEditor = DesktopUtilities.Application_GetEditor(ipApp);

            if (ipEditor == null)
                return;

            ESRI.ArcGIS.Geodatabase.IWorkspace ipWorksp = ipEditor.EditWorkspace;

            if (ipWorksp == null)
                return;

            // This is a direct cast, so a workspace that does not support version editing throws
            // InvalidCastException here instead of returning.
            ESRI.ArcGIS.Geodatabase.IVersionEdit ipVerEdit = (ESRI.ArcGIS.Geodatabase.IVersionEdit)ipWorksp;

            bool bSucceed = false;
            // When the extension is present but its post command cannot be found, the version is
            // posted directly.
            IExtension customPost = ipApp.FindExtensionByName(ESRI.Production.Nautical.Constants.HC_JTX3_EXTENSION_NAME);
            if (customPost != null)
            {
                IExtensionConfig extConfig = (IExtensionConfig)customPost;
                // GetCommand returns null on any lookup failure, and a null command routes to the
                // direct post below.
                ESRI.ArcGIS.SystemUI.ICommand jtxPostCommand = GetCommand("{56696D9A-3869-45B5-AF34-CAE84F646FF8}", ipApp);
                if (jtxPostCommand != null)
                {
                    if (jtxPostCommand.Enabled)
                    {
                        jtxPostCommand.OnClick();
                        // If the custom post command ran but the version can still be posted, its
                        // post is treated as not having happened, and this throws. When the
                        // command leaves nothing to post, the post counts as done.
                        if (ipVerEdit.CanPost())
                        {
                            throw new Exception(Resources.ErrorJTXCustomPostFailed);
                        }
                        bSucceed = true;
                    }
                    else
                    {
                        // A command that is found but disabled also falls back to posting
                        // directly.
                        bSucceed = DoPost(ipVerEdit);
                    }
                }
                else
                {
                    bSucceed = DoPost(ipVerEdit);
                }
            }
            else
            {
                bSucceed = DoPost(ipVerEdit);
            }

            // False here means DoPost found that CanPost reported the version could not be posted.
            if (!bSucceed)
                throw new Exception(Resources.FailPost); 
        }

        /// <summary>
        /// Looks up a command on the application's command bars by its UID string. Returns null
        /// when the application or document is null, when no item matches, or when any call throws,
        /// so callers only need a null check.
        /// </summary>
        public static ESRI.ArcGIS.SystemUI.ICommand GetCommand(string uidVal, IApplication app)
        {
            try
            {
                UID uid = new UIDClass();
                uid.Value = uidVal;

                if (app == null)
                    return null;

                IDocument idoc = app.Document;

                if (idoc == null)
                    return null;

                ICommandItem commandItem = idoc.CommandBars.Find(uid, false, false);
                if (commandItem == null) return null;

                return commandItem.Command;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Records a geodatabase historical marker for the current version's export row and marks
        /// that row as published. Only the first row whose import-version field equals the version
        /// name is examined. It qualifies when its creation-type field equals
        /// m_intPublishedFieldValue and its published field holds the domain's false value. Returns
        /// false when the table, cursor or row is missing, when any of the three checked fields is
        /// absent, or when the row does not qualify.
        /// </summary>
        public bool SetHistoricalMarker(IWorkspace pWorkspace)
        {
            IFeatureWorkspace ipFeatWsp = pWorkspace as IFeatureWorkspace;
            ITable ipTable = new PLTSUtilsClass().Workspace_OpenTable(pWorkspace, m_sExportTableName);
            if (ipTable == null)
                return false;

            IQueryFilter ipQueryFilter = new QueryFilterClass();
            // EscapeSqlLiteral doubles any quotes in the version name, so the name stays a single
            // SQL string literal.
            ipQueryFilter.WhereClause = Constants.HC_FIELD_IMPORT_VERSION + "='" + EscapeSqlLiteral(GetVersionName(pWorkspace)) + "'";
            // An update cursor is used so the matching row can be rewritten in place through
            // UpdateRow.
            ICursor ipCursor = ipTable.Update(ipQueryFilter, false);
            if (ipCursor == null)
                return false;

            IRow ipRow = ipCursor.NextRow();
            if (ipRow == null)
                return false;

            int nCreationTypeIndex = ipRow.Fields.FindField(Constants.HC_FIELD_CREATIONTYPE);
            int nPublishedIndex = ipRow.Fields.FindField(Constants.HC_FIELD_PUBLISHED);
            int nPublishedTimestampIndex = ipRow.Fields.FindField(Constants.HC_FIELD_PUBLISHED_TS);
            int nExportTimestampIndex = ipRow.Fields.FindField(Constants.HC_FIELD_IMP_EXP_TS);
            int nEditionIndex = ipRow.Fields.FindField(Constants.DSID_FIELD_EDTN);
            int nUpdateIndex = ipRow.Fields.FindField(Constants.DSID_FIELD_UPDN);
            int nHistoricalNameIndex = ipRow.Fields.FindField(Constants.HC_FIELD_HISTORICAL_NAME);

            // A missing creation-type, published or published-timestamp field returns false before
            // any value is read.
            if (nCreationTypeIndex == -1 || nPublishedIndex == -1 || nPublishedTimestampIndex == -1)
                return false;

            // Values are cast straight to int, so these fields must hold non-null integers or the
            // cast throws.
            if ((int)ipRow.get_Value(nCreationTypeIndex) == m_intPublishedFieldValue && (int)ipRow.get_Value(nPublishedIndex) == Constants.NAUTICAL_PUBLISHED_DOMAIN_FALSE)
            {
                // The time comes from the workspace through Workspace_GetTime, not from the local
                // clock. The same string feeds the marker name, the marker time and the stored
                // timestamp.
                string sCurTime = new PLTSUtilsClass().Workspace_GetTime(pWorkspace);
                int nEdition = (int)ipRow.get_Value(nEditionIndex);
                int nUpdate = (int)ipRow.get_Value(nUpdateIndex);
                // Example: edition 3 and update 2 give a marker name of IMP_3_2_ followed by the
                // time string exactly as returned.
                string sMarkerName = "IMP_" + nEdition.ToString() + "_" + nUpdate.ToString() + "_" + sCurTime;
                                
                // The feature workspace is queried for IHistoricalWorkspace, which is what adds
                // the marker.
                IHistoricalWorkspace ipHistWs = ipFeatWsp as IHistoricalWorkspace;
                DateTime dtCurTime = DateTime.Parse(sCurTime);
                ipHistWs.AddHistoricalMarker(sMarkerName, dtCurTime);
                // The published field takes m_intPublishedFieldValue, and the marker name is
                // stored on the row so the export can be tied to its marker.
                ipRow.set_Value(nPublishedIndex, m_intPublishedFieldValue);
                ipRow.set_Value(nHistoricalNameIndex, sMarkerName);
                DateTime curTime = Convert.ToDateTime(sCurTime);
                double uTime = curTime.ToOADate();
                // The timestamp is stored as an OLE Automation date: a double counting days, with
                // the fraction as the time of day, so 6 a.m. adds 0.25.
                ipRow.set_Value(nExportTimestampIndex, uTime);
                // Nothing reaches the table until UpdateRow, and the cursor must still be on this
                // row when it runs.
                ipCursor.UpdateRow(ipRow);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates sOutputFile as an archive and adds every file that sits directly in
        /// sContainingDir; subdirectories are not included. On the missing-file path it closes and
        /// deletes the partial archive before returning false. Any exception shows an error box and
        /// returns false.
        /// </summary>
        public static bool ZipFilesInDirectory(string sContainingDir, string sOutputFile)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(sContainingDir);
                FileInfo fi = new FileInfo(sOutputFile);

                IZipArchive zip = new ZipArchiveClass();
                zip.CreateArchive(sOutputFile);

                foreach (FileInfo file in di.GetFiles())
                {
                    if (!(file.Exists))
                    {
                        // A new topmost Form is passed as owner so the box appears above the
                        // application windows.
                        MessageBox.Show(new Form { TopMost = true },"File '" + file.FullName + "' does not exist! Aborting creation of ZIP!","",
                            MessageBoxButtons.OK, MessageBoxIcon.Error);

                        zip.CloseArchive();
                        File.Delete(sOutputFile);
                        return false;
                    }
                    zip.AddFile(file.FullName);
                }

                zip.CloseArchive();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(new Form { TopMost = true }, "Exception encountered during creation of ZIP file: " + ex.Message,"",MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Extracts sInputFile into sDir. The method always returns true; a failure surfaces as an
        /// exception, and then CloseArchive is not reached.
        /// </summary>
        public static bool UnzipInDirectory(string sDir, string sInputFile)
        {
            ZipArchiveClass zip = new ZipArchiveClass();
            zip.OpenArchive(sInputFile);
            zip.Extract(sDir);
            zip.CloseArchive();
            return true;
        }

        /// <summary>
        /// Reports whether the product's zip file, named as the product alias plus .zip, is checked
        /// out. Refresh reloads the library first so the status read is current. Returns false when
        /// no related file has that name or when it is checked in. The three ref values are set
        /// only on true: for example, alias Harbor gives Harbor.zip, and the location is the
        /// workstation and the checkout location joined by one space.
        /// </summary>
        public static bool IsZipFileCheckedOut(IProductLibrary ipProductLibrary, IPCatProduct ipPCatProduct, ref string strZipFileName, ref string strUserName, ref string strCheckedOutLocation)
        {
            ipProductLibrary.Refresh();
            IProductLibrary pl = ipProductLibrary;
            IPLEnvironment plEnv = pl.FindComponentByName("PLEnvironment") as IPLEnvironment;
            ICKBFileManager plCKB = plEnv.CKBFileManager;
            IPCatEnvironment pcEnv = pl.FindComponentByName("PCatEnvironment") as IPCatEnvironment;
            IPCatEntryFileRelationshipManager entryCKBManager = pcEnv.PCatEntryFileRelationshipManager;
            IPCatEntryFileRelationshipCollection entryCKBCol = entryCKBManager.GetRelationshipsByEntry(ipPCatProduct);
            string sFileName = ipPCatProduct.Alias + ".zip";
            IPCatEntryFileRelationship entryCKB = null;
            bool bFound = false;
            // The first relationship whose file name matches exactly, with case counting, is used.
            for (int nIndx = 0; nIndx < entryCKBCol.Count; nIndx++)
            {
                entryCKB = entryCKBCol.Item(nIndx);
                if (entryCKB.CKBFile.Name == sFileName)
                {
                    bFound = true;
                    break;
                }
            }
            if (bFound == false)
            {
                return false;
            }
            // Any status other than checked-in counts as checked out.
            if (entryCKB.CKBFile.Status == ckbFileStatus.ckbFileCheckedIn)
            {
                return false;
            }
            strZipFileName = sFileName;
            strUserName = entryCKB.CKBFile.Editor;
            strCheckedOutLocation = entryCKB.CKBFile.Workstation + " " + entryCKB.CKBFile.CheckoutLocation;
            return true;
        }

        /// <summary>
        /// Returns false when the directory is missing or when it carries any Deny rule, explicit
        /// or inherited, whatever right or account that rule names. So a rule denying any single
        /// right makes the whole directory count as unwritable. Allow rules are not examined. Any
        /// failure other than PlatformNotSupportedException while reading the rules also gives
        /// false.
        /// </summary>
        public static bool CanWriteToDirectory(string sPath)
        {
            if (!(Directory.Exists(sPath)))
            {
                return false;
            }

            bool bRetVal = true;

            try
            {
                // GetAccessRules(true, true, NTAccount) returns both explicit and inherited rules,
                // with identities resolved to account names.
                foreach (System.Security.AccessControl.FileSystemAccessRule ds in Directory.GetAccessControl(sPath).GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount)))
                {
                    if (ds.AccessControlType == System.Security.AccessControl.AccessControlType.Deny)
                    {
                        bRetVal = false;
                        break;
                    }
                }
            }
            catch (PlatformNotSupportedException)
            {
                // Where the platform keeps no access rules (Mono), none denies writing.
            }
            catch
            {
                bRetVal= false;
            }

            return bRetVal;
        }

        /// <summary>
        /// Builds extraction infos, each holding a class-version dataset relationship, a SQL
        /// statement and sInstanceID, and returns them in a set. When neither class-version nor
        /// series queries exist, it returns one info with a newly created relationship and the
        /// generated where clause, and saves the product library. Otherwise it keeps the
        /// class-version queries on the default version's datasets and lets series queries on the
        /// same CKB dataset override their where clauses. It then replaces scale tokens with the
        /// bounds.
        /// </summary>
        public ISet CreateExtractionQueries(IProductLibrary ipProductLibrary, 
                                            IPCatSeries ipPCatSeries, 
                                            pltsSolution eProductType, 
                                            string sInstanceID, 
                                            int iLowerBound, 
                                            int iUpperBound, 
                                            ISet ipMCSCLSet, 
                                            IBandCollection ipBandCollection)
        {
            if (ipPCatSeries == null)
                throw new Exception(Resources.ErrorInvalidArg);

            if (iUpperBound < iLowerBound)
                throw new Exception(Resources.ErrorUpperBoundSmaller);

            ISet ipNISInfoSet = new SetClass();
            string whereClause = "";
            // Starts at the lower bound and drops to the smallest MCSCL value given, and conflated
            // rows are then filtered from that value up.
            int conflationLowerBound = iLowerBound;
            //
            //Make sure we have valid MCSCL values.
            //
            if (ipMCSCLSet != null)
            {
                ipMCSCLSet.Reset();
                for (int sCount = 0; sCount < ipMCSCLSet.Count; sCount++)
                {
                    // Each MCSCL value is paired with its next band from ipBandCollection, so
                    // ipBandCollection must be supplied whenever ipMCSCLSet is.
                    int intMCSCL = Convert.ToInt32(ipMCSCLSet.Next());
                    int sBand = (int)(Math.Round(ipBandCollection.GetNextBand(intMCSCL, false)));

                    // A zero or negative value, or a band below its MCSCL, stops the whole build
                    // with an error.
                    if ((intMCSCL <= 0) || (sBand <= 0))
                    {
                        throw new Exception(Resources.ErrorInvalidMCSCLValue);
                    }

                    if (sBand < intMCSCL)
                    {
                        throw new Exception(Resources.ErrorUpperBoundSmaller);
                    }

                    if (intMCSCL < conflationLowerBound)
                        conflationLowerBound = intMCSCL;

                    // Example: MCSCL 12000 with next band 22000 appends " OR (PLTS_COMP_SCALE >=
                    // 12000 AND PLTS_COMP_SCALE < 22000)". The leading OR lets each band follow
                    // the other terms inside the outer parentheses.
                    whereClause += " OR (PLTS_COMP_SCALE >= " + intMCSCL.ToString() + " AND PLTS_COMP_SCALE < " + sBand.ToString() + ")";
                }
            }

            // These are the relationships of the class's default version, and later only queries
            // on these datasets are kept.
            IPCatClassVersionDatasetRelationshipManager pCatClassVerDatasetRelationshipMngr = (ipProductLibrary.FindComponentByName("PCatEnvironment") as IPCatEnvironment).PCatClassVersionDatasetRelationshipManager;
            IPCatClass ipPCatClass = ipPCatSeries.ParentClass;
            IPCatClassVersionDatasetRelationshipCollection ipPCatClassVerRelColl = pCatClassVerDatasetRelationshipMngr.GetRelationshipsByClassVersion(ipPCatClass.DefaultClassVersion);
            List<IPCatClassVersionDatasetRelationship> ipCKBDatasets = new List<IPCatClassVersionDatasetRelationship>();

            for (int nCount = 0; nCount < ipPCatClassVerRelColl.Count; nCount++)
            {
                ipCKBDatasets.Add(ipPCatClassVerRelColl.Item(nCount));
            }
            
            List<IPNQuery> pQueryList = new List<IPNQuery>();
            IPNEnvironment ipPNEnv = ipProductLibrary.FindComponentByName(Constants.PE_COMPONENT_PN_ENVIRONMENT) as IPNEnvironment;
            IPNClassVersionQueryManager pClassVerQueryManager = ipPNEnv.PNClassVersionQueryManager;
            IPNExtractionQueryManager pExtractQueryManager = ipPNEnv.PNExtractionQueryManager;
            // Example with bounds 22000 to 45000 and MCSCL 12000 as above: a conflated row needs
            // PLTS_COMP_SCALE >= 12000; any other row needs 22000 <= scale < 45000 or must fall in
            // the extra band. The NIS_PRODUCTS list opened here with 1 is closed below with 3 for
            // chart types and 2 otherwise.
            string sWhere = "((IS_CONFLATE = 1 AND PLTS_COMP_SCALE >= " + conflationLowerBound.ToString() + ") OR ((IS_CONFLATE = 0 OR IS_CONFLATE IS NULL) AND (PLTS_COMP_SCALE >= " + iLowerBound.ToString() + " AND PLTS_COMP_SCALE < " + iUpperBound.ToString() + ")) " + whereClause + ") AND NIS_PRODUCTS IN (1," ;
            if (new NauticalEngineUtilsClass().IsChartType(eProductType))
            {
                sWhere += /*eMarineProductInterpreter*/"3)";
            }
            else
            {
                sWhere += /*eBasemapProductInterpreter*/"2)";
            }

            IPNClassVersionQueryCollection ipClassVerQueryCol = pClassVerQueryManager.GetClassVersionQueriesByClassVersion(ipPCatClass.DefaultClassVersion);
            // A null collection counts as zero queries.
            int nClassVerQueryCount = ipClassVerQueryCol == null ? 0 : ipClassVerQueryCol.Count;

            IPNExtractionQueryCollection ipExtractQueryCol = pExtractQueryManager.GetExtractionQueriesByEntry(ipPCatSeries);
            int nExtractQueryCount = ipExtractQueryCol == null ? 0 : ipExtractQueryCol.Count;
            
            // Fallback path: a relationship is created for the default class version with null as
            // its second argument, and it uses the generated clause unchanged.
            if (nClassVerQueryCount == 0 && nExtractQueryCount == 0)
            {
                IPCatClassVersionDatasetRelationship ipCVDR = pCatClassVerDatasetRelationshipMngr.CreateClassVersionDatasetRelationship(ipPCatClass.DefaultClassVersion, null);

                IPLTSSQLStatement ipSQLStatement = new PLTSSQLStatementClass();
                ipSQLStatement.WhereClause = sWhere;

                INauticalExtractionInfo ipExtractionInfo = new NauticalExtractionInfoClass();
                ipExtractionInfo.CVDR = ipCVDR;
                ipExtractionInfo.SQLStatement = ipSQLStatement;
                ipExtractionInfo.InstanceID = sInstanceID;
                ipNISInfoSet.Add(ipExtractionInfo);

                // The library is saved only on this path.
                ipProductLibrary.Save(null, null);
            }
            else
            {
                for (int i = 0; i < nClassVerQueryCount; i++)
                {
                    IPNQuery pQuery = ipClassVerQueryCol.Item(i);
                    // A class-version query is kept only if its dataset relationship is among
                    // those collected from the default version.
                    if (pQuery != null && ipCKBDatasets.Contains(pQuery.ClassVersionDataset))
                        pQueryList.Add(pQuery);
                }

                List<IPNExtractionQuery> pExtractCVDRQueryList = new List<IPNExtractionQuery>();
                for (int i = 0; i < nExtractQueryCount; i++)
                {
                    IPNExtractionQuery pExtractQuery = ipExtractQueryCol.Item(i);
                    if (pExtractQuery != null && ipCKBDatasets.Contains(pExtractQuery.ClassVersionDataset))
                    {
                        pExtractCVDRQueryList.Add(pExtractQuery);
                    }
                }

                List<INauticalExtractionInfo> ipExtractionInfoList = new List<INauticalExtractionInfo>();

                foreach (IPNQuery query in pQueryList)
                {
                    INauticalExtractionInfo ipExtractionInfo = new NauticalExtractionInfoClass();
                    ipExtractionInfo.CVDR = query.ClassVersionDataset;
                    // The statement is cloned so the token replacement below does not change the
                    // stored query.
                    ipExtractionInfo.SQLStatement = (query.SQLStatement as IClone).Clone() as IPLTSSQLStatement;
                    ipExtractionInfo.InstanceID = sInstanceID;
                    ipExtractionInfoList.Add(ipExtractionInfo);
                }

                foreach (IPNExtractionQuery extractionQuery in pExtractCVDRQueryList)
                {
                    bool bFound = false;
                    for (int i = 0; i < pQueryList.Count; i++)
                    {
                        // A series query on the same CKB dataset as a class-version query replaces
                        // that entry's where clause. Index i lines up because ipExtractionInfoList
                        // was filled in pQueryList order before any series entries were appended.
                        if (extractionQuery.ClassVersionDataset.CKBDataset == pQueryList[i].ClassVersionDataset.CKBDataset)
                        {
                            bFound = true;
                            // Only the where clause is taken over; the rest of the cloned
                            // class-version statement stays.
                            ipExtractionInfoList[i].SQLStatement.WhereClause = extractionQuery.SQLStatement.WhereClause;
                            break;
                        }
                    }
                    if (!bFound) //add new
                    {
                        INauticalExtractionInfo ipExtractionInfo = new NauticalExtractionInfoClass();
                        ipExtractionInfo.CVDR = extractionQuery.ClassVersionDataset;
                        ipExtractionInfo.InstanceID = sInstanceID;
                        ipExtractionInfo.SQLStatement = (extractionQuery.SQLStatement as IClone).Clone() as IPLTSSQLStatement;
                        ipExtractionInfoList.Add(ipExtractionInfo);
                    }
                }
                for (int i = 0; i < ipExtractionInfoList.Count; i++)
                {
                    // The clause is upper-cased first so tokens match in any case, which
                    // upper-cases any string literals in it as well. The order of the replacements
                    // matters. NEXT_PRODUCT_SCALEBAND is replaced before PRODUCT_SCALE, which it
                    // contains; otherwise it would become NEXT_45000BAND. The band clause goes in
                    // last so nothing inside it is rewritten. Example: "SCALE >= PRODUCT_SCALE"
                    // becomes "SCALE >= 22000".
                    string whereClause1 = ipExtractionInfoList[i].SQLStatement.WhereClause.ToUpper();
                    //Replace MIN(LARGEST_SCALE)
                    whereClause1 = Regex.Replace(whereClause1, "LARGEST_SCALE", conflationLowerBound.ToString());
                    //replace SCALEBAND(PRODUCT_SCALE) || 1
                    whereClause1 = Regex.Replace(whereClause1, "NEXT_PRODUCT_SCALEBAND", iUpperBound.ToString());
                    //Replace PRODUCT_SCALE
                    whereClause1 = Regex.Replace(whereClause1, "PRODUCT_SCALE", iLowerBound.ToString());
                    //Replace ADDITIONAL_MCSCL_BANDS
                    whereClause1 = Regex.Replace(whereClause1, "ADDITIONAL_MCSCL_BANDS", whereClause);

                    // The rewritten clause is stored back on the cloned statement that this info
                    // already holds.
                    ipExtractionInfoList[i].SQLStatement.WhereClause = whereClause1;

                    ipNISInfoSet.Add(ipExtractionInfoList[i]);
                }
            }

            return ipNISInfoSet;
        }

        /// <summary>
        /// Sets the mouse cursor through a new MouseCursor object and returns that object to the
        /// caller.
        /// </summary>
        public static IMouseCursor SetHourglassMouseCursor()
        {
            IMouseCursor ipMc = new MouseCursorClass();
            ipMc.SetCursor(2);

            return ipMc;
        }

        /// <summary>
        /// Returns true only when the product's MXD and every non-null instance database are
        /// checked in. The first item that is not checked in ends the check, and instances without
        /// a database are skipped.
        /// </summary>
        public static bool IsProductCheckedIn(IPCatProduct ipPCatProduct)
        {
            bool bRetVal = true;
            //first check the MXD
            if (CKBFileHandler.GetStatus(ipPCatProduct.MXD) != CKBFileHandler.pltsCKBFileStatus.checkedIn)
            {
                bRetVal = false;
            }

            //check all the dbs in the series
            if (bRetVal)
            {
                IPCatInstanceCollection ipInstCol = ipPCatProduct.RelatedInstances;
                for (int idx = 0; idx < ipInstCol.Count; idx++)
                {
                    ICKBDatabase ipCKBDb = ipInstCol.Item(idx).Database;
                    if (ipCKBDb != null)
                    {
                        if (CKBFileHandler.GetStatus(ipCKBDb.Database) != CKBFileHandler.pltsCKBFileStatus.checkedIn)
                        {
                            bRetVal = false;
                            break;
                        }
                    }
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Returns true when the file is absent, or when the user agrees and the file is deleted.
        /// Returns false when the user declines, or when deletion fails, in which case the error is
        /// shown first.
        /// </summary>
        public static bool FileAlreadyExistsPrompt(string sFileName)
        {
            if (File.Exists(sFileName))
            {
                if (MessageBox.Show(new Form { TopMost = true }, String.Format(Resources.OverwriteExistingFilePrompt, sFileName),"",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    try
                    {
                        File.Delete(sFileName);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(new Form { TopMost = true }, "Unable to delete file '" + sFileName + "'! Error: " + ex.Message);
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Variant for a BSB export: a null or empty export name needs no prompt. When the file
        /// exists and the user agrees, it deletes that file together with its .bmp and the numbered
        /// page files. It returns false at the first delete that fails, and the files before that
        /// one are already gone.
        /// </summary>
        public static bool FileAlreadyExistsPrompt(IExportBSB ipExportBSB)
        {
            string fileName = (ipExportBSB as IExport).ExportFileName;
            if ((fileName == null) || (fileName.Length == 0))
            {
                return true;
            }

            FileInfo fi = new FileInfo(fileName);
            string fileNameWithoutExt = System.IO.Path.GetFileNameWithoutExtension(fi.Name);
            if (File.Exists(fi.FullName))
            {
                if (MessageBox.Show(new Form { TopMost = true }, String.Format(Resources.OverwriteExistingFilePrompt, fi.FullName), "",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    List<FileInfo> allFileInfo = new List<FileInfo>();
                    allFileInfo.Add(fi);

                    //Add BMP also
                    string bmpName = fi.FullName.Substring(0, fi.FullName.Length - 3);
                    // The last three characters are replaced with bmp, which assumes a
                    // three-letter extension; for example, chart.kap gives chart.bmp.
                    bmpName += "bmp";
                    if (File.Exists(bmpName))
                    {
                        allFileInfo.Add(new FileInfo(bmpName));
                    }

                    // Pages are probed as name_1, name_2 and so on until a .kap page is missing,
                    // and the .bmp of that missing page is still checked. For example, with
                    // chart_1.kap present and chart_2.kap absent, the queue gets chart_1.kap,
                    // chart_1.bmp and chart_2.bmp if it exists.
                    bool bMore = true;
                    int nPage = 1;
                    while (bMore)
                    {
                        string sNextPageNameKap = System.IO.Path.GetDirectoryName(fi.FullName) 
                            + System.IO.Path.DirectorySeparatorChar + fileNameWithoutExt + "_" + Convert.ToString(nPage);
                        string sNextPageNameBmp = sNextPageNameKap;
                        sNextPageNameKap += ".kap";
                        sNextPageNameBmp += ".bmp";
                        if (File.Exists(sNextPageNameKap))
                        {
                            allFileInfo.Add(new FileInfo(sNextPageNameKap));
                        }
                        else
                        {
                            bMore = false;
                        }
                        if (File.Exists(sNextPageNameBmp))
                        {
                            allFileInfo.Add(new FileInfo(sNextPageNameBmp));
                        }
                        nPage++;
                    }

                    foreach (FileInfo fInfo in allFileInfo)
                    {
                        try
                        {

                            File.Delete(fInfo.FullName);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(new Form { TopMost = true }, "Unable to delete file '" + fInfo.FullName + "'! Error: " + ex.Message);
                            return false;
                        }
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Private Utility
        /// <summary>
        /// Reads the version name by casting the workspace to IVersionedWorkspace and then to
        /// IVersion. A workspace that is not versioned makes the cast throw; that failure, like any
        /// other, is handled here and gives null.
        /// </summary>
        string GetVersionName(IWorkspace pWorkspace)
        {
            try
            {
                IVersion version = (IVersion)(IVersionedWorkspace)pWorkspace;
                if (version == null)
                    throw new Exception(Resources.ErrorMustBeInEditSessionForVersioned);

                return version.VersionName;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Resources.NauticalUtils, ex);
                return null;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value fits inside one SQL string literal, for example
        /// a'b becomes a''b; null is returned as null.
        /// </summary>
        private static string EscapeSqlLiteral(string sValue)
        {
            return sValue == null ? null : sValue.Replace("'", "''");
        }

        /// <summary>
        /// Finds the export row for sVerName and decides whether the update step succeeded. No
        /// matching row returns true, because there is nothing to stamp. A row whose creation type
        /// differs from m_intPublishedFieldValue returns false, and a row already marked published
        /// returns true. An unpublished row gets the workspace time written to its
        /// published-timestamp field, but only while the editor is editing; otherwise the result is
        /// false.
        /// </summary>
        private bool IsUpdateTimeStamp(string sVerName, int nHwnd, IWorkspace pWorkspace, ESRI.ArcGIS.Editor.IEditor pEditor)
        {
            try
            {
                ITable pExportTable;
                try
                {
                    // Open failures are wrapped with the table name, and the outer catch then
                    // reports them and returns false.
                    pExportTable = new PLTSUtilsClass().Workspace_OpenTable(pWorkspace, m_sExportTableName);
                }
                catch (Exception ex)
                {
                    throw new Exception(String.Format(Resources.ErrorUnableOpenTable, m_sExportTableName),ex);
                }

                if (pExportTable == null)
                {
                    throw new Exception(String.Format(Resources.ErrorUnableOpenTable, m_sExportTableName));
                }

                IQueryFilter qFilter = new QueryFilterClass();
                qFilter.WhereClause = Constants.HC_FIELD_IMPORT_VERSION + @"='" + EscapeSqlLiteral(sVerName) + @"'";

                ICursor cursor = pExportTable.Update(qFilter, false);
                if (cursor == null)
                    return false;

                IRow pExportRow = cursor.NextRow();

                if (pExportRow == null)
                    return true;

                int nCreationTypeIndex = pExportRow.Fields.FindField(Constants.HC_FIELD_CREATIONTYPE);
                int nPublishedIndex = pExportRow.Fields.FindField(Constants.HC_FIELD_PUBLISHED);
                int nPublishedTimestampIndex = pExportRow.Fields.FindField(Constants.HC_FIELD_PUBLISHED_TS);
                int nEditionIndex = pExportRow.Fields.FindField(Constants.DSID_FIELD_EDTN);
                int nUpdateIndex = pExportRow.Fields.FindField(Constants.DSID_FIELD_UPDN);

                if (nCreationTypeIndex == -1 || nPublishedIndex == -1 || nPublishedTimestampIndex == -1)
                    return false;

                if ((int)pExportRow.get_Value(nCreationTypeIndex) == m_intPublishedFieldValue)
                {
                    if ((int)pExportRow.get_Value(nPublishedIndex) == Constants.NAUTICAL_PUBLISHED_DOMAIN_FALSE) 
                    {
                        // The time is stored as an OLE Automation date double, as
                        // SetHistoricalMarker does for the export timestamp.
                        DateTime dtCurTimeString = Convert.ToDateTime(new PLTSUtilsClass().Workspace_GetTime(pWorkspace));
                        double dbCurTimeString = dtCurTimeString.ToOADate();
                        // Outside the editing state the row is left unchanged and the caller gets
                        // false.
                        if (pEditor.EditState == ESRI.ArcGIS.Editor.esriEditState.esriStateEditing)
                        {
                            pExportRow.set_Value(nPublishedTimestampIndex, dbCurTimeString);
                            cursor.UpdateRow(pExportRow);
                            return true;
                        }
                        return false;
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(Resources.NauticalUtils, ex);
                return false;
            }
        }        

        /// <summary>
        /// Posts to the version named by ReconcileVersion, the one last reconciled against. A null
        /// or empty name throws. When CanPost is false, it returns false without posting.
        /// </summary>
        private bool DoPost(IVersionEdit pVerEdit)
        {
            string parentVerName = pVerEdit.ReconcileVersion.VersionName;

            if (parentVerName == null || parentVerName == "")
            {
                throw new Exception(Resources.ErrorUnableFindParentVersion);
            }

            if (pVerEdit.CanPost() == true)
            {
                pVerEdit.Post(parentVerName);
                return true;
            }

            return false;
        }
        #endregion

        #region Private Data
        /// <summary>
        /// Name of the export tracking table that every export-table method here opens.
        /// </summary>
        private string m_sExportTableName = "PLTS_EXPORTS";
        /// <summary>
        /// Compared against the creation-type field and written into the published field; both
        /// SetHistoricalMarker and IsUpdateTimeStamp depend on it.
        /// </summary>
        private int m_intPublishedFieldValue = 1;
        private static readonly string skey = @"KEY_PLACEHOLDER";
        private static readonly string siv = @"IV_PLACEHOLDER";

        #endregion
    }
}
