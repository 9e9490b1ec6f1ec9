/*
 * Posts the current nautical edit session for the active product, with checks and clean-up before
 * the post and bookkeeping after it. OnCreate caches the editor, a framework command whose enabled
 * state gates this one, and the nautical edit extension. Enabled also requires an edit workspace
 * whose version can post. OnClick flags the extension as posting and, when required, refuses to
 * post while unverified rows exist. It then removes pending-delete edit records from the three
 * deletes feature classes, runs the shared post routine and, for certain product types, adds a
 * historical marker. The posting flag is cleared in finally on every path.
 */
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Desktop;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Common;
using ESRI.Production.Nautical.Properties;
using static ESRI.Production.Nautical.StaticUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.Commands
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("b8b65e9d-a527-48f3-a59a-182ed36a9baf")]
    [ProgId("ESRI.Production.Nautical.Commands.S57PostCommand")]
    [ComVisible(true)]
    public sealed class S57PostCommand : PLTSBaseMxCommand
    {
        #region Locals
        /// <summary>
        /// Found in OnCreate by its class id; Enabled requires this command to be enabled before
        /// the post command can be.
        /// </summary>
        private ESRI.ArcGIS.SystemUI.ICommand m_pCommand;
        private ESRI.ArcGIS.Editor.IEditor m_pEditor;
        /// <summary>
        /// Supplies the product configuration, the IsPosting flag and the Silence/Wake calls around
        /// the delete clean-up.
        /// </summary>
        private IEditExtension m_pNauticalEditExtension;
        /// <summary>
        /// Taken from the hook in OnCreate; the other members use the base class Application
        /// property instead.
        /// </summary>
        private ESRI.ArcGIS.Framework.IApplication m_ipApp = null;
        #endregion

        /// <summary>
        /// A member constructor is defined for each command to
        /// set the caption, message, toolTip, and name of a control,
        /// and to set details concerning the help file. 
        /// </summary>
        public S57PostCommand()
            : base(string.Empty, ESRI.Production.Nautical.Constants.HC_NAUTICAL_EXTENSION_NAME)
        {
            m_category = Resources.NauticalComponentCategory;
            m_caption = Resources.S57PostCommandCaption;
            m_message = Resources.S57PostCommandMessage;
            m_toolTip = Resources.S57PostCommandToolTip;

            m_name = "Nautical_NauticalPost";
            m_helpFile = "csPLTSNauticalSolution.hlp";
            m_helpID = 99950021;
            m_bitmap = Resources.S57PostCommand;
            this.m_ipApp = null;

        }

        #region Overriden Class Methods

        public override void OnCreate(object hook)
        {
            m_ipApp = hook as ESRI.ArcGIS.Framework.IApplication;
            base.OnCreate(hook);
            try
            {
                base.OnCreate(hook);
                // The editor, the gating command and the edit extension are looked up only when
                // the hook is an ArcMap application; otherwise these fields stay null.
                ESRI.ArcGIS.ArcMapUI.IMxApplication pApp = this.Application as ESRI.ArcGIS.ArcMapUI.IMxApplication;
                if (pApp != null)
                {
                    this.m_pEditor = ESRI.Production.Desktop.DesktopUtilities.Application_GetEditor(this.Application);
                    m_pCommand = NauticalUtils.GetCommand("{BA47F54C-B4B0-11D2-9F1A-00C04F6BC979}", this.Application);
                    ESRI.ArcGIS.esriSystem.IExtension m_pExtension = ((ESRI.ArcGIS.esriSystem.IExtensionManager)this.Application).FindExtension(Constants.HC_EXTENSION_NAUTICAL_EDIT);
                    m_pNauticalEditExtension = m_pExtension as IEditExtension;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ESRI.Production.Nautical.Properties.Resources.S57PostCommandName, ex);
            }
        }

        public override void OnClick()
        {
            NativeWindow pNativeWindowParent = NativeWindow.FromHandle(new IntPtr(Application.hWnd));
            try
            {
                // Set before any work so the edit extension can tell a post is in progress; the
                // outer finally resets it, including after the early returns below.
                m_pNauticalEditExtension.IsPosting = true;
                NauticalUtils pNautUtil = new NauticalUtils();
                IProductConfiguration pProductCfg = m_pNauticalEditExtension.ProductConfiguration;

                // Without a product configuration, verification, delete clean-up and markers are
                // skipped and only the shared post routine runs.
                if (pProductCfg == null)
                {
                    pNautUtil.PostData(this.Application);
                    return;
                }

                S57Utils pS57Utils = new S57UtilsClass();
                DesktopUtils pDeskUtils = new DesktopUtilsClass();

                IWorkspace ipWorkspace = pProductCfg.Workspace;
                string sProductName = pProductCfg.Product;
                pltsSolution solProductType = StaticUtilities.StringToEnum.StringToSolution(sProductName);
                // These four solution types are treated as private products: they skip the map
                // refresh below and receive a historical marker after a successful post.
                bool bPrivate = (solProductType == pltsSolution.MaritimeBoundaryGCS
                    || solProductType == pltsSolution.MaritimeBoundaryPCS
                    || solProductType == pltsSolution.HarbourChartPendingGCS
                    || solProductType == pltsSolution.HarbourChartPendingPCS);

                // When the configuration demands verification, CanPost scans the product's feature
                // classes and support tables. One unverified row, or any error during the scan,
                // stops the post with an information message.
                if (pProductCfg.RequireVerifyValue)
                {
                    if (!CanPost(pProductCfg))
                    {
                        System.Windows.Forms.MessageBox.Show(pNativeWindowParent, ESRI.Production.Nautical.Properties.Resources.S57Post_ErrorUnVerifiedFeatures,
                            ESRI.Production.Nautical.Properties.Resources.S57PostCommandName,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }

                if (!bPrivate)
                {
                    // Stop the current edit operation, nauti_post_to_managed triggers an edit operation for
                    // a non-versioned workspace
                    bool bIsInEditOperation = ((IWorkspaceEdit2)m_pEditor.EditWorkspace).IsInEditOperation;
                    // An edit operation is opened only if none is running and closed under the
                    // same condition, so an operation already in progress is left for its owner to
                    // stop.
                    if (!bIsInEditOperation)
                    {
                        m_pEditor.StartOperation();
                    }

                    // Need to refresh map to get the latest edits before the post occurs
                    IMxDocument pMxDoc = (IMxDocument)this.Application.Document;
                    if (pMxDoc != null)
                    {
                        pMxDoc.ActiveView.Refresh();
                    }

                    if (!bIsInEditOperation)
                    {
                        m_pEditor.StopOperation(this.Name);
                    }
                }

                try
                {
                    // Pending-delete records are removed before posting. A failure in that step is
                    // logged inside RemoveAllDeleteFeatures and does not stop the post.
                    RemoveAllDeleteFeatures(pProductCfg);
                    pNautUtil.PostData(this.Application);

                    // Apply a historical marker after a successful publishing of data
                    if (bPrivate)
                    {
                        // The marker time comes from the workspace's clock, returned as a string
                        // and parsed here, not from the local machine.
                        DateTime dtServer = DateTime.Parse(((IPLTSUtils)new ESRI.Production.Engine.PLTSUtilsClass()).Workspace_GetTime(ipWorkspace));
                        string sProduct = StaticUtilities.EnumToString.SolutionToString(solProductType);
                        // The marker name is the product name, an underscore, then the server time
                        // as two-digit month, two-digit day, four-digit year, an underscore, and
                        // 12-hour time with an AM/PM designator.
                        string sHistoricalMarker = sProduct + "_" + dtServer.ToString("MMddyyyy_hh:mm:ss tt");

                        // The marker goes on the product configuration's workspace, stamped with
                        // the same server time used in its name.
                        IHistoricalWorkspace ipHistorical = (IFeatureWorkspace)ipWorkspace as IHistoricalWorkspace;
                        ipHistorical.AddHistoricalMarker(sHistoricalMarker, dtServer);
                    }
                }
                catch (Exception ex)
                {
                    string sMessage = ESRI.Production.Nautical.Properties.Resources.FailPost;
                    COMException pNetEx = ex as COMException;
                    // One specific COM error code gets its own message asking the user to
                    // reconcile again and returns without logging. Every other failure shows the
                    // generic post-failure message and is logged.
                    if (pNetEx != null && pNetEx.ErrorCode == -2147217147)
                    {
                        sMessage = ESRI.Production.Nautical.Properties.Resources.S57Post_ReReconcile;
                        MessageBox.Show(pNativeWindowParent, sMessage, ESRI.Production.Nautical.Properties.Resources.S57PostCommandName);
                        return;
                    }

                    System.Windows.Forms.MessageBox.Show(pNativeWindowParent, sMessage, ESRI.Production.Nautical.Properties.Resources.S57PostCommandName);
                    ExceptionHandler.HandleException(ESRI.Production.Nautical.Properties.Resources.S57PostCommandName, ex);
                }
            }
            catch (Exception ex)
            {
                // Reached by failures outside the guarded post step, such as reading the
                // configuration or refreshing the map; these show the export-table-update failure
                // message.
                System.Windows.Forms.MessageBox.Show(pNativeWindowParent, ESRI.Production.Nautical.Properties.Resources.FailExportTableUpdate);
                ExceptionHandler.HandleException(ESRI.Production.Nautical.Properties.Resources.S57PostCommandName, ex);
            }
            finally
            {
                m_pNauticalEditExtension.IsPosting = false;
            }
        }

        public override bool Enabled
        {
            get
            {
                try
                {
                    if (!base.Enabled)
                        return base.Enabled;

                    // The post command follows the enabled state of the command found in OnCreate
                    // and needs an editor to exist.
                    if (!m_pCommand.Enabled || m_pEditor == null)
                        return false;

                    // If the editor isn't even in an edit session, do not enable the post command.
                    IWorkspace pWorkspace = m_pEditor.EditWorkspace;
                    if (pWorkspace == null)
                        return false;

                    // If an edit session is active, check the VersionEdit interface to see if the version is 'postable'.
                    IVersionEdit iVersionEdit = (IVersionEdit)(IVersionedWorkspace)pWorkspace;
                    // The double cast throws for a workspace that doesn't implement the versioned
                    // interfaces. The catch turns that into false, so such an edit workspace
                    // leaves the command disabled.
                    if (iVersionEdit.CanPost())
                        return true;

                    // Reached when the version can't post; base.Enabled was already checked at the
                    // top of the getter.
                    return base.Enabled;
                }
                catch (Exception ex)
                {
                    ExceptionHandler.HandleException(ESRI.Production.Nautical.Properties.Resources.S57PostCommandName, ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Searches all feature classes and tables for unverified features.
        /// </summary>
        /// <param name="ipProductConfig">IN - Product Configuration information.</param>
        /// <returns>Returns TRUE if NO unverified features occur; returns FALSE otherwise.</returns>
        private bool CanPost(IProductConfiguration ipProductConfig)
        {
            try
            {
                IVersionedWorkspace3 pVersionedWorkspace = ipProductConfig.Workspace as IVersionedWorkspace3;

                if (pVersionedWorkspace == null)
                {
                    // If not a version workspace, we can always post edits.
                    return true;
                }

                // Get the parent version for the current version.
                IVersionInfo pEditVersionParent = ((IVersion)ipProductConfig.Workspace).VersionInfo.Parent;

                // If the parent version is not DEFAULT, the 'verified' field is not checked.
                if (pVersionedWorkspace.DefaultVersion.VersionInfo.VersionName != pEditVersionParent.VersionName)
                    return true;

                // From here the product configuration is also used as a product workspace, to open
                // the feature dataset and the support tables. The verified field name comes from
                // the configuration's common-field mapping and is used for every table checked
                // below.
                IProductWorkspace pProductWorkspace = ipProductConfig as IProductWorkspace;
                IFeatureClassContainer ipFeatureClassContainer = pProductWorkspace.OpenFeatureDataset(ipProductConfig.FeatureDataset) as
                    IFeatureClassContainer;
                int i;

                // Search for unverified features in all feature classes of the current product configuration
                string sVerifiedField = ipProductConfig.GetCommonField(Constants.COMMON_FIELD_VERIFIED);
                // Returns false at the first class holding an unverified row, so the remaining
                // classes and tables aren't queried.
                for (i = 0; i < ipFeatureClassContainer.ClassCount; i++)
                {
                    IFeatureClass ipFeatClass = ipFeatureClassContainer.get_Class(i);
                    if (TableHasUnverifiedFeatures(ipFeatClass as ITable, sVerifiedField))
                        return false;
                }

                // Search for unverified features in all support tables of the current product configuration
                string sTableName = ipProductConfig.GetSupportTable(Constants.SUPPORT_TABLE_COLLECTIONS);
                // The collections table and the point, line and area deletes tables are checked in
                // turn with the same field name; a table lacking that field counts as verified.
                ITable ipTable = pProductWorkspace.OpenTable(sTableName);
                if (TableHasUnverifiedFeatures(ipTable, sVerifiedField))
                    return false;

                sTableName = ipProductConfig.GetSupportTable(Constants.SUPPORT_TABLE_DELETES_P);
                ipTable = pProductWorkspace.OpenTable(sTableName);
                if (TableHasUnverifiedFeatures(ipTable, sVerifiedField))
                    return false;

                sTableName = ipProductConfig.GetSupportTable(Constants.SUPPORT_TABLE_DELETES_L);
                ipTable = pProductWorkspace.OpenTable(sTableName);
                if (TableHasUnverifiedFeatures(ipTable, sVerifiedField))
                    return false;

                sTableName = ipProductConfig.GetSupportTable(Constants.SUPPORT_TABLE_DELETES_A);
                ipTable = pProductWorkspace.OpenTable(sTableName);
                if (TableHasUnverifiedFeatures(ipTable, sVerifiedField))
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ESRI.Production.Nautical.Properties.Resources.S57PostCommandName, ex);
                // An error anywhere in the scan is reported and counted as not postable, which
                // makes OnClick refuse the post.
                return false;
            }
        }

        /// <summary>
        /// Reports whether at least one row has the verified field at zero or null; a table without
        /// the field reports false.
        /// </summary>
        private bool TableHasUnverifiedFeatures(ITable ipTable, string sVerifiedField)
        {
            if (ipTable.FindField(sVerifiedField) < 0)
                return false;

            IWorkspace ipWorkspace = (ipTable as IDataset).Workspace;

            IQueryFilter ipQF = new QueryFilterClass();
            // With a verified field named, say, VERIFIED, the clause reads "VERIFIED = 0 OR
            // VERIFIED IS NULL", so rows never set count the same as rows marked unverified.
            ipQF.WhereClause = sVerifiedField + " = 0 OR " + sVerifiedField + " IS NULL";
            // The only-one option stops the selection at the first match, so the count is at most
            // one and the query doesn't gather every unverified row.
            ISelectionSet ipSelectionSet = ipTable.Select(ipQF, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionOnlyOne, ipWorkspace);
            if (ipSelectionSet.Count > 0)
                return true;

            return false;
        }

        /// <summary>
        /// This function removes any edit features from the passed Product Configuration that have a value in the
        /// HCFeatureClass_1 and HCFKGlobalID_1 fields; this indicates that they were part of an edit operation that was aborted
        /// and that deleted edit features can be removed before the posting process starts (i.e. set to valid state).
        /// </summary>
        /// <param name="ipProductCfg"></param>
        private void RemoveDeleteFeatures(IProductConfiguration ipProductCfg, IFeatureClass ipNauticalDeletesFC)
        {
            // Get required fields
            //---------------------
            // Fields in 'Update' product configuration support tables that contain HC_FEATURECLASS and HC_FKGLOBALID with valid
            // values indicate edit features that have a pending delete.
            int iHCFeatureClassFldIdx = ipNauticalDeletesFC.FindField(ESRI.Production.Nautical.Constants.HC_FIELD_FEATURECLASS);
            int iHCFKGlobalIDFldIdx = ipNauticalDeletesFC.FindField(ESRI.Production.Nautical.Constants.HC_FIELD_FKGLOBALID);

            int iVerifiedFldIdx = ipNauticalDeletesFC.FindField(ipProductCfg.GetCommonField(ESRI.Production.Nautical.Constants.COMMON_FIELD_VERIFIED));

            // Query filter to find 'bad' edit features in the incoming 'delete' feature class.
            IQueryFilter pQF = new QueryFilterClass();
            // Rows with both the feature class name and the foreign global id filled mark edit
            // features whose delete is still pending; rows missing either are left untouched.
            pQF.WhereClause = ESRI.Production.Nautical.Constants.HC_FIELD_FEATURECLASS + " IS NOT NULL AND ";
            pQF.WhereClause += ESRI.Production.Nautical.Constants.HC_FIELD_FKGLOBALID + " IS NOT NULL";

            IFeatureCursor ipFeatCursor = null;
            ((IQueryFilterDefinition)pQF).PostfixClause = " order by " + ESRI.Production.Nautical.Constants.HC_FIELD_FEATURECLASS;
            // An update cursor with recycling off, so each fetched feature can be changed and
            // stored while iterating; the postfix clause sorts the rows by feature class name.
            ipFeatCursor = ipNauticalDeletesFC.Update(pQF, false);
            if (ipFeatCursor == null)
            {
                return;
            }

            // When no row matches, the method returns before starting any edit operation or
            // silencing the extension.
            IFeature ipFeature = ipFeatCursor.NextFeature();
            if (ipFeature == null)
            {
                return;
            }

            // Any failure in this block aborts the editor's operation and wakes the extension; the
            // exception is not rethrown, so the caller carries on.
            try
            {
                // As in OnClick, an edit operation is started only when none is open and stopped
                // under the same condition at the end.
                bool bIsInEditOperation = ((IWorkspaceEdit2)m_pEditor.EditWorkspace).IsInEditOperation;
                if (!bIsInEditOperation)
                {
                    m_pEditor.StartOperation();
                }

                // The edit extension stays silenced while rows are deleted and is woken
                // afterwards, both on success and in the catch.
                m_pNauticalEditExtension.Silence();

                // First find all records and store their class and record id's
                Dictionary<string, List<string>> dictClassRelationship = new Dictionary<string, List<string>>();

                // First pass: group the foreign global ids by the class they name. For example,
                // two rows naming class A and one naming class B give A → [g1, g2] and B → [g3].
                while (ipFeature != null)
                {
                    string sFCName = ipFeature.get_Value(iHCFeatureClassFldIdx) as string;
                    string sGUID = ipFeature.get_Value(iHCFKGlobalIDFldIdx) as string;
                    
                    if (!dictClassRelationship.ContainsKey(sFCName))
                    {
                        dictClassRelationship.Add(sFCName, new List<string>());
                    }

                    dictClassRelationship[sFCName].Add(sGUID);

                    // Clear the incoming record's global id so it doesn't get processed again
                    ipFeature.set_Value(iHCFKGlobalIDFldIdx, DBNull.Value);
                    // Once the foreign id is stored as null, the row no longer matches the filter,
                    // so a later run won't pick it up again.
                    ipFeature.Store();

                    ipFeature = ipFeatCursor.NextFeature();
                }

                // set fields to only include the global id
                IStringArray pFields = new StrArrayClass();
                // Only the global id field is loaded into each cache, because rows are located by
                // that key and then deleted.
                pFields.Add(Constants.HC_FIELD_GLOBAL_ID);

                // create a table cache to use
                ITableCacheManager pCacheManager = new TableCacheManagerClass();
                pCacheManager.Initialize(ipProductCfg.Workspace);
                
                // cycle through all classes, searching only for the global ids.
                foreach (KeyValuePair<string, List<string>> pair in dictClassRelationship)
                {
                    string sName = pair.Key;
                    // Second pass: each class is loaded once into a table cache. Its rows are
                    // deleted by global id, and ids with no matching row are skipped. The changes
                    // are committed before the cache is closed.
                    pCacheManager.LoadTableCache(sName, null, pFields, null);
                    ITableCache pCache = pCacheManager.GetTableCache(sName);

                    List<string> lstValue = pair.Value;
                    foreach (string sGUID in lstValue)
                    {
                        IRowBuffer pRowBuffer = pCache.FindRowByKey(Constants.HC_FIELD_GLOBAL_ID, sGUID);

                        if (pRowBuffer != null)
                        {
                            pCache.DeleteRow(pRowBuffer);
                        }
                    }

                    pCache.CommitRowChanges(false, null);
                    pCacheManager.CloseTableCache(pCache);
                }

                m_pNauticalEditExtension.Wake();

                // Need to refresh the display to ensure the above edits don't get posted back
                // during a subsequent export
                IMxDocument pMxDoc = (IMxDocument)this.Application.Document;
                if (pMxDoc != null)
                {
                    pMxDoc.ActiveView.Refresh();
                }

                if (!bIsInEditOperation)
                {
                    m_pEditor.StopOperation(this.Name);
                }
            }
            catch (Exception) { m_pEditor.AbortOperation(); m_pNauticalEditExtension.Wake(); }
        }
        
        /// <summary>
        /// Runs the pending-delete clean-up on the point, line and area deletes feature classes, in
        /// that order, each opened from the configuration's support-table names. An error is logged
        /// and swallowed, so OnClick still posts.
        /// </summary>
        private void RemoveAllDeleteFeatures(IProductConfiguration ipProductCfg)
        {
            try 
            {
                PLTSUtilsClass ipPLTSUtils = new PLTSUtilsClass();
                string sTableName = ipProductCfg.GetSupportTable(Constants.SUPPORT_TABLE_DELETES_P);
                string sDPName = ipProductCfg.GetSupportTable(Constants.SUPPORT_TABLE_DELETES_L);
                string sDAName = ipProductCfg.GetSupportTable(Constants.SUPPORT_TABLE_DELETES_A);

                // All three classes are opened before any clean-up starts, so a class that can't
                // be opened stops the step before any row changes.
                IFeatureClass ipDeletesPointsFC = ipPLTSUtils.Workspace_OpenFeatureClass(ipProductCfg.Workspace, sTableName);
                IFeatureClass ipDeletesLinesFC = ipPLTSUtils.Workspace_OpenFeatureClass(ipProductCfg.Workspace, sDPName);
                IFeatureClass ipDeletesAreasFC = ipPLTSUtils.Workspace_OpenFeatureClass(ipProductCfg.Workspace, sDAName);

                // remove the pending delete features from each deletes feature class
                RemoveDeleteFeatures(ipProductCfg, ipDeletesPointsFC);
                RemoveDeleteFeatures(ipProductCfg, ipDeletesLinesFC);
                RemoveDeleteFeatures(ipProductCfg, ipDeletesAreasFC);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ESRI.Production.Nautical.Properties.Resources.S57PostCommandName, ex);
            }
        }
        #endregion
    }
}
