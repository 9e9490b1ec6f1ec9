using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aviation.WelreTo.Properties;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;

namespace ESRI.Production.Aviation.WelreTo.AeroBoundaries
{
    [ComVisible(true)]
    [Guid("17275936-AC23-41F1-A22D-9660C750C860")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Utilities
    {
        #region interface implementations
        #region globals and constants
        /// <summary>
        /// Static state shared by every call. The ADIZ flags are set during name and type parsing
        /// and carry over between lines until they are reset.
        /// </summary>
        public static ITraceDebugger pDebug = null;
        private static IAeroUtilities m_ipAeroUtilities = new AeroUtilitiesClass();
        public static IMxDocument g_pMxDoc = null;
        public static IFeatureClass pLeftLabelAnnoClass = null;
        public static IFeatureClass pRightLabelAnnoClass = null;
        public static bool g_bCancel = false;
        public static bool g_bADIZSet = false;
        public static bool g_bHasADIZ_Int = false;
        public static bool g_bHasADIZ_Ext = false;
        public static bool g_bHasADIZ_CInt = false;
        public static bool g_bHasADIZ_CExt = false;
        private static IPCatEnvironment m_pPCat;
        #endregion

        /// <summary>
        /// Property names under which CopyFromScratch reports its counts.
        /// </summary>
        private const string c_strFeaturesCreated = "Features Created";
        private const string c_strFeaturesUpToDate = "Features Up-to-date";
        private const string c_strFeaturesDeleted = "Features Deleted";

        #region Query Architecture Database
        /// <summary>
        /// Builds a fresh file-geodatabase scratch workspace for one map. It creates an empty line
        /// class with the AirBoundaryLine schema and copies the map's visible area features into
        /// "AreaFC_&lt;map&gt;". It returns null when nothing qualifies or when an error occurs.
        /// </summary>
        public static IWorkspace SetupScratchWS(IWorkspace pWS, string MapID, IStatusBar StatusBar)
        {
            IFeature pInFeature = null;
            IFeature pOutFeature = null;
            IFeatureCursor pFeatureCursor = null;
            const string c_strFieldMapID = "MAPID";
            const string c_strFieldShowIt = "ShowIt";
            const string c_strFieldFcSubtype = "fc_subtype";

            try
            {
                // m_pPCat must be set before FormatMapID is called, because FormatMapID uses it to
                // resolve the map path.
                m_pPCat = Aeronautical.Engine.Utilities.AeroReferenceUtilities.PCatEnvironment;

                IQueryFilter pQFilter = new QueryFilterClass();
                IFeatureClass pTempAreaFC;

                IGeoDataset pAnnoDS;
                IGeoDataset pNewDS;

                IGeometry pGeom;

                IFeatureWorkspace pFWS = pWS as IFeatureWorkspace;
                int i;
                IFields pAreaFields;

                IClone pAreaClone;
                int lProdCount;

                string sType = string.Empty;

                // The scratch class names derive from FormatMapID. Every method that reopens these
                // classes must build the same names.
                string sScratchFCName = "LineFC_" + FormatMapID(MapID);
                IWorkspace pScratchWS;

                IFeatureDataset pFeatDS;
                IScratchWorkspaceFactory pScratchWSFactory = new FileGDBScratchWorkspaceFactoryClass();
                pScratchWS = pScratchWSFactory.CreateNewScratchWorkspace();

                IFeatureWorkspace pScratchFWS = pScratchWS as IFeatureWorkspace;

                // Only features of this map with ShowIt = 1 are copied, and subtypes 0, 6, 9 and
                // 10 are excluded from the start.
                string sQuery = c_strFieldMapID + " = '" + (MapID ?? string.Empty).Replace("'", "''") + "' AND " + c_strFieldShowIt + " = 1 AND " + c_strFieldFcSubtype + " NOT IN (0, 6, 9, 10)";
                pQFilter.WhereClause = sQuery;

                IFeatureClass pProdLineFC = Engine.GeodatabaseUtilities.Workspace_OpenFeatureClass((IWorkspace)pFWS as IWorkspace, "AirBoundaryLine");
                pNewDS = (IGeoDataset)pProdLineFC.FeatureDataset;
                IClone pBoundaryLineClone = pProdLineFC.Fields as IClone;
                IFields pBoundaryLineFields = pBoundaryLineClone.Clone() as IFields;

                // Dataset and class names are reused for each map, so earlier output is deleted
                // before it is recreated. Without this, CreateFeatureDataset would fail on a name
                // clash.
                if (m_ipAeroUtilities.Workspace_FeatureClassExists(pScratchFWS, sScratchFCName))
                {
                    pFeatDS = (IFeatureDataset)pScratchFWS.OpenFeatureDataset(FormatMapID(MapID));
                    pFeatDS.Delete();
                }

                if (m_ipAeroUtilities.Workspace_FeatureClassExists(pScratchFWS, "Line_Dissolve_" + FormatMapID(MapID)))
                {
                    IFeatureClass pDissolveFC = pScratchFWS.OpenFeatureClass("Line_Dissolve_" + FormatMapID(MapID));
                    ((IDataset)pDissolveFC).Delete();
                }

                // The scratch dataset takes the spatial reference of the master line dataset, so
                // that scratch and master geometries can be compared exactly later on.
                pFeatDS = pScratchFWS.CreateFeatureDataset(FormatMapID(MapID), pNewDS.SpatialReference);
                // The cloned master field set gives the scratch lines the same fields that
                // CopyFromScratch compares and copies back.
                IFeatureClass pScratchBoundaryLineFC = pFeatDS.CreateFeatureClass(sScratchFCName, pBoundaryLineFields, pProdLineFC.CLSID, pProdLineFC.EXTCLSID, pProdLineFC.FeatureType, 
                    pProdLineFC.ShapeFieldName, string.Empty);

                pProdLineFC = Engine.GeodatabaseUtilities.Workspace_OpenFeatureClass((IWorkspace)pFWS as IWorkspace, "AirBoundaryArea");
                pAreaClone = (IClone)pProdLineFC.Fields;
                pAreaFields = (IFields)pAreaClone.Clone();

                pFeatureCursor = pProdLineFC.Search(pQFilter, false);
                // The count is only used as the progress bar maximum.
                lProdCount = pProdLineFC.FeatureCount(pQFilter);
                pAnnoDS = (IGeoDataset)pProdLineFC.FeatureDataset;
 
                pTempAreaFC = pFeatDS.CreateFeatureClass("AreaFC_" + FormatMapID(MapID), pAreaFields, pProdLineFC.CLSID, pProdLineFC.EXTCLSID, pProdLineFC.FeatureType,
                    pProdLineFC.ShapeFieldName, string.Empty);
  
                EditSessionHelper pESH = new EditSessionHelper((IWorkspace)pScratchFWS as IWorkspaceEdit);
                pESH.StartEditing(false);

                pInFeature = pFeatureCursor.NextFeature();
                // An empty result is reported to the user and ends the method with null.
                if (pInFeature == null)
                {
                    MessageBox.Show(Resources.ABNoLineGenMsg);
                    return null;
                }

                while (pInFeature != null)
                {
                    StatusBar.ShowProgressBar(string.Format(Resources.ABGetAreaFeat, (object)MapID), 0, lProdCount, 1, true);

                    StatusBar.StepProgressBar();

                    if (pOutFeature != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pOutFeature);
                        pOutFeature = null;
                    }

                    pOutFeature = pTempAreaFC.CreateFeature();
                    IFields pOutFields = pOutFeature.Fields;
                    // Fields are matched by name because the field order of the cloned schema may
                    // not match the source order.
                    for (i = 0; i <= (pOutFields.FieldCount - 1); i++)
                    {
                        int index = pInFeature.Fields.FindField(pOutFields.get_Field(i).Name);

                        if (pOutFields.get_Field(i).Editable == true)
                            pOutFeature.set_Value(i, pInFeature.get_Value(index));
                    }

                    pOutFeature.Shape = pInFeature.ShapeCopy;
                    pGeom = pOutFeature.Shape;
                    // A feature without a shape is reported and skipped. The created row is never
                    // stored.
                    if (pGeom == null)
                    {
                        MessageBox.Show(Resources.ABEmptyGeom);
                        if (pInFeature != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pInFeature);
                            pInFeature = null;
                        }

                        pInFeature = pFeatureCursor.NextFeature();

                        continue;
                    }

                    // GetType_Renamed returns "" for unlisted subtypes, and those rows are not
                    // stored.
                    sType = Utilities.GetType_Renamed((int)pOutFeature.get_Value(pOutFeature.Fields.FindField("fc_subtype")));
                    // Maps whose ID contains " A-" keep TCA areas. All other maps drop them.
                    if (MapID.IndexOf(" A-") + 1 != 0)
                    {
                        if ((sType != string.Empty) && (!WelreTo.Utilities.GetValueIsNull(sType)))
                            pOutFeature.Store();
                    }
                    else if ((sType != "TCA") && (sType != string.Empty) && (!WelreTo.Utilities.GetValueIsNull(sType)))
                        pOutFeature.Store();

                    if (pInFeature != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pInFeature);
                        pInFeature = null;
                    }
                    pInFeature = pFeatureCursor.NextFeature();
                }

                StatusBar.HideProgressBar();
                // Edits are saved only after the whole cursor has been read.
                pESH.StopEditing(true);
                return pScratchWS;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }

