/*
 * Runs a batch process that copies the ShowIt value of ATS route segments onto their total
 * distance annotation, one map at a time. Init stores the selected product instances, the shared
 * database references and the cancel tracker. Validate must run before Execute: it opens the
 * ATSRoutes class, picks or accepts the annotation class and resolves the ShowIt and FEATUREID
 * field indexes. Execute then works inside one edit session, building a map of route OID to ShowIt
 * for each map ID and rewriting annotation features whose FEATUREID points to a route with a
 * different ShowIt value.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes;
using System.Collections.Generic;

namespace ESRI.Production.Aviation.WelreTo
{
    [ComVisible(true), Guid("4CCCF0D3-A593-4184-BDDB-4D6F97EF7383")]
    [ClassInterface(ClassInterfaceType.None)]
    public class apTotalDistanceHider : IAeroProcess
    {
        #region Fields
        private IWorkspace m_pAeroWorkspace;  //database: database to write into
        private IFeatureClass m_pTotDistFC;  //output: class to write into
        private IFeatureClass m_pATSRouteFC;  //input: class to be read from
        private ITrackCancel m_pTrackCancel;  //progress bar
        /// <summary>
        /// Field indexes resolved in Validate; -1 means not yet resolved or not found.
        /// </summary>
        private int m_iATSShowItIndex = -1;
        private int m_iTotalDistShowItIndex = -1;
        private int m_iTotalDistFeatureIdIndex = -1;

        private IProductionDatabase m_pProductionDatabase;
        private IProductLibrary m_pProductLibrary;
        /// <summary>
        /// Selected product instances from Init; each one supplies the map ID that scopes one pass
        /// of the Execute loop.
        /// </summary>
        private IPCatInstanceList m_ipPCatInstanceList;
        private IRelationshipClass2 m_pRelationshipClass;

        /// <summary>
        /// Window handle passed to Init, kept as given.
        /// </summary>
        private int m_lHWnd;
        #endregion

        #region IAeroProcess Members
        public aeroProcessExecuteResult Execute()
        {
            // With no selected instances nothing is edited and no edit session is started.
            if (m_ipPCatInstanceList.Count == 0)
            {
                return ESRI.Production.Aeronautical.Engine.aeroProcessExecuteResult.epcNoFeaturesSelected;
            }

            int iFeatureCount = 0;
            bool isCancel = false;
            string strMapId = string.Empty;
            IPCatInstance pPCInsts = null;
            IQueryFilter pQueryFilter = null;
            ISelectionSet pATSRouteQuerySet = null;

            EditSessionHelper pEdSessHelp = null;
            
            try
            {
                // All updates across every map happen in a single edit session on the production
                // workspace, which is closed with true on success and with false on cancel or
                // error.
                pEdSessHelp = new EditSessionHelper((IWorkspaceEdit)m_pProductionDatabase.Workspace);
                pEdSessHelp.StartEditing(false);

                // Cancellation is checked only after a whole map has been processed, so a cancel
                // request still finishes the current map.
                while (iFeatureCount < m_ipPCatInstanceList.Count && isCancel == false)
                {
                    
                    Dictionary<int, int> dicOIDShowIt = new Dictionary<int, int>();
                    pPCInsts = m_ipPCatInstanceList.Item(iFeatureCount);
                    strMapId = pPCInsts.PCatID.Path;
                    // Single quotes are doubled so the map ID can sit inside a SQL string literal;
                    // for example, A'B becomes A''B, and a null path becomes an empty string.
                    string strSafeMapId = (strMapId ?? string.Empty).Replace("'", "''");

                    pQueryFilter = new QueryFilterClass();
                    // Selects routes on this map that are neither independent nor terminal
                    // Mercator segments, so annotation linked to those segments finds no
                    // dictionary entry and is left unchanged.
                    pQueryFilter.WhereClause = string.Format("{0} <> {1} AND {0} <> {2} AND {3} = '{4}'",
                        "fc_subtype", (int)aeroFeatureSubtype.aeroATSRouteSegmentIndependentMercator,
                        (int)aeroFeatureSubtype.aeroATSRouteSegmentTerminalMercator,
                        "MAPID", strSafeMapId);
                    pQueryFilter.SubFields = "*";

                    pATSRouteQuerySet = m_pATSRouteFC.Select(pQueryFilter, esriSelectionType.esriSelectionTypeHybrid,
                        esriSelectionOption.esriSelectionOptionNormal, null);

                    // A recycling cursor may reuse the same feature object, so the OID and ShowIt
                    // value are copied into the dictionary before the next fetch.
                    IFeatureCursor pGetCursor = m_pATSRouteFC.Search(pQueryFilter, true);
                    IFeature pFeature = pGetCursor.NextFeature();

                    while (pFeature != null)
                    {
                        int iShowIt = SummaryTableUtilities.GetValue<int>(pFeature, m_iATSShowItIndex);
                        // Only the first ShowIt value seen for an OID is kept.
                        if (!dicOIDShowIt.ContainsKey(pFeature.OID))
                        {
                            dicOIDShowIt.Add(pFeature.OID,iShowIt);
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeature);
                        pFeature = null;
                        pFeature = pGetCursor.NextFeature();

                    }

                    #region

                    IQueryFilter pTotDisQueryFilter = new QueryFilterClass();
                    pTotDisQueryFilter.WhereClause = string.Format("{0} = '{1}'",
                        "MAPID", strSafeMapId);
                    

                    // Annotation on the same map is walked with an update cursor, and changed
                    // features are written back with Store.
                    IFeatureCursor pTotDistFC = m_pTotDistFC.Update(pTotDisQueryFilter,false);
                    IFeature pTotDisFeature = pTotDistFC.NextFeature();
                    while (pTotDisFeature != null)
                    {
                        int iShowIt = SummaryTableUtilities.GetValue<int>(pTotDisFeature, m_iTotalDistShowItIndex);
                        int iFeatureId = SummaryTableUtilities.GetValue<int>(pTotDisFeature, m_iTotalDistFeatureIdIndex);

                        // Looked up again for every feature; -1 when the annotation class has no
                        // LastUpdate field, in which case no timestamp is written.
                        int lastUpdateFieldIndex = m_pTotDistFC.Fields.FindField("LastUpdate");

                        // FEATUREID is taken as the OID of the owning route. Example: route 42 has
                        // ShowIt 0 and the annotation with FEATUREID 42 has ShowIt 1, so the
                        // annotation gets 0 and is stored; an annotation with FEATUREID 99 and no
                        // matching route is left alone.
                        if (dicOIDShowIt.ContainsKey(iFeatureId))
                        {
                            int intCalculatedShowIt = dicOIDShowIt[iFeatureId];
                            // Features that already match are not stored, so unchanged annotation
                            // keeps its LastUpdate value.
                            if (intCalculatedShowIt != iShowIt)
                            {
                                pTotDisFeature.set_Value(m_iTotalDistShowItIndex, intCalculatedShowIt);

                                if (lastUpdateFieldIndex != -1)
                                {
                                    pTotDisFeature.set_Value(lastUpdateFieldIndex, DateTime.Now);
                                }

                                pTotDisFeature.Store();
                            }
                        }

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pTotDisFeature);
                        pTotDisFeature = null;
                        pTotDisFeature = pTotDistFC.NextFeature();


                    }
 
                    #endregion

                    iFeatureCount++;

                    // Continue reports whether the user has asked to stop; a false result ends the
                    // loop before the next map.
                    if (!m_pTrackCancel.Continue())
                    {
                        isCancel = true;
                    }

                }

                if (!isCancel)
                {
                    pEdSessHelp.StopEditing(true);
                    m_pTrackCancel.Progressor.Hide();
                    return ESRI.Production.Aeronautical.Engine.aeroProcessExecuteResult.epcSuccessfullyCompleted;
                }
                else
                {
                    pEdSessHelp.StopEditing(false);
                    m_pTrackCancel.Progressor.Hide();
                    return ESRI.Production.Aeronautical.Engine.aeroProcessExecuteResult.epcCanceled;
                }

            }
            catch (Exception ex)
            {
                // The session is closed without saving only if it is still open, because the
                // failure may have happened before editing started or after it was stopped.
                if (pEdSessHelp != null && ((IWorkspaceEdit)m_pProductionDatabase.Workspace).IsBeingEdited())
                {
                    pEdSessHelp.StopEditing(false);
                }
                ExceptionHandler.HandleException(typeof(apTotalDistanceHider).Namespace, ex);
                return ESRI.Production.Aeronautical.Engine.aeroProcessExecuteResult.epcFailed;
            }
        }

        /// <summary>
        /// Checks the workspaces and resolves both feature classes and the field indexes Execute
        /// depends on; any exception here is reported and turned into epcfailed.
        /// </summary>
        public aeroProcessValidateResult Validate()
        {
            try
            {
                if (m_pProductionDatabase.Workspace == null || m_pProductLibrary.Workspace == null)
                {
                    MessageBox.Show(global::ESRI.Production.Aviation.WelreTo.Properties.Resources.NoValidWS,
                    global::ESRI.Production.Aviation.WelreTo.Properties.Resources.ATSTotDist, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.epcfailed;
                }

                // The route class is opened by name through the shared production database
                // reference, not through m_pProductionDatabase.
                m_pATSRouteFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "ATSRoutes");
                // The selection form appears only when no class has been set yet; canceling it
                // leaves the class null, and validation fails below.
                if (m_pTotDistFC == null)
                {
                    Forms.SelectAnnotationClassesForm oTotDistSelectForm = new Forms.SelectAnnotationClassesForm();
                    oTotDistSelectForm.Initialize("Total Distance", "ATSTotalDistance_anno", "ATSRoutes", string.Empty, string.Empty);
                    oTotDistSelectForm.ShowDialog();
                    if (!oTotDistSelectForm.WasCanceled)
                    {
                        m_pTotDistFC = oTotDistSelectForm.FeatureClass1;
                    }
                }
                if (m_pTotDistFC == null)
                {
                    MessageBox.Show(string.Format(global::ESRI.Production.Aviation.WelreTo.Properties.Resources.NoAnnotationClassSelected, "Total Distance"),
                        global::ESRI.Production.Aviation.WelreTo.Properties.Resources.ATSTotDist, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                    return aeroProcessValidateResult.epcfailed;
                }

                m_pRelationshipClass = (IRelationshipClass2)modPublicUtils.FindRelationshipClass(m_pATSRouteFC, m_pTotDistFC);

                m_iATSShowItIndex = m_pATSRouteFC.Fields.FindField("ShowIt");
                m_iTotalDistShowItIndex = m_pTotDistFC.Fields.FindField("ShowIt");
                m_iTotalDistFeatureIdIndex = m_pTotDistFC.Fields.FindField("FEATUREID");

                // A missing ShowIt field on either class throws, and the catch below reports it
                // and returns epcfailed.
                if (m_iATSShowItIndex == -1)
                {
                    throw new Exception(global::ESRI.Production.Aviation.WelreTo.Properties.Resources.HideTotDisAnno + Environment.NewLine +
                        global::ESRI.Production.Aviation.WelreTo.Properties.Resources.ShowItNotFindATSFC);
                }

                if (m_iTotalDistShowItIndex == -1)
                {
                    throw new Exception(global::ESRI.Production.Aviation.WelreTo.Properties.Resources.HideTotDisAnno + Environment.NewLine +
                        global::ESRI.Production.Aviation.WelreTo.Properties.Resources.ShowItNotFindTotDisATSFC);
                }
                return aeroProcessValidateResult.epcsuccess;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(apTotalDistanceHider).Namespace, ex);
                return aeroProcessValidateResult.epcfailed;
            }
        }

        /// <summary>
        /// Only stores references; errors are reported through the handler and not rethrown to the
        /// caller.
        /// </summary>
        public void Init(IPCatInstanceList ipPCatInstanceList, int lHWD, ITrackCancel pTrackCancel)
        {
            try
            {
                m_ipPCatInstanceList = ipPCatInstanceList;
                m_pProductLibrary = AeroReferenceUtilities.ProductLibrary;
                m_pProductionDatabase = AeroReferenceUtilities.ProductionDatabase;

                // The workspace is copied only when the production database reference exists.
                if (m_pProductionDatabase != null)
                {
                    m_pAeroWorkspace = m_pProductionDatabase.Workspace;
                }

                m_pTrackCancel = pTrackCancel;

                m_lHWnd = lHWD;
            }

            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(apTotalDistanceHider).Namespace, ex);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Total Dis annot such as TotalDistanceAnno
        /// </summary>
        public IFeatureClass TotalDistAnnoClass
        {
            get
            {
                return m_pTotDistFC;
            }
            // Setting this before Validate supplies the annotation class and skips the selection
            // prompt.
            set
            {
                m_pTotDistFC = value;
            }
        }

        public string Name
        {
            get
            {
                return global::ESRI.Production.Aviation.WelreTo.Properties.Resources.ATSTotDis;
            }
        }

        public string Description
        {
            get
            {
                return global::ESRI.Production.Aviation.WelreTo.Properties.Resources.HideATSRoute;
            }
        }
        #endregion

        #region COM Registration Function(s)

        /// <summary>
        /// Called during COM registration and unregistration to add this class to, or remove it
        /// from, the aero process component category.
        /// </summary>
        [ComRegisterFunction()]
        static void Reg(string regKey)
        {
            IAeroProcessComponenetCategory.Register(regKey);
        }

        [ComUnregisterFunction()]
        static void Unreg(string regKey)
        {
            IAeroProcessComponenetCategory.UnRegister(regKey);
        }

        #endregion
    }
}
