/*
 * Recomputes the representation rule stored on each SpecialUseAirspace feature so that it is drawn
 * as a polygon or as a point, depending on its area at the chart's reference scale. Init stores
 * the chart instances and progress objects. Validate then opens the feature class, reads the rule
 * codes from the representation's coded value domain and builds the equal-area projection. Execute
 * needs both to have run first: it loads every feature for all charts into m_listSUA, then walks
 * chart by chart, writing a new rule only where it differs from the stored one. All writes share
 * one edit session, which is committed or discarded as a whole.
 */
using System;
using System.Collections.Generic;

using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.Production.Aeronautical.Engine.Utilities;
using System.Runtime.InteropServices;

using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes;
using System.Linq;

namespace ESRI.Production.Aviation.WelreTo.SpecialUseRenderer
{
#region classhead

    // Exposes the class to COM under a fixed GUID and ProgId, so it can be created by those
    // identifiers.
    [ComVisible(true)]
    [Guid("103E6FD5-000F-472C-A91A-B97786FD0FD3")]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("apSpecialUseRenderer_NET.apSpecialUseRenderer")]

#endregion

    //AP1B used to have a symbol size of 4,999,999,999sm, but that changed to 4,000,000,000. We didn't account for this when we went from ArcMap
    //to ArcPro. That's why this is hard-coded now.
    public partial class apSpecialUseRenderer : IAeroProcess
    {
        /// <summary>
        /// Rule codes start at -1, meaning "not found"; Validate fills them from the
        /// representation's coded value domain, and any value below 1 counts as missing.
        /// </summary>
        private int m_iSUAValue = -1;
        private int m_iMOAValue = -1;
        private int m_iSUA_PointValue = -1;
        private int m_iSUA_AP1B_PointValue = -1;
        private int m_iSUA_AP1BValue = -1;
        private int m_iMOA_PointValue = -1;
        private int m_iFCSubTypeIndex = -1;
        /// <summary>
        /// Index of the representation's rule field, set in Validate; while it stays -1, Execute
        /// changes no feature.
        /// </summary>
        private int m_iRuleIDFieldIndex = -1;
        /// <summary>
        /// Every feature loaded for the current run, across all chart instances; Execute picks each
        /// chart's features out of it by MapID.
        /// </summary>
        private List<SUAFC> m_listSUA = new List<SUAFC>();

        public apSpecialUseRenderer()
        {
        }

        #region Category Registration/UnRegistration
        /// <summary>
        /// Adds the class to the aero process component category during COM registration; Unreg
        /// removes it again.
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

        #region IGOToAeroProcess Member

        /// <summary>
        /// Description and Name return the same resource string; if reading it throws, the error is
        /// reported and null is returned.
        /// </summary>
        public string Description
        {
            get
            {
                try
                {
                    return Properties.Resources.SUARenderer;
                }
                catch (Exception exc)
                {
                    ExceptionHandler.HandleException(typeof(apSpecialUseRenderer).Namespace, exc);
                }
                return null;
            }
        }

        public string Name
        {
            get
            {
                try
                {
                    return Properties.Resources.SUARenderer;
                }
                catch (Exception exc)
                {
                    ExceptionHandler.HandleException(typeof(apSpecialUseRenderer).Namespace, exc);
                }
                return null;
            }
        }



        #endregion

        #region IAeroProcess Member
        /// <summary>
        /// Fails at once when there are no chart instances. Otherwise one ToolResultStatistic per
        /// chart records how many features were processed, updated and already up to date.
        /// </summary>
        public aeroProcessExecuteResult Execute()
        {
            if (m_ipPCatInstanceList.Count == 0)
            {
                return aeroProcessExecuteResult.aeroProcessExecuteResultFailedCouldNotUpdateData;
            }
            bool bCancelled = false;
            IToolResultStatistic ipToolResultStatistic = null;
            EditSessionHelper pSuaEditSessionHelper = null;
            IPCatInstance ipPCatInstance = null;
            int pCatIndex = 0;
            try
            {
                // The third argument is passed as true; the resulting name-to-index map is handed
                // to each SUAFC built in PrepareFCList.
                Dictionary<string, int> ipSpecialUseAirspaceFieldIndices = WorkspaceUtilities.GetFieldIndices(m_ipSpecialUseAirspaceFeatureClass.Fields,
                    new string[] { "fc_subtype", "RULEID", "MAPID" }, true);
                PrepareFCList(m_ipSpecialUseAirspaceFeatureClass, ipSpecialUseAirspaceFieldIndices);
                pSuaEditSessionHelper = new EditSessionHelper(m_ipSpecialUseAirspaceFeatureClass);
                // The single edit session spans every chart, so StopEditing(true) or
                // StopEditing(false) at the end keeps or drops the stores from all charts
                // together.
                pSuaEditSessionHelper.StartEditing(false);
                IPropertySet propertySet = new PropertySetClass();
                propertySet.SetProperty(c_strFeaturesToProcess, 0);
                propertySet.SetProperty(c_strFeaturesUpdated, 0);
                propertySet.SetProperty(c_strFeaturesUpToDate, 0);
                // Cancellation is only checked after a chart's features are all handled, so a
                // chart is never left half processed before the loop stops.
                while (pCatIndex < m_ipPCatInstanceList.Count && bCancelled == false)
                {
                    ipPCatInstance = m_ipPCatInstanceList.Item(pCatIndex);
                    ipToolResultStatistic = new ToolResultStatisticClass();
                    ipToolResultStatistic.GroupKeyword = ipPCatInstance.PCatID.Path;
                    ipToolResultStatistic.LayerName = "SpecialUseAirspace";
                    // A chart's features are those whose MapID equals its PCatID path; a feature
                    // is therefore handled once per run, for its own chart.
                    List<SUAFC> FeaturesToProcess = new List<SUAFC>(m_listSUA.Where(o => o.MapID == ipPCatInstance.PCatID.Path).ToList());
                    propertySet.SetProperty(c_strFeaturesToProcess, FeaturesToProcess.Count);
                    m_pStepProg.Message = string.Format("Updating Feature(s) for {0}", ipPCatInstance.Name);
                    m_pStepProg.MinRange = 0;
                    m_pStepProg.MaxRange = FeaturesToProcess.Count;
                    m_pStepProg.Position = 0;
                    //When we run this from the Special Use Rendering Button, we know there is exactly one reference scale. When we run it from
                    //the Generate MTA, there are 2 reference scales (one for AP1, the other for AP1B). However, the 2 reference scales are the same.
                    double dblReferenceScale = ipPCatInstance.RelatedAOIs.Item(0).ReferenceScale;
                    // For example, a reference scale of 500,000 gives 1.52e-05 × 500,000² =
                    // 3,800,000 square units; smaller features get a point rule.
                    double dMinimumArea = GetMinimumAreaToRenderAsPoly(dblReferenceScale);
                    // Only the series name "AP1B" selects the AP1B rule codes; every other series
                    // uses the plain SUA codes.
                    bool bIsAP1BChart = (ipPCatInstance.PCatID.SeriesName == "AP1B");
                    int iFeaturesToProcessCount = FeaturesToProcess.Count;
                    int iFeaturesUpdated = 0;
                    IFeature ipFeature;
                    foreach (SUAFC oSUAFC in FeaturesToProcess)
                    {
                        m_pStepProg.Step();
                        //Drawing Rule can be read from the FeatureClass, so no need to read the drawing rule
                        int pDrawingRule = GetDrawingSymbolForFeature(oSUAFC, dMinimumArea, bIsAP1BChart);
                        // Only a changed rule is written. For example, with 10 features of which 3
                        // differ, the chart reports 3 updated and 7 up to date.
                        if (oSUAFC.RuleID != pDrawingRule)
                        {
                            ++iFeaturesUpdated;
                            --iFeaturesToProcessCount;
                            ipFeature = m_ipSpecialUseAirspaceFeatureClass.GetFeature(oSUAFC.ObjectID);
                            if (ipFeature != null && m_iRuleIDFieldIndex > -1)
                            {
                                ipFeature.set_Value(m_iRuleIDFieldIndex, pDrawingRule);
                                ipFeature.Store();
                            }
                        }

                    }
                    ++pCatIndex;
                    // When cancelled, the error is added to the statistic of the chart that just
                    // finished, and the loop ends after that chart.
                    if (m_pTrackCancel.Continue() == false)
                    {
                        bCancelled = true;
                        ipToolResultStatistic.AddError(Properties.Resources.ProcessCancle);
                    }
                    propertySet.SetProperty(c_strFeaturesUpdated, iFeaturesUpdated);
                    propertySet.SetProperty(c_strFeaturesUpToDate, iFeaturesToProcessCount);
                    // The one property set is reused for every chart, so each statistic gets a
                    // clone that keeps that chart's counts.
                    ipToolResultStatistic.PropertySet = ((propertySet as IClone).Clone() as IPropertySet);
                    if (m_ipToolResultStatisticCollection != null)
                    {
                        m_ipToolResultStatisticCollection.Add(ipToolResultStatistic);
                    }
                    // Cleared so that the catch block can tell whether a failure happened while a
                    // chart's statistic was still open.
                    ipToolResultStatistic = null;
                }
                m_pStepProg.Hide();
                m_pTrackCancel.Reset();
                if (!bCancelled)
                {
                    pSuaEditSessionHelper.StopEditing(true);
                    return aeroProcessExecuteResult.aeroProcessExecuteResultSucceeded;
                }
                else
                {
                    // Discards the edits from every chart in the run, including charts finished
                    // before the cancel.
                    pSuaEditSessionHelper.StopEditing(false);
                    System.Windows.Forms.MessageBox.Show(Properties.Resources.ProcessCancle);
                    return aeroProcessExecuteResult.aeroProcessExecuteResultCanceled;
                }
            }
            catch (Exception exc)
            {
                // A statistic that is still open gets the error and is added to the collection. If
                // there is none, the failure came before or between charts, or during the commit,
                // so every collected statistic is marked instead.
                if (m_ipToolResultStatisticCollection != null)
                {
                    if (ipToolResultStatistic != null)
                    {
                        ipToolResultStatistic.AddError("Error Occured");
                        m_ipToolResultStatisticCollection.Add(ipToolResultStatistic);
                    }
                    else
                    {
                        for (int jCounter = 0; jCounter < m_ipToolResultStatisticCollection.Count; ++jCounter)
                        {
                            ipToolResultStatistic = m_ipToolResultStatisticCollection.GetItem(jCounter);
                            ipToolResultStatistic.AddError("Error saving to database");
                            m_ipToolResultStatisticCollection.SetItem(jCounter, ipToolResultStatistic);
                        }
                    }
                }
                if (pSuaEditSessionHelper != null)
                {
                    pSuaEditSessionHelper.StopEditing(false);
                }
                ExceptionHandler.HandleException(typeof(apSpecialUseRenderer).Namespace, exc);
                return aeroProcessExecuteResult.aeroProcessExecuteResultFailed;
            }
            finally
            {
                // Runs on every exit path, so the progressor is hidden even when Execute fails.
                m_pStepProg.Hide();
            }
        }

        /// <summary>
        /// Keeps the chart list, the cancel tracker and its progressor for Execute. The progressor
        /// is cast to IStepProgressor, so Execute relies on it being one.
        /// </summary>
        public void Init(IPCatInstanceList ipPCatInstanceList, int lHWD, ITrackCancel pTrackCancel)
        {
            try
            {
                m_ipPCatInstanceList = ipPCatInstanceList;
                m_pProductionDatabase = ESRI.Production.Aeronautical.Engine.Utilities.AeroReferenceUtilities.ProductionDatabase;
                m_pTrackCancel = pTrackCancel;
                m_pStepProg = (IStepProgressor)pTrackCancel.Progressor;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(apSpecialUseRenderer).Namespace, exc);
            }
        }

        /// <summary>
        /// Loads the feature class, rule codes and projection that Execute relies on. It returns an
        /// error when the class has no representation or when any of the four required rules is
        /// missing.
        /// </summary>
        public aeroProcessValidateResult Validate()
        {
            try
            {
                m_ipSpecialUseAirspaceFeatureClass = GeodatabaseUtilities.Workspace_OpenFeatureClass(AeroReferenceUtilities.ProductionDatabase.Workspace, "SpecialUseAirspace");
                IRepresentationClass ipRepresentationClass = GetRepresentationClass(m_ipSpecialUseAirspaceFeatureClass);
                if (ipRepresentationClass != null)
                {
                    m_iRuleIDFieldIndex = ipRepresentationClass.RuleIDFieldIndex;
                    ICodedValueDomain ipRepresentationField = (m_ipSpecialUseAirspaceFeatureClass.Fields.get_Field(ipRepresentationClass.RuleIDFieldIndex).Domain as ICodedValueDomain);

                    if (ipRepresentationField != null)
                    {
                        for (int index = 0; index < ipRepresentationField.CodeCount; index++)
                        {
                            string ruleName = ipRepresentationField.get_Name(index);
                            // Rule names are compared in upper case, so the domain's casing does
                            // not matter; both spellings of the AP1B point rule are accepted.
                            switch (ruleName.ToUpper())
                            {
                                case "SUA":
                                    m_iSUAValue = (int)ipRepresentationField.get_Value(index);
                                    break;

                                case "MOA":
                                    m_iMOAValue = (int)ipRepresentationField.get_Value(index);
                                    break;

                                case "SUA_POINT":
                                    m_iSUA_PointValue = (int)ipRepresentationField.get_Value(index);
                                    break;

                                case "MOA_POINT":
                                    m_iMOA_PointValue = (int)ipRepresentationField.get_Value(index);
                                    break;

                                case "SUA_AP1B":
                                    m_iSUA_AP1BValue = (int)ipRepresentationField.get_Value(index);
                                    break;

                                case "SUA_POINT_AP1B":
                                case "SUA_AP1B_POINT":
                                    m_iSUA_AP1B_PointValue = (int)ipRepresentationField.get_Value(index);
                                    break;
                            }
                        }
                    }
                    // Only SUA, MOA, SUA_POINT and MOA_POINT are required. The two AP1B codes fall
                    // back to their plain counterparts on the next lines.
                    string ruleNotFoundError = "";
                    ruleNotFoundError += m_iSUAValue <= 0 ? "SUA," : "";
                    ruleNotFoundError += m_iMOAValue <= 0 ? "MOA," : "";
                    ruleNotFoundError += m_iSUA_PointValue <= 0 ? "SUA_POINT," : "";
                    ruleNotFoundError += m_iMOA_PointValue <= 0 ? "MOA_POINT," : "";
                    // For example, if the domain has no SUA_AP1B entry, m_iSUA_AP1BValue stays -1
                    // and is replaced by m_iSUAValue, so AP1B charts draw with the ordinary SUA
                    // rule.
                    m_iSUA_AP1B_PointValue = (m_iSUA_AP1B_PointValue < 1 ? m_iSUA_PointValue : m_iSUA_AP1B_PointValue);
                    m_iSUA_AP1BValue = (m_iSUA_AP1BValue < 1 ? m_iSUAValue : m_iSUA_AP1BValue);


                    if (ruleNotFoundError.Length > 0)
                    {
                        // Removes the trailing separator, so "SUA,MOA," is shown as "SUA,MOA".
                        ruleNotFoundError = ruleNotFoundError.TrimEnd(",".ToCharArray());
                        System.Windows.Forms.MessageBox.Show(string.Format("Could not find following Rule(s) {0} in Representation", ruleNotFoundError), Properties.Resources.SUARenderer, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        return aeroProcessValidateResult.aeroProcessValidateError;
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("SpecialUseAirspace Feature class is not using representations to symbolize the Features", Properties.Resources.SUARenderer, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    return aeroProcessValidateResult.aeroProcessValidateError;
                }
                ISpatialReferenceFactory spRefFact = new SpatialReferenceEnvironmentClass();
                // Areas are measured in this projected system, so the threshold from
                // GetMinimumAreaToRenderAsPoly is in its square units.
                m_pSpRefEqArea = spRefFact.CreateProjectedCoordinateSystem(102017);
                return aeroProcessValidateResult.aeroProcessValidateSucceeded;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(apSpecialUseRenderer).Namespace, exc);
            }
            return aeroProcessValidateResult.aeroProcessValidateError;
        }

        public IToolResultStatisticCollection ResultStatisticCollection
        {
            get
            {
                return m_ipToolResultStatisticCollection;
            }
            set
            {
                m_ipToolResultStatisticCollection = value;
            }
        }
        #endregion

        private double GetMinimumAreaToRenderAsPoly(double dblScale)
        {
            // Grows with the square of the scale: doubling the scale from 250,000 to 500,000
            // raises the threshold from 950,000 to 3,800,000.
            return 1.52e-05 * Math.Pow(dblScale, 2);
        }

        private int GetDrawingSymbolForFeature(SUAFC oSUAFC, double dMinimumArea, bool isAP1BChart)
        {
            int pDrawingRule = -1;
            try
            {
                // Project changes the geometry held by the SUAFC in place, so its area is read in
                // the equal-area system.
                oSUAFC.Geometry.Project(m_pSpRefEqArea);
                IArea ipArea = oSUAFC.Geometry as IArea;
                double pArea = ipArea.Area;
                // Subtype 0 takes the SUA rules, and any other subtype takes the MOA rules. For
                // example, an MOA below the threshold gets m_iMOA_PointValue; the AP1B flag only
                // matters for subtype 0.
                if ((int)oSUAFC.FCSubtype == 0)
                {
                    pDrawingRule = (pArea < dMinimumArea
                                    ?
                                    (isAP1BChart ? m_iSUA_AP1B_PointValue : m_iSUA_PointValue)
                                    :
                                    (isAP1BChart ? m_iSUA_AP1BValue : m_iSUAValue)
                                    );
                }
                else
                {
                    pDrawingRule = (pArea < dMinimumArea ? m_iMOA_PointValue : m_iMOAValue);
                }
            }
            catch (Exception exc)
            {
                // A failure is passed on to Execute, which records it against the chart, discards
                // the edits and fails the run, rather than storing -1 as the feature's rule.
                ExceptionHandler.HandleException(typeof(SpecUseAirRenderer).Namespace, exc);
                throw;
            }

            return pDrawingRule;
        }

        private int GetDrawingSymbolForFeatureOld(IFeature pFeature, double dMinimumArea)
        {
            int pDrawingRule = -1;
            try
            {
                IGeometry ipFeatureGeometry = pFeature.ShapeCopy;
                ipFeatureGeometry.SpatialReference = pFeature.Shape.SpatialReference;
                ipFeatureGeometry.Project(m_pSpRefEqArea);
                IArea ipArea = ipFeatureGeometry as IArea;
                double pArea = ipArea.Area;
                ipFeatureGeometry = pFeature.ShapeCopy;
                ipFeatureGeometry.SpatialReference = pFeature.Shape.SpatialReference;
                aeroSpecialUseAirspaceSubtype pFCSubtype = (aeroSpecialUseAirspaceSubtype)pFeature.GetValue<int>(m_iFCSubTypeIndex);
            }
            catch (Exception exc)
            {
                // The message names the failing feature by its OID, Ident and MAPID values before
                // the exception is reported.
                System.Windows.Forms.MessageBox.Show(string.Format(Properties.Resources.SUADrawingError, pFeature.OID, pFeature.Value[pFeature.Fields.FindField("Ident")], pFeature.Value[pFeature.Fields.FindField("MAPID")]));
                ExceptionHandler.HandleException(typeof(SpecUseAirRenderer).Namespace, exc);
            }

            return pDrawingRule;
        }

        /// <summary>
        /// Returns the feature class's first representation class, or null when the representation
        /// workspace extension is absent, the class has no representations, or an error occurs.
        /// Validate treats null as a class that is not symbolized with representations.
        /// </summary>
        private IRepresentationClass GetRepresentationClass(IFeatureClass ipFeatureClass)
        {
            IRepresentationClass ipRepresentationClass = null;
            try
            {
                IWorkspaceExtensionManager ipWrkspaceExtensionMngr = ((ipFeatureClass as IDataset).Workspace as IWorkspaceExtensionManager);

                //Create the UID for GeoDatabaseExtension
                IUID pUID = new UIDClass();
                pUID.Value = "{FD05270A-8E0B-4823-9DEE-F149347C32B6}";

                //Create the WorkspaceExtension
                IRepresentationWorkspaceExtension ipRepresentationWrkSpceExtn = ipWrkspaceExtensionMngr.FindExtension(pUID as UID) as IRepresentationWorkspaceExtension;
                if (ipRepresentationWrkSpceExtn == null)
                    return ipRepresentationClass;
                if (ipRepresentationWrkSpceExtn.get_FeatureClassHasRepresentations(ipFeatureClass) == false)
                    return ipRepresentationClass;
                IEnumDatasetName ipEnumDatasetname = ipRepresentationWrkSpceExtn.get_FeatureClassRepresentationNames(ipFeatureClass);
                ipEnumDatasetname.Reset();
                // Only the first representation name is opened; any further representations of the
                // class are ignored.
                ipRepresentationClass = (ipEnumDatasetname.Next() as IName).Open() as IRepresentationClass;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(SuaRendererBtn).Namespace, exc);
            }
            return ipRepresentationClass;
        }

        /// <summary>
        /// Loads into m_listSUA every feature whose MapID is one of the chart paths and whose
        /// ShowIt is 1. It uses m_ipPCatInstanceList from Init and m_iRuleIDFieldIndex from
        /// Validate.
        /// </summary>
        private void PrepareFCList(IFeatureClass ipSpecialUseAirspaceFC, Dictionary<string, int> ipSpecialUseAirspaceFieldIndices)
        {
            IQueryFilter2 queryFilter = new QueryFilterClass();
            IQueryFilter pQueryFilter = new QueryFilterClass();

            int nCount = 0;
            string sWhere = "";
            for (nCount = 0; nCount < m_ipPCatInstanceList.Count; nCount++)
            {
                if (nCount != m_ipPCatInstanceList.Count - 1)
                {
                    // Every path but the last is followed by a comma. For example, paths A and B
                    // give "'A' ,'B'", so the clause reads MapID IN ('A' ,'B') AND ShowIt = 1.
                    sWhere = sWhere + ("'" + EscapeSqlLiteral(m_ipPCatInstanceList.Item(nCount).PCatID.Path) + "' ,");
                }
                else
                {
                    sWhere = sWhere + ("'" + EscapeSqlLiteral(m_ipPCatInstanceList.Item(nCount).PCatID.Path) + "'");
                }
            }
            // Set the where string to get the right features
            pQueryFilter.WhereClause = String.Format("{0} IN ({1}) AND {2} = 1", "MapID", sWhere, "ShowIt");

            // Select Feature and bind to List
            IFeatureCursor ipFeatureCursor = ipSpecialUseAirspaceFC.Search(pQueryFilter, true);
            IFeature ipFeature = ipFeatureCursor.NextFeature();
            m_pStepProg.Message = Properties.Resources.SUARenderer + " - " + Properties.Resources.Loading + " " + ipSpecialUseAirspaceFC.AliasName;
            m_pStepProg.Position = 0;
            m_pStepProg.MinRange = 0;
            // The range is kept at least 1, so an empty result still gives the progressor a valid
            // range.
            m_pStepProg.MaxRange = (ipSpecialUseAirspaceFC.FeatureCount(pQueryFilter) > 0 ? ipSpecialUseAirspaceFC.FeatureCount(pQueryFilter) : 1);
            m_pStepProg.StepValue = 1;
            m_pStepProg.Show();
            // Each Execute call loads the features afresh, without what earlier calls loaded.
            m_listSUA.Clear();
            while (ipFeature != null)
            {
                m_pStepProg.Step();
                // Each SUAFC is built from the feature together with the field index map and the
                // rule field index.
                SUAFC oSUAFC = new SUAFC(ipFeature, ipSpecialUseAirspaceFieldIndices, m_iRuleIDFieldIndex);
                m_listSUA.Add(oSUAFC);
                ipFeature = ipFeatureCursor.NextFeature();
            }
        }

        /// <summary>
        /// Doubles single quotes so that a path can sit inside a quoted SQL literal; for example
        /// O'Hare becomes O''Hare. Null is passed through unchanged.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