            return null;
        }

        /// <summary>
        /// Turns a map path into a name usable for datasets and classes. It takes the catalog entry
        /// name, removes spaces, hyphens, "::", dots and parentheses, and keeps at most 35
        /// characters. For example, "Chart .x" becomes "ChartA1x". It returns "" on any
        /// failure, which would make every derived class name bare.
        /// </summary>
        public static string FormatMapID(string MapID)
        {
            try
            {
                IPCatEntry pCatEntry = m_pPCat.GetPCatEntryByPath(MapID);
                string strName = pCatEntry.Name;

                strName = strName.Replace(" ", "");
                strName = strName.Replace("-", "");
                strName = strName.Replace("::", "");
                strName = strName.Replace(".", "");
                strName = strName.Replace("(", "");
                strName = strName.Replace(")", "");

                return strName.Length < 35 ? strName : strName.Substring(0, 35);
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the workspace of the first feature layer, searched in every map, whose workspace
        /// contains both AirBoundaryArea and AirBoundaryLine. It returns null if there is none.
        /// </summary>
        public static IWorkspace FindEnrouteWS(IMxDocument pMxDoc)
        {
            try
            {
                for (int i = 0; i <= (pMxDoc.Maps.Count - 1); i++)
                {
                    ILayer pLayer;
                    IFeatureLayer pFLayer;
                    IEnumLayer pEnumLayer = pMxDoc.Maps[i].get_Layers(null, true);
                    pEnumLayer.Reset();

                    pLayer = pEnumLayer.Next();
                    while (pLayer != null)
                    {
                        if (pLayer is IFeatureLayer)
                        {
                            pFLayer = pLayer as IFeatureLayer;
                            IDataset pTempDataset = pFLayer.FeatureClass as IDataset;

                            if ((Engine.GeodatabaseUtilities.Workspace_OpenFeatureClass(pTempDataset.Workspace, "AirBoundaryArea") != null) && (Engine.GeodatabaseUtilities.Workspace_OpenFeatureClass(pTempDataset.Workspace, "AirBoundaryLine") != null))
                                return pTempDataset.Workspace;
                        }

                        pLayer = pEnumLayer.Next();
                    };
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }

            return null;
        }
        #endregion

        #region Load into Temp Milspec (Master) Database
        /// <summary>
        /// Appends every scratch line for the map to the master AirBoundaryLine without comparing
        /// them to existing rows, so it is intended after RemoveBoundaryLines.
        /// </summary>
        public static void LoadNewAirLines(IFeatureWorkspace pTempFWS, IFeatureWorkspace pMasterFWS, string sMapId, IStatusBar StatusBar)
        {
            IFeature pInFeature = null;
            IFeature pOutFeature = null;
            IFeatureCursor pFeatureCursor = null;

            try
            {
                IQueryFilter pQFilter;
                IFields pFields;
                short fieldIndex;
                int index;
                IGeometry pGeom;

                IFeatureClass pInLineFC = (Engine.GeodatabaseUtilities.Workspace_OpenFeatureClass((IWorkspace)pTempFWS as IWorkspace, "LineFC_" + FormatMapID(sMapId)));
                IFeatureClass pOutLineFC = (Engine.GeodatabaseUtilities.Workspace_OpenFeatureClass((IWorkspace)pMasterFWS as IWorkspace, "AirBoundaryLine"));

                pFeatureCursor = pInLineFC.Search(null, false);

                pQFilter = new QueryFilterClass();
                pQFilter.WhereClause = string.Empty;
                int lCount = pInLineFC.FeatureCount(pQFilter);

                if (lCount > 0)
                {
                    EditSessionHelper pESH = new EditSessionHelper((IWorkspace)pMasterFWS as IWorkspaceEdit);
                    pESH.StartEditing(false);

                    pInFeature = pFeatureCursor.NextFeature();
                    while (pInFeature != null)
                    {
                        StatusBar.ShowProgressBar(Resources.ABLoadNewFeat, 0, lCount, 1, true);
                        StatusBar.StepProgressBar();

                        if (pOutFeature != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pOutFeature);
                            pOutFeature = null;
                        }
                        pOutFeature = pOutLineFC.CreateFeature();
                        pFields = pOutFeature.Fields;
                        for (fieldIndex = 0; fieldIndex <= pFields.FieldCount - 1; fieldIndex++)
                        {
                            index = pInFeature.Fields.FindField(pFields.get_Field(fieldIndex).Name);
                            if (pFields.get_Field(fieldIndex).Editable == true)
                                pOutFeature.set_Value(fieldIndex, pInFeature.get_Value(index));
                        }

                        // MAPID and ShowIt are set after the field copy, so the copied values
                        // never win.
                        pOutFeature.set_Value(pOutFeature.Fields.FindField("MAPID"), sMapId);
                        pOutFeature.set_Value(pOutFeature.Fields.FindField("ShowIt"), 1);
                        pOutFeature.Shape = pInFeature.ShapeCopy;
                        pGeom = pOutFeature.Shape;
                        // A line without a shape is skipped without being stored.
                        if (pGeom == null)
                        {
                            if (pInFeature != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(pInFeature);
                                pInFeature = null;
                            }
                            pInFeature = pFeatureCursor.NextFeature();
                            continue;
                        }

                        pOutFeature.set_Value(pOutFeature.Fields.FindField("LastUpdate"), DateTime.Now);
                        pOutFeature.Store();

                        if (pInFeature != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pInFeature);
                            pInFeature = null;
                        }

                        pInFeature = pFeatureCursor.NextFeature();
                    }

                    // The master edit session is opened only when there is something to load.
                    pESH.StopEditing(true);
                }
                return;

            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
                return;
            }
            finally
            {
                if (pInFeature != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pInFeature);
                    pInFeature = null;
                }

                if (pOutFeature != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pOutFeature);
                    pOutFeature = null;
                }

                if (pFeatureCursor != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureCursor);
                    pFeatureCursor = null;
                }
            }
        }
        #endregion

        #region Query Architecture Database New
        /// <summary>
        /// Earlier variant of SetupScratchWS. It uses the default scratch workspace and copies
        /// every visible subtype.
        /// </summary>
        public static IWorkspace SetupScratchWSOld(IWorkspace pWS, string MapID, IStatusBar StatusBar)
        {
            IFeature pInFeature = null;
            IFeature pOutFeature = null;
            IFeatureCursor pFeatureCursor = null;
            const string c_strFieldMapID = "MAPID";
            const string c_strFieldShowIt = "ShowIt";

            try
            {
                m_pPCat = Aeronautical.Engine.Utilities.AeroReferenceUtilities.PCatEnvironment;

                IQueryFilter pQFilter = new QueryFilterClass();
                IFeatureClass pTempFC;
                IFeatureClass pProdFC;
                IFeatureClass pTempAreaFC;

                IGeoDataset pNewDS;
                IGeoDataset pAnnoDS;
                IFeatureClass pTempLabelFC = null;
                IGeometry pGeom;

                IFeatureWorkspace pFWS = pWS as IFeatureWorkspace;
                int i;
                IFields pLineFields;
                IFields pAreaFields;

                IClone pLineClone;
                IClone pAreaClone;
                int lProdCount;

                string sType = string.Empty;

                string sScratchFCName = "LineFC_" + FormatMapID(MapID);
                IWorkspace pScratchWS;

                IFeatureDataset pOldFeatDS;
                IScratchWorkspaceFactory pScratchWSFactory = new ScratchWorkspaceFactoryClass();
                pScratchWS = pScratchWSFactory.DefaultScratchWorkspace;

                IFeatureWorkspace pScratchFWS = pScratchWS as IFeatureWorkspace;

                // Unlike SetupScratchWS, no subtype is excluded from the query.
                string sQuery = c_strFieldMapID + " = '" + (MapID ?? string.Empty).Replace("'", "''") + "' AND " + c_strFieldShowIt + " = 1";
                pQFilter.WhereClause = sQuery;

                pTempFC = Engine.GeodatabaseUtilities.Workspace_OpenFeatureClass((IWorkspace)pFWS as IWorkspace, "AirBoundaryLine");

                pNewDS = (IGeoDataset)pTempFC.FeatureDataset;
                pLineClone = (IClone)pTempFC.Fields;
                pLineFields = (IFields)pLineClone.Clone();

                if (m_ipAeroUtilities.Workspace_FeatureClassExists(pScratchFWS, sScratchFCName))
                {
                    pOldFeatDS = (IFeatureDataset)pScratchFWS.OpenFeatureDataset(FormatMapID(MapID));
                    pOldFeatDS.Delete();
                }

                pOldFeatDS = pScratchFWS.CreateFeatureDataset(FormatMapID(MapID), pNewDS.SpatialReference);
                pTempLabelFC = pOldFeatDS.CreateFeatureClass(sScratchFCName, pLineFields, pTempFC.CLSID, pTempFC.EXTCLSID, pTempFC.FeatureType, pTempFC.ShapeFieldName, string.Empty);

                pProdFC = Engine.GeodatabaseUtilities.Workspace_OpenFeatureClass((IWorkspace)pFWS as IWorkspace, "AirBoundaryArea");
                pAreaClone = (IClone)pProdFC.Fields;
                pAreaFields = (IFields)pAreaClone.Clone();

                pFeatureCursor = pProdFC.Search(pQFilter, false);
                lProdCount = pProdFC.FeatureCount(pQFilter);
                pAnnoDS = (IGeoDataset)pProdFC.FeatureDataset;

                pTempAreaFC = pOldFeatDS.CreateFeatureClass("AreaFC_" + FormatMapID(MapID), pAreaFields, pProdFC.CLSID, pProdFC.EXTCLSID, pProdFC.FeatureType,
                    pProdFC.ShapeFieldName, string.Empty);

                EditSessionHelper pESH = new EditSessionHelper((IWorkspace)pScratchFWS as IWorkspaceEdit);
                pESH.StartEditing(false);

                pInFeature = pFeatureCursor.NextFeature();
                if (pInFeature == null)
                {
                    MessageBox.Show(Resources.ABNoLineGenMsg);
                    return null;
                }

                while (pInFeature != null)
                {
                    StatusBar.ShowProgressBar(string.Format(Resources.ABGetAreaFeat, (object)MapID), 0, lProdCount, 1, true);

                    StatusBar.StepProgressBar();

                    if (pOutFeature != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pOutFeature);
                        pOutFeature = null;
                    }

                    pOutFeature = pTempAreaFC.CreateFeature();
                    IFields pOutFields = pOutFeature.Fields;
                    for (i = 0; i <= (pOutFields.FieldCount - 1); i++)
                    {
                        int index = pInFeature.Fields.FindField(pOutFields.get_Field(i).Name);

                        if (pOutFields.get_Field(i).Editable == true)
                            pOutFeature.set_Value(i, pInFeature.get_Value(index));
                    }

                    pOutFeature.Shape = pInFeature.ShapeCopy;
                    pGeom = pOutFeature.Shape;
                    if (pGeom == null)
                    {
                        MessageBox.Show(Resources.ABEmptyGeom);
                        if (pInFeature != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pInFeature);
                            pInFeature = null;
                        }

                        pInFeature = pFeatureCursor.NextFeature();

                        continue;
                    }

                    sType = Utilities.GetType_Renamed((int)pOutFeature.get_Value(pOutFeature.Fields.FindField("fc_subtype")));
                    if (MapID.IndexOf(" A-") + 1 != 0)
                    {
                        if ((sType != string.Empty) && (!WelreTo.Utilities.GetValueIsNull(sType)))
                            pOutFeature.Store();
                    }
                    else if ((sType != "TCA") && (sType != string.Empty) && (!WelreTo.Utilities.GetValueIsNull(sType)))
                        pOutFeature.Store();

                    if (pInFeature != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pInFeature);
                        pInFeature = null;
                    }
                    pInFeature = pFeatureCursor.NextFeature();
                }

                StatusBar.HideProgressBar();
                pESH.StopEditing(true);

                return pScratchWS;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }

            return null;
        }
        #endregion

        #region Copy from Scratch To Milspec (Master)
        /// <summary>
        /// Same reconciliation as CopyFromScratch, fixed to the "LineFC_" class with no extra
        /// query. Here every editable master field is mapped, even one with no scratch counterpart.
        /// </summary>
        public static IToolResultStatistic CopyFromScratchOld(IFeatureWorkspace pTempFWS, IFeatureWorkspace pMasterFWS, string sMapId, IStatusBar StatusBar)
        {
            IToolResultStatistic toolResultStatistic = new ToolResultStatisticClass();
            toolResultStatistic.GroupKeyword = sMapId;
            toolResultStatistic.LayerName = "Create AirBoundary Lines";
            IPropertySet pProperySet = new PropertySetClass();
            pProperySet.SetProperty(c_strFeaturesCreated, 0);
            pProperySet.SetProperty(c_strFeaturesDeleted, 0);
            pProperySet.SetProperty(c_strFeaturesUpToDate, 0);

            EditSessionHelper pESH = new EditSessionHelper((IWorkspace)pMasterFWS as IWorkspaceEdit);
            pESH.StartEditing(false);
            try
            {
                long lAdded = 0;
                long lDeleted = 0;
                long lCreated = 0;

                IQueryFilter pQueryFilter = new QueryFilterClass();
                // The map ID is embedded as a SQL string literal, so single quotes are doubled.
                // For example, O'X becomes 'O''X'.
                pQueryFilter.WhereClause = string.Format("{0} = '{1}'", "MapID", (sMapId ?? string.Empty).Replace("'", "''"));

                IFeatureClass pInLineFC = Engine.GeodatabaseUtilities.Workspace_OpenFeatureClass((IWorkspace)pTempFWS as IWorkspace, "LineFC_" + FormatMapID(sMapId));
                IFeatureClass pTargetEnrouteFC = Engine.GeodatabaseUtilities.Workspace_OpenFeatureClass((IWorkspace)pMasterFWS as IWorkspace, "AirBoundaryLine");
                string sFeatureClassShapeField = pInLineFC.ShapeFieldName;

                // build targetEnroute index
                string[] lineFieldNamesToCompare = new string[] { "fc_subtype", "left_label", "right_label", "HasADIZ" };
                Dictionary<string, int> pTargetEnrouteFieldIndices = ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables.SummaryTableUtilities.GetFieldIndices(pTargetEnrouteFC.Fields, lineFieldNamesToCompare, true);
                Dictionary<string, int> pInLineFieldIndices = ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables.SummaryTableUtilities.GetFieldIndices(pInLineFC.Fields, lineFieldNamesToCompare, true);

                IFeatureCursor pTargetEnrouteFeatCur = pTargetEnrouteFC.Update(pQueryFilter, false);
                IFeature pTargetEnrouteFeat = pTargetEnrouteFeatCur.NextFeature();
                List<string> keepOIDs = new List<string>();
                while (pTargetEnrouteFeat != null)
                {
                    // query spatial filter with contains, loop through results and compare attributes
                    // fc_subtype, left, right, hasAdiz
                    ISpatialFilter pSpatialFilter = new SpatialFilterClass();
                    pSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelContains;
                    IGeometry pInGeom = pTargetEnrouteFeat.ShapeCopy;
                    pSpatialFilter.Geometry = pInGeom;
                    pSpatialFilter.GeometryField = sFeatureClassShapeField;
                    IFeatureCursor pScratchFC = pInLineFC.Search(pSpatialFilter, false);
                    bool isMatch = false;
                    IFeature pscratchEnrouteFeat = pScratchFC.NextFeature();
                    while (pscratchEnrouteFeat != null)
                    {
                        IGeometry pCompareGeom = pscratchEnrouteFeat.ShapeCopy;
                        if (pCompareGeom != null && pCompareGeom is IRelationalOperator && ((IRelationalOperator)pCompareGeom).Equals(pInGeom))
                        {
                            isMatch = CompareAttributes(pTargetEnrouteFeat, pscratchEnrouteFeat, pTargetEnrouteFieldIndices, pInLineFieldIndices);
                            if (isMatch)
                                break;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pscratchEnrouteFeat);
                        pscratchEnrouteFeat = null;

                        pscratchEnrouteFeat = pScratchFC.NextFeature();
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pScratchFC);
                    pScratchFC = null;
                    if (pscratchEnrouteFeat != null)
                    {
                        if (isMatch)
                        {
                            keepOIDs.Add(pscratchEnrouteFeat.OID.ToString());     
                        }
                        else
                        {
                            lDeleted++;
                            pTargetEnrouteFeatCur.DeleteFeature();
                        }
                    }
                    else
                    {
                        lDeleted++;
                        pTargetEnrouteFeatCur.DeleteFeature();
                    }
                    pTargetEnrouteFeat = pTargetEnrouteFeatCur.NextFeature();
                }
                IFeatureCursor pInFC = null;

                if (keepOIDs.Count > 0)
                {
                    // Every kept master row excludes its matching scratch line from the insert
                    // pass.
                    string sNotInQuery = string.Join(",", keepOIDs.ToArray());
                    IQueryFilter pNotInLineFC = new QueryFilterClass();
                    pNotInLineFC.WhereClause = string.Format("{0} NOT IN ({1})", "OBJECTID", sNotInQuery);
                    pInFC = pInLineFC.Search(pNotInLineFC, true);
                }
                else
                {
                    pInFC = pInLineFC.Search(null, true);
                }

                IFeature pInFeat = pInFC.NextFeature();
                Dictionary<int, int> pFeatureFieldCorrespondence = new Dictionary<int, int>();
                int mapIdFieldIndex = pTargetEnrouteFC.FindField("MapID");
                int lastUpdateFieldIndex = pTargetEnrouteFC.FindField("LastUpdate");
                int showItFieldIndex = pTargetEnrouteFC.FindField("ShowIt");
                while (pInFeat != null)
                {
                    IFeature pNewFeature = pTargetEnrouteFC.CreateFeature();
                    lCreated++;
                    if (pFeatureFieldCorrespondence.Count == 0)
                    {
                        IFields fields = pNewFeature.Fields;
                        for (int i = 0; i < fields.FieldCount; i++)
                        {
                            IField field = fields.get_Field(i);
                            int fieldIndex = pInFeat.Fields.FindField(field.Name);
                            if (field.Editable)
                                pFeatureFieldCorrespondence.Add(fieldIndex, i);
                        }
                    }

                    foreach (KeyValuePair<int, int> corresp in pFeatureFieldCorrespondence)
                        pNewFeature.set_Value(corresp.Value, pInFeat.get_Value(corresp.Key));

                    pNewFeature.set_Value(mapIdFieldIndex, sMapId);
                    pNewFeature.set_Value(showItFieldIndex, 1);
                    pNewFeature.set_Value(lastUpdateFieldIndex, DateTime.Now);
                    pNewFeature.Shape = pInFeat.ShapeCopy;
                    pNewFeature.Store();

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pNewFeature);
                    pNewFeature = null;

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pInFeat);
                    pInFeat = null;
                    pInFeat = pInFC.NextFeature();
                }
                pESH.StopEditing(true);

                pProperySet.SetProperty(c_strFeaturesCreated, lCreated);
                pProperySet.SetProperty(c_strFeaturesDeleted, lDeleted);
                pProperySet.SetProperty(c_strFeaturesUpToDate, keepOIDs.Count);
                toolResultStatistic.PropertySet = pProperySet;

            }
            catch (Exception exc)
            {
                // make sure property set is filled out if an exception occures before all features are processed
                toolResultStatistic.PropertySet = pProperySet;
                pESH.StopEditing(false);
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);

            }
            return toolResultStatistic;
        }

        /// <summary>
        /// Reconciles the master AirBoundaryLine rows for one map with the scratch lines. A master
        /// row is kept only if a scratch line has an equal geometry and matching attributes. Every
        /// other master row for the map is deleted, and every scratch line that was not matched is
        /// inserted as new. sQuery, if given, narrows both the master rows and the scratch lines
        /// considered.
        /// </summary>
        public static IToolResultStatistic CopyFromScratch(IFeatureWorkspace pTempFWS, IFeatureWorkspace pMasterFWS, string sMapId, IStatusBar StatusBar, IGeometry ipInstanceGeometry, string sFeatureClassName, string sQuery, string sToolResultLayerName)
        {
            IToolResultStatistic toolResultStatistic = new ToolResultStatisticClass();
            toolResultStatistic.GroupKeyword = sMapId;
            toolResultStatistic.LayerName = sToolResultLayerName;
            IPropertySet pProperySet = new PropertySetClass();
            pProperySet.SetProperty(c_strFeaturesCreated, 0);
            pProperySet.SetProperty(c_strFeaturesDeleted, 0);
            pProperySet.SetProperty(c_strFeaturesUpToDate, 0);

            // All edits run in one master edit session. On an exception the session is stopped
            // without saving, so deletes and inserts are discarded together.
            EditSessionHelper pESH = new EditSessionHelper((IWorkspace)pMasterFWS as IWorkspaceEdit);
            pESH.StartEditing(false);
            try
            {
                long lAdded = 0;
                long lDeleted = 0;
                long lCreated = 0;

                IQueryFilter pQueryFilter = new QueryFilterClass();
                pQueryFilter.WhereClause = string.Format("{0} = '{1}'", "MapID", (sMapId ?? string.Empty).Replace("'", "''"));
                if (!string.IsNullOrEmpty(sQuery))
                    pQueryFilter.WhereClause = string.Format("{0} AND {1}", pQueryFilter.WhereClause, sQuery);

                IFeatureClass pInLineFC = Engine.GeodatabaseUtilities.Workspace_OpenFeatureClass((IWorkspace)pTempFWS as IWorkspace, sFeatureClassName + FormatMapID(sMapId));
                IFeatureClass pTargetEnrouteFC = Engine.GeodatabaseUtilities.Workspace_OpenFeatureClass((IWorkspace)pMasterFWS as IWorkspace, "AirBoundaryLine");
                string sFeatureClassShapeField = pInLineFC.ShapeFieldName;

                // build targetEnroute index
                string[] lineFieldNamesToCompare = new string[] { "fc_subtype", "left_label", "right_label", "HasADIZ" };
                Dictionary<string, int> pTargetEnrouteFieldIndices = ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables.SummaryTableUtilities.GetFieldIndices(pTargetEnrouteFC.Fields, lineFieldNamesToCompare, true);
                Dictionary<string, int> pInLineFieldIndices = ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables.SummaryTableUtilities.GetFieldIndices(pInLineFC.Fields, lineFieldNamesToCompare, true);

                // An update cursor is used so that DeleteFeature acts on the current master row
                // without a second lookup.
                IFeatureCursor pTargetEnrouteFeatCur = pTargetEnrouteFC.Update(pQueryFilter, false);
                IFeature pTargetEnrouteFeat = pTargetEnrouteFeatCur.NextFeature();
                List<string> keepOIDs = new List<string>();
                while (pTargetEnrouteFeat != null)
                {
                    // query spatial filter with contains, loop through results and compare attributes
                    // fc_subtype, left, right, hasAdiz
                    ISpatialFilter pSpatialFilter = new SpatialFilterClass();
                    // Contains, followed by an exact Equals test below, limits matches to scratch
                    // lines with the same shape as the master line rather than lines that only
                    // overlap it.
                    pSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelContains;
                    IGeometry pInGeom = pTargetEnrouteFeat.ShapeCopy;
                    pSpatialFilter.Geometry = pInGeom;
                    pSpatialFilter.GeometryField = sFeatureClassShapeField;
                    IFeatureCursor pScratchFC = pInLineFC.Search(pSpatialFilter, false);
                    bool isMatch = false;
                    IFeature pscratchEnrouteFeat = pScratchFC.NextFeature();
                    while (pscratchEnrouteFeat != null)
                    {
                        IGeometry pCompareGeom = pscratchEnrouteFeat.ShapeCopy;
                        if (pCompareGeom != null && pCompareGeom is IRelationalOperator && ((IRelationalOperator)pCompareGeom).Equals(pInGeom))
                        {
                            isMatch = CompareAttributes(pTargetEnrouteFeat, pscratchEnrouteFeat, pTargetEnrouteFieldIndices, pInLineFieldIndices);
                            // Stop at the first scratch line that matches in both geometry and
                            // attributes. The feature stays referenced after the loop and is
                            // checked below.
                            if (isMatch)
                                break;
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pscratchEnrouteFeat);
                        pscratchEnrouteFeat = null;

                        pscratchEnrouteFeat = pScratchFC.NextFeature();
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pScratchFC);
                    pScratchFC = null;
                    // A non-null feature here means the inner loop broke on a match. Because of
                    // the break, the else branch inside is not reached.
                    if (pscratchEnrouteFeat != null)
                    {
                        if (isMatch)
                        {
                            // The matched scratch OID is recorded so that the line is not inserted
                            // again as a duplicate of the master row kept here.
                            keepOIDs.Add(pscratchEnrouteFeat.OID.ToString());
                        }
                        else
                        {
                            lDeleted++;
                            pTargetEnrouteFeatCur.DeleteFeature();
                        }
                    }
                    else
                    {
                        lDeleted++;
                        pTargetEnrouteFeatCur.DeleteFeature();
                    }
                    pTargetEnrouteFeat = pTargetEnrouteFeatCur.NextFeature();
                }
                IFeatureCursor pInFC = null;
                IQueryFilter pInLineQueryFilter = null;
                // Scratch OIDs are plain integers, so joining them gives a valid SQL list. For
                // example, OIDs 4 and 9 give "OBJECTID NOT IN (4,9)".
                if (keepOIDs.Count > 0)
                {
                    string sNotInQuery = string.Join(",", keepOIDs.ToArray());
                    pInLineQueryFilter = new QueryFilterClass();
                    pInLineQueryFilter.WhereClause = string.Format("{0} NOT IN ({1})", "OBJECTID", sNotInQuery);
                    if (!string.IsNullOrEmpty(sQuery))
                        pInLineQueryFilter.WhereClause = string.Format("{0} AND {1}", pInLineQueryFilter.WhereClause, sQuery);

                    pInFC = pInLineFC.Search(pInLineQueryFilter, true);
                }
                else
                {
                    if (!string.IsNullOrEmpty(sQuery))
                    {
                        pInLineQueryFilter = new QueryFilterClass();
                        pInLineQueryFilter.WhereClause = sQuery;
                    }
                    // With no kept OIDs and no sQuery the filter stays null, so every scratch line
                    // is copied.
                    pInFC = pInLineFC.Search(pInLineQueryFilter, true);
                }

                IFeature pInFeat = pInFC.NextFeature();
                Dictionary<int, int> pFeatureFieldCorrespondence = new Dictionary<int, int>();
                int mapIdFieldIndex = pTargetEnrouteFC.FindField("MapID");
                int lastUpdateFieldIndex = pTargetEnrouteFC.FindField("LastUpdate");
                int showItFieldIndex = pTargetEnrouteFC.FindField("ShowIt");
                while (pInFeat != null)
                {
                    IFeature pNewFeature = pTargetEnrouteFC.CreateFeature();
                    lCreated++;
                    // The field mapping is built once from the first created feature. Every new
                    // feature has the same schema, so the map is reused. It maps a scratch field
                    // index to a master field index.
                    if (pFeatureFieldCorrespondence.Count == 0)
                    {
                        IFields fields = pNewFeature.Fields;
                        for (int i = 0; i < fields.FieldCount; i++)
                        {
                            IField field = fields.get_Field(i);
                            int fieldIndex = pInFeat.Fields.FindField(field.Name);
                            // Master fields that have no scratch counterpart (index -1) or that
                            // are not editable are left out of the map.
                            if ((fieldIndex >= 0) && (field.Editable))
                                pFeatureFieldCorrespondence.Add(fieldIndex, i);
                        }
                    }

                    foreach (KeyValuePair<int, int> corresp in pFeatureFieldCorrespondence)
                        pNewFeature.set_Value(corresp.Value, pInFeat.get_Value(corresp.Key));

                    // These three fields are always overwritten after the copy, so the new row
                    // belongs to this map, is shown, and is stamped with the time it was copied.
                    pNewFeature.set_Value(mapIdFieldIndex, sMapId);
                    pNewFeature.set_Value(showItFieldIndex, 1);
                    pNewFeature.set_Value(lastUpdateFieldIndex, DateTime.Now);
                    pNewFeature.Shape = pInFeat.ShapeCopy;
                    pNewFeature.Store();

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pNewFeature);
                    pNewFeature = null;

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pInFeat);
                    pInFeat = null;
                    pInFeat = pInFC.NextFeature();
                }
                pESH.StopEditing(true);

                // Up-to-date is the number of master rows that were kept unchanged. Created and
                // Deleted are the counts from the two passes above.
                pProperySet.SetProperty(c_strFeaturesCreated, lCreated);
                pProperySet.SetProperty(c_strFeaturesDeleted, lDeleted);
                pProperySet.SetProperty(c_strFeaturesUpToDate, keepOIDs.Count);
                toolResultStatistic.PropertySet = pProperySet;

            }
            catch (Exception exc)
            {
                // make sure property set is filled out if an exception occures before all features are processed
                toolResultStatistic.PropertySet = pProperySet;
                pESH.StopEditing(false);
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);

            }
            return toolResultStatistic;
        }

        /// <summary>
        /// Two boundary lines count as equal when subtype and HasADIZ match and the label pair
        /// matches in either order. The swapped order covers a line digitised in the opposite
        /// direction, which exchanges left and right.
        /// </summary>
        private static bool CompareAttributes(IFeature ipMasterFeature, IFeature ipScratchFeature, Dictionary<string,int> oMasterFieldIndices, Dictionary<string, int> oScratchFieldIndices)
        {
            bool match = false;
            try
            {
                // new feature has the same attributes
                int masterfc_subType = ipMasterFeature.GetValue<int>(oMasterFieldIndices["fc_subtype"], -1);
                string masterleft_label = ipMasterFeature.GetValue<string>(oMasterFieldIndices["left_label"], "");
                string masterRight_Label = ipMasterFeature.GetValue<string>(oMasterFieldIndices["right_label"], "");
                int masterHasAdiz = ipMasterFeature.GetValue<int>(oMasterFieldIndices["HasADIZ"], -1);

                int scratchfc_subType = ipScratchFeature.GetValue<int>(oScratchFieldIndices["fc_subtype"], -1);
                string scratchLeft_Label = ipScratchFeature.GetValue<string>(oScratchFieldIndices["left_label"], "");
                string scratchRight_Label = ipScratchFeature.GetValue<string>(oScratchFieldIndices["right_label"], "");
                int scratchHasADIZ = ipScratchFeature.GetValue<int>(oScratchFieldIndices["HasADIZ"], -1);

                if (masterfc_subType == scratchfc_subType && masterHasAdiz == scratchHasADIZ)
                {
                    if ((masterleft_label == scratchLeft_Label && masterRight_Label == scratchRight_Label)
                        || (masterleft_label == scratchRight_Label && masterRight_Label == scratchLeft_Label))
                    {
                        match = true;
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }
            return match;
        }
        #endregion

        #region Create Isoareal and Topology
        /// <summary>
        /// Checks that the scratch line class has the fields labelling needs: fc_subtype, plus
        /// Left_Label and Right_Label as text fields of length 255 (0xff). A class that is not a
        /// polyline passes without checks.
        /// </summary>
        public static bool ValidateBoundaryLines(IWorkspace pWorkspace, string MapID)
        {
            try
            {
                IFeatureWorkspace pFC = pWorkspace as IFeatureWorkspace;
                IFeatureClass pAirLine = pFC.OpenFeatureClass("LineFC_" + FormatMapID(MapID));

                if (pAirLine.ShapeType == esriGeometryType.esriGeometryPolyline)
                {
                    int index = pAirLine.Fields.FindField("fc_subtype");
                    if (index == -1)
                        return false;

                    index = pAirLine.Fields.FindField("Left_Label");
                    if (((index == -1) || (pAirLine.Fields.get_Field(index).Type != esriFieldType.esriFieldTypeString)) || (pAirLine.Fields.get_Field(index).Length != 0xff))
                        return false;

                    index = pAirLine.Fields.FindField("Right_Label");
                    if (((index == -1) || (pAirLine.Fields.get_Field(index).Type != esriFieldType.esriFieldTypeString)) || (pAirLine.Fields.get_Field(index).Length != 0xff))
                        return false;
                }
                return true;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }

            return false;
        }

        /// <summary>
        /// Any failure to open, including a missing topology, is reported through the exception
        /// handler and returns false.
        /// </summary>
        public static bool DoesTopologyExist(IWorkspace pWorkspace, string sName)
        {
            ITopology pTopology = null;

            try
            {
                ITopologyWorkspace pTW = pWorkspace as ITopologyWorkspace;

                pTopology = pTW.OpenTopology(sName);
                if (pTopology != null)
                    return true;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }
            finally
            {
                pTopology = null;
            }

            return false;
        }

        /// <summary>
        /// Creates a topology in the dataset and adds the parent class with weight 5, rank 1 and
        /// one rank level. If creation partly succeeds and then fails, the half-built topology is
        /// deleted so that a retry with the same name can succeed.
        /// </summary>
        public static ITopology CreateTopo(IFeatureDataset pFeatDataset, IFeatureClass pParentClass, double pTolerance, string TopoClassName, IActiveView pAV, IPCatInstance selectedInstance)
        {
            ITopology pTopology = null;

            try
            {
                IDataset pDataset = (IDataset)pFeatDataset;
                ITopologyContainer pTopoContainer = (ITopologyContainer)pDataset;

                // -1 keeps the default maximum number of generated errors.
                pTopology = pTopoContainer.CreateTopology(TopoClassName, pTolerance, -1, string.Empty);

                IFeatureClassContainer pFeatureClassContainer = pFeatDataset as IFeatureClassContainer;

                IGeometry pInstanceGeometry = Aeronautical.Engine.PCat.PCatUtilities.GetPCatInstanceGeometry(selectedInstance);

                pTopology.AddClass(pParentClass, 5, 1, 1, false);

                return pTopology;
            }
            catch (Exception exc)
            {
                if (pTopology != null)
                {
                    IDataset dataset = (IDataset)pTopology;

                    if (dataset.CanDelete())
                        dataset.Delete();
                }

                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }

            return null;
        }
        #endregion

        #region Create/Update Isoareals
        /// <summary>
        /// True when FIR and UIR tokens both occur anywhere in the string, on either side.
        /// </summary>
        private static bool ContainsFIRandUIR(string strFC_SUBTYPE_CAT)
        {
            try
            {
                if ((strFC_SUBTYPE_CAT.IndexOf("*7*") + 1 != 0) && (strFC_SUBTYPE_CAT.IndexOf("*12*") + 1 != 0))
                    return true;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }

            return false;
        }

        /// <summary>
        /// Tests for FIR only on one side of "|". If there is no "|", both sides are "" and the
        /// result is false.
        /// </summary>
        private static bool ContainsFIR(string strFC_SUBTYPE_CAT, bool bLeft)
        {
            try
            {
                if (bLeft)
                {
                    if (Before(strFC_SUBTYPE_CAT, "|").IndexOf("*7*") + 1 != 0)
                        return true;
                }
                else
                {
                    if (After(strFC_SUBTYPE_CAT, "|").IndexOf("*7*") + 1 != 0)
                        return true;
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }

            return false;
        }

        private static bool ContainsUIR(string strFC_SUBTYPE_CAT, bool bLeft)
        {
            try
            {
                if (bLeft)
                {
                    if (Before(strFC_SUBTYPE_CAT, "|").IndexOf("*12*") + 1 != 0)
                        return true;
                }
                else
                {
                    if (After(strFC_SUBTYPE_CAT, "|").IndexOf("*12*") + 1 != 0)
                        return true;
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }

            return false;
        }

        /// <summary>
        /// True only when FIR and UIR occur together on the same side.
        /// </summary>
        private static bool ContainsFIRUIR(string strFC_SUBTYPE_CAT, bool bLeft)
        {
            try
            {
                if (bLeft)
                {
                    if ((Before(strFC_SUBTYPE_CAT, "|").IndexOf("*7*") + 1 != 0) && (Before(strFC_SUBTYPE_CAT, "|").IndexOf("*12*") + 1 != 0))
                        return true;
                }
                else
                {
                    if ((After(strFC_SUBTYPE_CAT, "|").IndexOf("*7*") + 1 != 0) && (After(strFC_SUBTYPE_CAT, "|").IndexOf("*12*") + 1 != 0))
                        return true;
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }

            return false;
        }

        /// <summary>
        /// Maps a boundary category string to a line symbology code. The string holds subtype
        /// numbers wrapped in asterisks, with the left-side area before "|" and the right-side area
        /// after it. For example, "*7*|*12*" has FIR on the left and UIR on the right. The order of
        /// the if/else chain is the precedence: the first category found wins, and -99999 means the
        /// line gets no symbol.
        /// </summary>
        public static int CalculateSymbologyCode(string strFC_SUBTYPE_CAT, string strSector, bool bIsOCA)
        {
            // -99999 is the "do not display" value, and it is also what the caller gets back if an
            // exception is caught below.
            int nSymbologyCode = -99999;
            
            try
            {
                // FIR and UIR are tested first because they decide between the single-region
                // branch and the combined FIR/UIR branch.
                bool bFIRandUIR = ContainsFIRandUIR(strFC_SUBTYPE_CAT);
                bool bFIRLeft = ContainsFIR(strFC_SUBTYPE_CAT, true);
                bool bFIRRight = ContainsFIR(strFC_SUBTYPE_CAT, false);
                bool bUIRLeft = ContainsUIR(strFC_SUBTYPE_CAT, true);
                bool bUIRRight = ContainsUIR(strFC_SUBTYPE_CAT, false);
                bool bFIRUIRLeft = ContainsFIRUIR(strFC_SUBTYPE_CAT, true);
                bool bFIRUIRRight = ContainsFIRUIR(strFC_SUBTYPE_CAT, false);

                // A non-empty sector picks the even (sectored) code of each FIR/UIR pair. For
                // example, FIR on both sides gives 6 with a sector and 5 without one.
                int nSectorLen = strSector.Trim().Length;
                // IndexOf(...) + 1 is 0 only when the token is absent, so each n* value below acts
                // as a flag. The asterisks stop "*1*" from matching inside "*11*" or "*12*".
                int nADIZ = strFC_SUBTYPE_CAT.IndexOf("*11*") + 1;
                int nARTCC = strFC_SUBTYPE_CAT.IndexOf("*5*") + 1;
                int nCorridor = strFC_SUBTYPE_CAT.IndexOf("*4*") + 1;
                int nIntrRules = strFC_SUBTYPE_CAT.IndexOf("*8*") + 1;
                int nAltimeter = strFC_SUBTYPE_CAT.IndexOf("*14*") + 1;
                int nOCA = strFC_SUBTYPE_CAT.IndexOf("*2*") + 1;
                int nRadarArea = strFC_SUBTYPE_CAT.IndexOf("*0*") + 1;
                int nRocketFiringArea = strFC_SUBTYPE_CAT.IndexOf("*13*") + 1;
                int nTelemetryArea = strFC_SUBTYPE_CAT.IndexOf("*15*") + 1;
                int nRVSM = strFC_SUBTYPE_CAT.IndexOf("*16*") + 1;
                int nLTA = strFC_SUBTYPE_CAT.IndexOf("*18*") + 1;
                int nSRA = strFC_SUBTYPE_CAT.IndexOf("*17*") + 1;

                if (!bFIRandUIR)
                {
                    // FIR on both sides is checked before FIR on one side. Reordering these tests
                    // would give a two-sided FIR line a one-sided code.
                    if (bFIRLeft && bFIRRight)
                        nSymbologyCode = nSectorLen > 0 ? 6 : 5; //FIR (inside and secondary)
                    else if (bUIRLeft && bUIRRight)
                        nSymbologyCode = nSectorLen > 0 ? 8 : 7; //UIR (inside and secondary)
                    else if (bFIRLeft)
                        nSymbologyCode = nSectorLen > 0 ? 10 : 9; //FIR boundary line with inside
                    else if (bFIRRight)
                        nSymbologyCode = nSectorLen > 0 ? 12 : 11; //FIR Boundary line without inside
                    else if (bUIRLeft)
                        nSymbologyCode = nSectorLen > 0 ? 14 : 13; //UIR boundary line with inside
                    else if (bUIRRight)
                        nSymbologyCode = nSectorLen > 0 ? 16 : 15; //UIR Boundard line without inside
                    else if (nADIZ != 0)
                        nSymbologyCode = 3; //ADIZ
                    else if (nARTCC != 0)
                        nSymbologyCode = 36; //ARTCC
                    else if (nCorridor != 0)
                        nSymbologyCode = 35; //Corridor
                    else if (nIntrRules != 0)
                        nSymbologyCode = 39; //Int Rules
                    else if (nAltimeter != 0)
                        nSymbologyCode = (nOCA != 0 && bIsOCA) ? -99999 : 40;
                    else if (nRadarArea != 0)
                        nSymbologyCode = 41; //Radar Area
                    else if (nOCA != 0)
                    {
                        // This reassignment only changes the text written to the debug trace at
                        // the end. The caller's string is not affected.
                        strFC_SUBTYPE_CAT = "Control Area (CTA), Special Rules Area (SRA), and Oceanic Areas (OCA)";
                        nSymbologyCode = -99999;
                    }
                    else if (nRocketFiringArea != 0)
                        nSymbologyCode = 42; //RFA
                    else if (nTelemetryArea != 0)
                        nSymbologyCode = 43; //Telemetry Area
                    else if (nRVSM != 0)
                        nSymbologyCode = 45; //RVSM
                    else if (nLTA != 0)
                        nSymbologyCode = 46; //LTA
                    else if (nSRA != 0)
                    {
                        strFC_SUBTYPE_CAT = "Control Area (CTA), Special Rules Area (SRA), and Oceanic Areas (OCA)";
                        nSymbologyCode = -99999;
                    }
                    else
                        nSymbologyCode = -99999;
                }
                else if (bFIRandUIR)
                {
                    // Both FIR and UIR occur somewhere on the line. Codes 17 to 34 encode which
                    // side carries both and which side carries only one of them.
                    if (bFIRUIRLeft)
                    {
                        if (bFIRUIRRight)
                            nSymbologyCode = nSectorLen > 0 ? 18 : 17; //secondary tick both sides
                        else if (bFIRRight)
                            nSymbologyCode = nSectorLen > 0 ? 20 : 19; //secondary tick right
                        else if (bUIRRight)
                            nSymbologyCode = nSectorLen > 0 ? 22 : 21; //secondary tick left
                        else
                            nSymbologyCode = nSectorLen > 0 ? 24 : 23; //secondary tick left
                    }
                    else if (bFIRUIRRight)
                    {
                        if (bFIRLeft)
                            nSymbologyCode = nSectorLen > 0 ? 26 : 25; //primary tick left
                        else if (bUIRLeft)
                            nSymbologyCode = nSectorLen > 0 ? 28 : 27; //primary tick left
                        else
                            nSymbologyCode = nSectorLen > 0 ? 30 : 29; //primary tick right
                    }
                    else if (bFIRLeft)
                        nSymbologyCode = nSectorLen > 0 ? 32 : 31; //primary tick left
                    else if (bUIRLeft)
                        nSymbologyCode = nSectorLen > 0 ? 34 : 33; //primary tick left
                    else if (nADIZ != 0)
                        nSymbologyCode = 3; //ADIZ
                    else if (nARTCC != 0)
                        nSymbologyCode = 36; //ARTCC
                    else if (nCorridor != 0)
                        nSymbologyCode = 35; //Corridor
                    else if (nIntrRules != 0)
                        nSymbologyCode = 39; //Int Rules
                    else if (nAltimeter != 0)
                        nSymbologyCode = (nOCA != 0 & bIsOCA) ? -99999 : 40;
                    else if (nRadarArea != 0)
                        nSymbologyCode = 41; //Radar Area
                    else if (nRocketFiringArea != 0)
                        nSymbologyCode = 42; //RFA
                    else if (nTelemetryArea != 0)
                        nSymbologyCode = 43; //Telemetry Area
                    else if (nRVSM != 0)
                        nSymbologyCode = 45; //RVSM
                    else if (nLTA != 0)
                        nSymbologyCode = 46; //LTA
                    else if (nSRA != 0)
                    {
                        strFC_SUBTYPE_CAT = "Control Area (CTA), Special Rules Area (SRA), and Oceanic Areas (OCA)";
                        nSymbologyCode = -99999;
                    }
                    else
                        nSymbologyCode = -99999;
                }
                else if (nADIZ != 0)
                    nSymbologyCode = 3; //ADIZ
                else if (nCorridor != 0)
                {
                    strFC_SUBTYPE_CAT = "Air Defense Identification Zone (ADIZ) or German Identification Zone";
                    nSymbologyCode = 35; //Corridor
                }
                else if (nARTCC != 0)
                {
                    strFC_SUBTYPE_CAT = "ARTCC";
                    nSymbologyCode = 36; //ARTCC
                }
                else if (strFC_SUBTYPE_CAT.IndexOf("*3*") + 1 != 0)
                {
                    strFC_SUBTYPE_CAT = "Advisory Area";
                    nSymbologyCode = -99999; //DO NOT DISPLAY //Advisory Area
                }
                else if (nIntrRules != 0)
                {
                    strFC_SUBTYPE_CAT = "Radar Area Boundary";
                    nSymbologyCode = 39; //Int Rules
                }
                else if (nAltimeter != 0)
                {
                    strFC_SUBTYPE_CAT = "Altimeter Setting";
                    nSymbologyCode = (nOCA != 0 & bIsOCA) ? -99999 : 40; //ALTM
                }
                else if (nRadarArea != 0)
                    nSymbologyCode = 41; // Radar Area
                else if (nOCA != 0)
                {
                    strFC_SUBTYPE_CAT = "Control Area (CTA), Special Rules Area (SRA), and Oceanic Areas (OCA)";
                    nSymbologyCode = -99999; //Oceanic Shell
                }
                else if (strFC_SUBTYPE_CAT.IndexOf("*6*") + 1 != 0)
                {
                    strFC_SUBTYPE_CAT = "Control Zone (CTLZ), Special Rules Zone (SRZ)";
                    nSymbologyCode = -99999; //Control Zone shell
                }
                else if (strFC_SUBTYPE_CAT.IndexOf("*9*") + 1 != 0 | strFC_SUBTYPE_CAT.IndexOf("*1*") + 1 != 0)
                {
                    strFC_SUBTYPE_CAT = "CTA/TCA Sector";
                    nSymbologyCode = -99999; //CTA/TCA shell   
                }
                else if (strFC_SUBTYPE_CAT.IndexOf("*10*") + 1 != 0)
                {
                    strFC_SUBTYPE_CAT = "TCA";
                    nSymbologyCode = -99999; //TCA
                }
                else if (nRocketFiringArea != 0)
                    nSymbologyCode = 42; //RFA
                else if (nTelemetryArea != 0)
                    nSymbologyCode = 43; //Telemetry Area
                else if (nRVSM != 0)
                    nSymbologyCode = 45; //RVSM
                else if (nLTA != 0)
                    nSymbologyCode = 46; //LTA
                else if (nSRA != 0)
                {
                    strFC_SUBTYPE_CAT = "Control Area (CTA), Special Rules Area (SRA), and Oceanic Areas (OCA)";
                    nSymbologyCode = -99999; //Control Area shell
                }
                else
                    nSymbologyCode = -99999; //Neutral shell

                // pDebug must be assigned before this method runs, because it is dereferenced on
                // every call.
                pDebug.PrintDebug(string.Format(Resources.ABSubtypestrcode, strFC_SUBTYPE_CAT, nSymbologyCode));

            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }

            return nSymbologyCode;
        }

        /// <summary>
        /// Returns the text after the first occurrence of SearchStr, or "" if it does not occur.
        /// For example, After("AB|CD", "|"): i = 3, j = 1, Substring(3) gives "CD".
        /// </summary>
        public static string After(string str_Renamed, string SearchStr)
        {
            try
            {
                int i = str_Renamed.IndexOf(SearchStr) + 1;
                int j = SearchStr.Length;
                if (i != 0)
                {
                    // i is the one-based position, so i + j - 1 is the zero-based index just past
                    // the match.
                    return str_Renamed.Substring(i + j - 1);
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the text before the first occurrence of SearchStr, or "" if it does not occur.
        /// For example, Before("AB|CD", "|") gives "AB".
        /// </summary>
        public static string Before(string str_Renamed, string SearchStr)
        {
            try
            {
                int i = str_Renamed.IndexOf(SearchStr) + 1;
                int j = SearchStr.Length;

                if (i != 0)
                {
                    return str_Renamed.Substring(0, i - 1);
                }
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }

            return string.Empty;
        }

        /// <summary>
        /// Deletes every row of the class carrying this map ID inside its own edit session. When no
        /// rows match, no session is opened.
        /// </summary>
        public static void RemoveBoundaryLines(IFeatureClass pFeatureClass, string sMapId, IStatusBar StatusBar)
        {
            IFeatureCursor pFeatureCursor = null;
            IFeature pFeature = null;

            try
            {
                IDataset pFCData = pFeatureClass as IDataset;

                IQueryFilter pQueryFilter = new QueryFilterClass();
                pQueryFilter.WhereClause = "MAPID = '" + (sMapId ?? string.Empty).Replace("'", "''") + "'";
                int nCount = pFeatureClass.FeatureCount(pQueryFilter);

                if (nCount > 0)
                {
                    EditSessionHelper pESH = new EditSessionHelper((IWorkspace)pFCData.Workspace as IWorkspaceEdit);
                    pESH.StartEditing(false);
                    pFeatureCursor = pFeatureClass.Update(pQueryFilter, false);

                    pFeature = pFeatureCursor.NextFeature();
                    while (pFeature != null)
                    {
                        StatusBar.ShowProgressBar(string.Format(Resources.ABRemOldBoundLines, (object)sMapId), 0, nCount, 1, true);
                        StatusBar.StepProgressBar();

                        pFeature.Delete();

                        if (pFeature != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeature);
                            pFeature = null;
                        }

                        pFeature = pFeatureCursor.NextFeature();
                    }
                    pESH.StopEditing(true);
                }

                StatusBar.HideProgressBar();

                return;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
                return;
            }
            finally 
            {
                if (pFeature != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeature);
                    pFeature = null;
                }
                if (pFeatureCursor != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureCursor);
                    pFeatureCursor = null;
                }                
            }
        }

        /// <summary>
        /// Builds a boundary label from the names, types, ICAO codes and sectors collected for a
        /// line. Only dictionary keys are read, except pNameTypeDic, whose values are used. Two
        /// different 4-letter ICAO codes give the form "name type code - name2 type2 code2".
        /// Otherwise the form is "name type sector code".
        /// </summary>
        public static string CalculateLabel(Dictionary<string, string> pNameDic, Dictionary<string, string> pNameDic2, Dictionary<string, string> pNameTypeDic, Dictionary<string, string> pICAODic, Dictionary<string, string> pSectorDic, string MapID)
        {
            try
            {
                string strReturned = string.Empty;
                string strName = string.Empty;
                string strName2 = string.Empty;
                int i = 0;
                for (i = 0; i <= pNameDic.Count - 1; i++)
                {
                    // A later name that is contained in the first name counts as the same region.
                    // Any other name becomes the second name, and the last one seen wins.
                    if (strName == string.Empty)
                        strName = pNameDic.Keys.ElementAt(i).Trim();
                    else if (strName.IndexOf(pNameDic.Keys.ElementAt(i).Trim()) + 1 != 0)
                        strName = strName.Trim();
                    else
                        strName2 = pNameDic.Keys.ElementAt(i).Trim();
                }

                string strName4 = string.Empty;
                for (i = 0; i <= pNameDic2.Count - 1; i++)
                {
                    if (strName4 == string.Empty)
                        strName4 = pNameDic2.Keys.ElementAt(i).Trim();
                    else
                        strName4 = strName4 + " " + pNameDic2.Keys.ElementAt(i).Trim();
                }

                string strName5 = string.Empty;
                string strName6 = string.Empty;
                for (i = 0; i <= pNameTypeDic.Count - 1; i++)
                {
                    if (strName5 == string.Empty)
                        strName5 = pNameTypeDic[pNameTypeDic.Keys.ElementAt(i).Trim()];        
                    else
                        strName6 = pNameTypeDic[pNameTypeDic.Keys.ElementAt(i).Trim()];          
                }
                if (strName5 != string.Empty)
                    strName5 = Utilities.SortTypes(strName5).Trim();
                if (strName6 != string.Empty)
                    strName6 = Utilities.SortTypes(strName6).Trim();

                string strICAOCode = string.Empty;
                string strICAOCode1 = string.Empty;
                string strSectorText = string.Empty;

                // Altimeter, buffer zone and no-free-fly types get no label, and an ADIZ is
                // labelled by its name alone.
                if (strName5 == "ALTIMETER")
                    return string.Empty;
                else if (strName5 == "BUFFER ZONE" || strName5 == "NONFREEFLYZONE")
                    return string.Empty;
                else if (strName5 == "ADIZ")
                    return strName.Trim();

                for (i = 0; i <= pICAODic.Count - 1; i++)
                {
                    if (strICAOCode == string.Empty)
                        strICAOCode = pICAODic.Keys.ElementAt(i).Trim();
                    else if (strICAOCode.IndexOf(pICAODic.Keys.ElementAt(i)) + 1 != 0)
                    {
                        strICAOCode = strICAOCode.Trim();
                        strICAOCode1 = pICAODic.Keys.ElementAt(i).Trim();
                    }
                    else
                        strICAOCode1 = pICAODic.Keys.ElementAt(i).Trim();
                }

                for (i = 0; i <= (pSectorDic.Count - 1); i++)
                {
                    if (strSectorText == string.Empty)
                        strSectorText = pSectorDic.Keys.ElementAt(i).Trim();
                    else
                        strSectorText = strSectorText + " " + pSectorDic.Keys.ElementAt(i).Trim();
                }

                // The ICAO codes must be exactly 4 characters long. A second code equal to the
                // first falls back to the single-region form.
                if ((strICAOCode.Length == 4) && (strICAOCode1.Length == 4) && !string.IsNullOrEmpty(strICAOCode1) && (strICAOCode1 != strICAOCode))
                    strReturned = string.Format("{0} {1} {2} - {3} {4} {5}", new object[] { strName.Trim(), strName5.Trim(), strICAOCode.Trim(), strName2.Trim(), strName6.Trim(), strICAOCode1.Trim() });
                else 
                    strReturned = string.Format("{0} {1} {2} {3}", new object[] {strName.Trim(), strName5.Trim(), strSectorText.Trim(), strICAOCode.Trim()});
                return strReturned;

            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }
            return string.Empty;
        }

        /// <summary>
        /// Strips trailing use codes from a name, recursing until none is left. For example, "MIAMI
        /// OCA" becomes "MIAMI". ADIZ and LIZ are not stripped. Instead they set the static ADIZ
        /// flags once, and g_bADIZSet must be reset by the caller between lines.
        /// </summary>
        public static string GetNameBeforeUseCode(string sName)
        {
            try
            {
                sName = sName.Trim(); 
                // The list is scanned in order and a match shortens the name, so an earlier code
                // can remove text that a later code would have matched.
                List<string> typesUseCodes = new List<string> { " OCA", " \\OCA", " UIR", "\\UIR", " FIR", "\\FIR", " RADAR", "\\RADAR", " TCA", " TERMINAL CONTROL AREA", "\\TCA", " UTA", "\\UTA", " CTA", " CONTROL AREA", "\\CTA", " AA", "\\AA", " ADIZ", "\\ADIZ", " LIZ", "\\LIZ", " ARTCC", "\\ARTCC", " ACC", "\\ACC", " ALTIMETER" };

               
                foreach (string str in typesUseCodes)
                {
                    if (sName.IndexOf(str) + 1 != 0)
                    {
                        if (str != " ADIZ" && str != "\\ADIZ" && str != " LIZ"  && str != "\\LIZ")
                        {
                            sName = Before(sName, str);
                            sName = GetNameBeforeUseCode(sName);
                        }
                        else
                        {
                            sName = sName.Trim();
                            if (!g_bADIZSet)
                            {
                                // EXTERNAL/OUTER counts as external and INTERNAL/INNER counts as
                                // internal. When neither word is present, the ADIZ defaults to
                                // external.
                                if (sName.IndexOf("EXTERNAL") + 1 != 0 || sName.IndexOf("OUTER") + 1 != 0)
                                {
                                    g_bHasADIZ_Ext = true;
                                    g_bADIZSet = true;
                                    continue;
                                }
                            }
                            if (!g_bADIZSet)
                            {
                                if (sName.IndexOf("INTERNAL") + 1 != 0 || sName.IndexOf("INNER") + 1 != 0)
                                {
                                    g_bHasADIZ_Int = true;
                                    g_bADIZSet = true;
                                    continue;
                                }
                            }
                            if (!g_bADIZSet)
                            {
                                g_bHasADIZ_Ext = true;
                                g_bADIZSet = true;
                            }
                        }
                    }
                }
                return sName.Trim();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Resources.ABProgError, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }
            return string.Empty;
        }

        /// <summary>
        /// Keeps the text after each use code, recursing except after ADIZ. For example, "MIAMI FIR
        /// NORTH" becomes "NORTH".
        /// </summary>
        public static string GetNameAfterUseCode(string sName)
        {
            try
            {
                sName = sName.Trim();        
                List<string> typesUseCodes = new List<string> { " OCA", "\\OCA", " UIR", "\\UIR", " FIR", "\\FIR", " RADAR", "\\RADAR", " TCA", "\\TCA", " UTA", "\\UTA", " CTA", "\\CTA", " AA", "\\AA", " ADIZ", "\\ADIZ", " ARTCC", "\\ARTCC", " ACC", "\\ACC" };

                foreach (string str in typesUseCodes)
                {
                    if (sName.IndexOf(str) + 1 != 0)
                    {
                        sName = After(sName, str);
                        if (str != " ADIZ" && str != "\\ADIZ")
                            sName = GetNameAfterUseCode(sName);
                    }
                }
                return sName.Trim();
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Resources.ABProgError, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }
            return string.Empty;
        }

        /// <summary>
        /// Maps fc_subtype to the short type text used in filters and labels. Subtype 6 and any
        /// unlisted value give "", which callers treat as "skip".
        /// </summary>
        public static string GetType_Renamed(int lSubtype)
        {
            try
            {
                switch (lSubtype)
                {
                    case 0:
                        return "BUFFER ZONE";
                    case 1:
                        return "CTA";
                    case 2:
                        return "CTA";
                    case 3:
                        return "AA";
                    case 4:
                        return "ADIZ";
                    case 5:
                        return "ACC";
                    case 7:
                        return "FIR";
                    case 8:
                        return "RADAR";
                    case 9:
                        return "TCA";
                    case 10:
                        return "TCA";
                    case 11:
                        return "UTA";
                    case 12:
                        return "UIR";
                    case 13:
                        return "CORRIDOR";
                    case 14:
                        return "ALTIMETER";
                    case 15:
                        return "RVSM";
                    case 16:
                        return "LTA";
                    case 17:
                        return "SRA";
                    case 18:
                        return "MODEC";
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Resources.ABProgError, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }
            return string.Empty;
        }
        #endregion

        #region Cache Annotation Features
        /// <summary>
        /// Groups annotation text elements by their text, so repeated labels share one list. It
        /// returns null on failure.
        /// </summary>
        public static Dictionary<string, List<ITextElement>> CacheAnno(IFeatureClass pFeatureClass)
        {
            IFeatureCursor pFeatureCursor = null;
            IAnnotationFeature pAnnoFeat = null;

            try
            {
                List<ITextElement> ppFeatureList;
                Dictionary<string, List<ITextElement>> ppFeatureDictionary = new Dictionary<string, List<ITextElement>>();
                pFeatureCursor = pFeatureClass.Search(null, false);
                pAnnoFeat = pFeatureCursor.NextFeature() as IAnnotationFeature;
                while (pAnnoFeat != null)
                {
                    ITextElement pTextElement = pAnnoFeat.Annotation as ITextElement;
                    if (!ppFeatureDictionary.ContainsKey(pTextElement.Text))
                    {
                        ppFeatureList = new List <ITextElement>();
                        ppFeatureList.Add(pTextElement);
                        ppFeatureDictionary.Add(pTextElement.Text, ppFeatureList);
                    }
                    else
                    {
                        ppFeatureList = ppFeatureDictionary[pTextElement.Text];
                        ppFeatureList.Add(pTextElement);
                    }
                    if (pAnnoFeat != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pAnnoFeat);
                        pAnnoFeat = null;
                    }
                    pAnnoFeat = pFeatureCursor.NextFeature() as IAnnotationFeature;
                }
                return ppFeatureDictionary;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }
            finally
            {
                if (pAnnoFeat != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pAnnoFeat);
                    pAnnoFeat = null;
                }

                if (pFeatureCursor != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pFeatureCursor);
                    pFeatureCursor = null;
                }                
            }
            return null;
        }

        /// <summary>
        /// Extracts type tokens with the resource regex pattern, drops a trailing "/", removes
        /// duplicates and joins them with "/" in sorted key order. ACC is always moved to the end.
        /// For example, "FIR/ACC/CTA" gives "CTA/FIR/ACC".
        /// </summary>
        public static string SortTypes(string strType)
        {
            try
            {
                bool boolName = false;
                string strName = string.Empty;
                int i;
                string strReturned = string.Empty;

                // SortedList keeps the keys ordered, which gives the alphabetical join order. Add
                // would throw on a duplicate key, so duplicates are filtered out first.
                SortedList<string, string> typeList = new SortedList<string, string>();

                System.Text.RegularExpressions.Regex reg;
                System.Text.RegularExpressions.MatchCollection matched;
                System.Text.RegularExpressions.RegexOptions options = System.Text.RegularExpressions.RegexOptions.IgnoreCase;

                reg = new System.Text.RegularExpressions.Regex(Resources.ABTypeRegexPattern, options);
                matched = reg.Matches(strType);
                string strType1 = string.Empty;
                int j;
                bool bisSame = false;

                foreach (System.Text.RegularExpressions.Match match in matched)
                {
                    bisSame = false;
                    if (match.Groups[0].Value.IndexOf("/") + 1 != 0)
                        strType1 = (match.Groups[0].Value).Substring(0, match.Groups[0].Value.Length - 1);
                    else
                        strType1 = match.Groups[0].Value;

                    for (j = 0; j <= typeList.Count - 1; j++)
                    {
                        if (typeList.ElementAt(j).Value == strType1)
                            bisSame = true;
                    }

                    if (!bisSame)
                        typeList.Add(strType1, strType1);
                }

                for (i = 0; i <= typeList.Count - 1; i++)
                {
                    if (typeList.ElementAt(i).Value.Trim() == "ACC")
                    {
                        boolName = true;
                        strName = typeList.ElementAt(i).Value.Trim();
                    }
                    else if (strType == string.Empty)
                        strReturned = typeList.ElementAt(i).Value.Trim();
                    else if (i == 0)
                        strReturned = typeList.ElementAt(i).Value;
                    else if (strReturned != string.Empty)
                        strReturned = strReturned + "/" + typeList.ElementAt(i).Value;
                    else
                        strReturned = typeList.ElementAt(i).Value.Trim();
                }

                if (boolName)
                {
                    if (strReturned == string.Empty)
                        strReturned = strName;
                    else
                        strReturned = strReturned + "/" + strName;
                }

                // A combined ADIZ type turns the pending external or internal ADIZ flag into its
                // combined variant, and the ADIZ part is removed from the text.
                if (strReturned.IndexOf("ADIZ/") + 1 != 0)
                {
                    if (g_bHasADIZ_Ext)
                    {
                        g_bHasADIZ_CExt = true;
                        g_bHasADIZ_Ext = false;
                    }
                    else if (g_bHasADIZ_Int)
                    {
                        g_bHasADIZ_CInt = true;
                        g_bHasADIZ_Int = false;
                    }
                    strReturned = strReturned.Replace("ADIZ/", string.Empty);
                }

                if (strReturned.IndexOf("/ADIZ/") + 1 != 0)
                {
                    if (g_bHasADIZ_Ext)
                    {
                        g_bHasADIZ_CExt = true;
                        g_bHasADIZ_Ext = false;
                    }
                    else if (g_bHasADIZ_Int)
                    {
                        g_bHasADIZ_CInt = true;
                        g_bHasADIZ_Int = false;
                    }
                    strReturned = strReturned.Replace("/", string.Empty);
                }
                return strReturned;
            }
            catch (Exception exc)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }
            return string.Empty;
        }

        /// <summary>
        /// True when the name contains any recognised use code. This list matches the one in
        /// GetNameBeforeUseCode.
        /// </summary>
        public static bool NameHaveUseCode(string sName)
        {
            try
            {
                sName = sName.Trim();
                List<string> typesUseCodes = new List<string> { " OCA", " \\OCA", " UIR", "\\UIR", " FIR", "\\FIR", " RADAR", "\\RADAR", " TCA", " TERMINAL CONTROL AREA", "\\TCA", " UTA", "\\UTA", " CTA", " CONTROL AREA", "\\CTA", " AA", "\\AA", " ADIZ", "\\ADIZ", " LIZ", "\\LIZ", " ARTCC", "\\ARTCC", " ACC", "\\ACC", " ALTIMETER" };

                foreach (string str in typesUseCodes)
                {
                    if (sName.IndexOf(str) + 1 != 0)
                    {
                        return true;
                    }
                }
            }

            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, Resources.ABProgError, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, exc);
            }
            return false;
        }
        #endregion

        #endregion

    }
}
