/*
 * Derives Class E airspace boundary lines for one map area and reconciles them into the
 * AirspaceLine and AirspaceLine_C tables. Initialize must run first, because it resolves the
 * feature classes and loads representation rule ids into fields that later steps read.
 * SymbolizeFeatures copies the Airspace and AirspaceArea shapes in the AOI into a scratch file
 * geodatabase, merged by lower limit and unit, then runs FeatureToPolygon and Identity. It then
 * walks a topology's edges to create lines where the lower limits differ and one side is class E,
 * and dissolves them. TransferFeatures then updates matching stored lines, deletes unmatched ones,
 * inserts new ones and records counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.DataSourcesGDB;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using ESRI.ArcGIS.DataManagementTools;
using ESRI.ArcGIS.AnalysisTools;
using System.Runtime.InteropServices;
using System.IO;
using System.Xml.Linq;
using ESRI.Reviewer.Public.Engine;
using ESRI.Production.Aeronautical.Engine.VFR;

namespace ESRI.Production.Aeronautical.Engine.GARMETIX.VFR
{
    /// <summary>
    /// Holds per-instance state filled by Initialize: the source and target feature classes, the
    /// rule-id field index and the rule ids. SymbolizeFeatures relies on all of these, so it needs
    /// an instance on which Initialize returned an empty string.
    /// </summary>
    internal class ClassESymbologyEngine
    {
        #region Constants

        /// <summary>
        /// Name of the scratch feature dataset that receives the Identity output. The topology
        /// built in CreateTopo is created in it too, because a geodatabase topology can only hold
        /// classes of its own feature dataset.
        /// </summary>
        private const string c_strOutFeatureDatasetName = "Topo_Airspace";
        /// <summary>
        /// Output of FeatureToPolygon, written at the scratch workspace root rather than inside the
        /// feature dataset.
        /// </summary>
        private const string c_strOutFeatureClassFeatureToPolygon = "Airspace_FeatureToPolygon";
        /// <summary>
        /// Output of Identity, written inside the Topo_Airspace dataset; CreateTopology reopens it
        /// by this name.
        /// </summary>
        private const string c_strOutFeatureClassIdentity = "Airspace_Identity";
        /// <summary>
        /// Written to PREFERENCE_TXT of every inserted master and carto line. It is also part of
        /// the where clause that picks the stored lines to reconcile, so only lines carrying this
        /// preference for the map id are updated or deleted.
        /// </summary>
        private const string c_strPreferenceName = "Class E Symbology";
        /// <summary>
        /// Compared in upper case with the last dot-separated part of each representation name on
        /// AirspaceLine_C.
        /// </summary>
        private const string c_strRepresentationClassName = "AIRSPACELINE_C_CLASSE_REP";

        //Symbol Names
        private const string c_strMSLSymbol = "MSL";
        /// <summary>
        /// Symbol names returned by GetLineSymbolValue and written to LINESYMBOL_TXT. Each must
        /// also be a key of m_ipRepRuleDictionary, because the carto rule id is looked up there by
        /// the upper-cased symbol name.
        /// </summary>
        private const string c_strClassESurface = "CLASS E (SURFACE)";
        private const string c_strClassEMagentaLeft = "CLASS E MAGENTA LEFT";
        private const string c_strClassEMagentaRight = "CLASS E MAGENTA RIGHT";
        private const string c_strClassEBlueLeft = "CLASS E BLUE LEFT";
        private const string c_strClassEBlueRight = "CLASS E BLUE RIGHT";

        /// <summary>
        /// Maps each symbol name to the representation rule id that ValidateRepresentation reads
        /// from the rule-id field's coded value domain. -1 marks a symbol whose rule has not been
        /// found, and any entry still negative after loading makes validation return a message
        /// listing those names.
        /// </summary>
        private Dictionary<string, int> m_ipRepRuleDictionary = new Dictionary<string, int>()
        {
            { "MSL", -1 }, //Ignore -1 else the feature will be registered as symbol exception
            { "CLASS E (SURFACE)", -1},
            { "CLASS E MAGENTA LEFT", -1},
            { "CLASS E MAGENTA RIGHT", -1},
            { "CLASS E BLUE RIGHT", -1},
            { "CLASS E BLUE LEFT", -1}
        };

        /// <summary>
        /// Index of the representation rule-id field on AirspaceLine_C. ValidateRepresentation sets
        /// it, and carto inserts and updates write the looked-up rule id into it.
        /// </summary>
        private int m_iSymbologyFieldIndex = -1;

        #endregion Constants

        #region Class Variables

        /// <summary>
        /// Source and target classes resolved in Initialize. AirspaceArea's spatial reference is
        /// also used for the scratch dataset and for projecting the AOI copy in CreateTopology.
        /// </summary>
        private IFeatureClass m_ipAirspaceFeatureClass = null;
        private IFeatureClass m_ipAirspaceAreaFeatureClass = null;
        private IFeatureClass m_ipAirspaceLineFeatureClass = null;
        private IFeatureClass m_ipAirspaceLineCartoFeatureClass = null;

        #endregion Class Variables

        #region Public Methods

        /// <summary>
        /// Returns an empty string on success or a message text. The table check comes first and
        /// stops before any class is resolved. The representation check runs last because it reads
        /// the AirspaceLine_C class resolved just before it.
        /// </summary>
        public string Initialize(IWorkspace ipWorkspace)
        {
            string sFunctionName = "";
            IAeroQualifiedName ipAeroQualifiedName = new AeroQualifiedName(ipWorkspace, false);
            // A non-empty result names a problem with one of the three listed tables. The method
            // returns it at once, leaving the class fields unset.
            sFunctionName = WorkspaceUtilities.CheckTables(ipAeroQualifiedName, new List<string> { "Airspace", "AirspaceArea", "AirspaceLine" });
            if (!string.IsNullOrEmpty(sFunctionName))
            {
                return sFunctionName;
            }
            m_ipAirspaceFeatureClass = ipAeroQualifiedName.GetFeatureClass("Airspace");
            m_ipAirspaceAreaFeatureClass = ipAeroQualifiedName.GetFeatureClass("AirspaceArea");
            m_ipAirspaceLineFeatureClass = ipAeroQualifiedName.GetFeatureClass("AirspaceLine");
            m_ipAirspaceLineCartoFeatureClass = ipAeroQualifiedName.GetFeatureClass("AirspaceLine_C");

            // Fills m_iSymbologyFieldIndex and the rule ids. A message here means the carto
            // representation, or one or more of its six rules, was not found.
            sFunctionName = ValidateRepresentation();
            if (!string.IsNullOrEmpty(sFunctionName))
            {
                return sFunctionName;
            }
            return sFunctionName;
        }

        #region Main Engine Methods

        /// <summary>
        /// Runs the whole pipeline for one AOI and map id and returns an empty string on success or
        /// an exception message. Exceptions from inner steps are caught at the end of this method,
        /// so callers receive text rather than exceptions. Each stage first calls
        /// VFRUtilities.CheckContinue with a progress message.
        /// </summary>
        public string SymbolizeFeatures(IGeometry ipAOIGeometry, string sMapID_Txt, IToolResultStatisticCollection ipToolResultStatisticCollection, ITrackCancel ipTrackCancel)
        {
            string sFunctionName = "";
            try
            {
                
                //Scratch Creation
                IScratchWorkspaceFactory2 ipScratchWorkspaceFactory = new FileGDBScratchWorkspaceFactoryClass();
                // Every intermediate class lives in this new scratch geodatabase. The production
                // workspace is written only in TransferFeatures.
                IWorkspace ipScratchWorkspace = ipScratchWorkspaceFactory.CreateNewScratchWorkspace();
                IFeatureWorkspace ipScratchFeatureWorkspace = ipScratchWorkspace as IFeatureWorkspace;
                // Created with the AirspaceArea spatial reference. The Identity output and the
                // topology therefore share the coordinate system into which the AOI copy is
                // projected later.
                IFeatureDataset ipTopoDataset = ipScratchFeatureWorkspace.CreateFeatureDataset(c_strOutFeatureDatasetName, (m_ipAirspaceAreaFeatureClass as IGeoDataset).SpatialReference);

                //Create Airspace In Scratch
                IObjectClassDescription ipObjectClassDescription = new ObjectClassDescriptionClass();
                // The scratch Airspace schema is the required fields plus the three attributes
                // read later: the lower limit value, the class code and the lower limit unit. Each
                // of these, and the shape field, is cloned from the Airspace definition.
                IFields ipFields = ipObjectClassDescription.RequiredFields;

                //Fields from Airspace
                (ipFields as IFieldsEdit).AddField(((m_ipAirspaceFeatureClass.Fields.get_Field(m_ipAirspaceFeatureClass.FindField("DISTVERTLOWER_VAL"))) as IClone).Clone() as IField);
                (ipFields as IFieldsEdit).AddField(((m_ipAirspaceFeatureClass.Fields.get_Field(m_ipAirspaceFeatureClass.FindField("CLASS_CODE"))) as IClone).Clone() as IField);
                (ipFields as IFieldsEdit).AddField(((m_ipAirspaceFeatureClass.Fields.get_Field(m_ipAirspaceFeatureClass.FindField("DISTVERTLOWER_CODE"))) as IClone).Clone() as IField);

                (ipFields as IFieldsEdit).AddField(((m_ipAirspaceFeatureClass.Fields.get_Field(m_ipAirspaceFeatureClass.FindField(m_ipAirspaceFeatureClass.ShapeFieldName))) as IClone).Clone() as IField);

                // AirspaceArea features are written into this same class later, so their values
                // land in fields defined by the Airspace schema.
                IFeatureClass ipScratchAirspaceFeatureClass = ipScratchFeatureWorkspace.CreateFeatureClass("Airspace", ipFields, m_ipAirspaceFeatureClass.CLSID, m_ipAirspaceFeatureClass.EXTCLSID, m_ipAirspaceFeatureClass.FeatureType,
                                                                                                            m_ipAirspaceFeatureClass.ShapeFieldName, "");
                // The scratch line class copies the full AirspaceLine schema. This gives it
                // LINESYMBOL_TXT and the two label fields that the edge walk writes and Dissolve
                // groups by.
                IFeatureClass ipScratchAirspaceLineFeatureClass = ipScratchFeatureWorkspace.CreateFeatureClass("AirspaceLine", m_ipAirspaceLineFeatureClass.Fields, m_ipAirspaceLineFeatureClass.CLSID, m_ipAirspaceLineFeatureClass.EXTCLSID, m_ipAirspaceLineFeatureClass.FeatureType,
                                                                                                                m_ipAirspaceLineFeatureClass.ShapeFieldName, "");

                // Indices are resolved once here and passed to CreateTopology, which uses them for
                // every new edge line.
                Dictionary<string, int> dictScratchAirspaceLinesFieldIndices = WorkspaceUtilities.GetFieldIndices(ipScratchAirspaceLineFeatureClass.Fields, new string[] { "LINESYMBOL_TXT", "LEFTLABEL_TXT", "RIGHTLABEL_TXT" }, true);

                int iCopyAirspaceLowerLimitFieldIndex = ipScratchAirspaceFeatureClass.FindField("DISTVERTLOWER_VAL");
                int iCopyAirspaceClassCodeFieldIndex = ipScratchAirspaceFeatureClass.FindField("CLASS_CODE");
                int iCopyAirspaceUOMFieldIndex = ipScratchAirspaceFeatureClass.FindField("DISTVERTLOWER_CODE");

                // Airspace rows qualify by their spatial relation to the AOI and by attributes:
                // TYPE_CODE is 'CLASS', or the class is B to E together with one of the four
                // listed local types.
                ISpatialFilter qfAirspaceExtent = VFRUtilities.GetSpatialQueryFilter(ipAOIGeometry, string.Format("{0} = 'CLASS' OR ({1} IN( 'B' , 'C' , 'D' , 'E' ) AND {2} IN( 'CONT_AREA_EXT' , 'CONTROL_ZONE' , 'TERM_CONT_AREA' , 'TRANSPONDER_AS' ))", "TYPE_CODE", "CLASS_CODE", "LOCALTYPE_TXT"));
                // AirspaceArea rows qualify only when PREFERENCE_TXT is 'AirwayFloors'.
                ISpatialFilter qfAirspaceAreaExtent = VFRUtilities.GetSpatialQueryFilter(ipAOIGeometry, string.Format("{0} = 'AirwayFloors'", "PREFERENCE_TXT"));

                // The Z awareness of each scratch class decides whether SetZForGeometry adds or
                // drops Zs before a shape is stored in it.
                bool blnScratchAirspaceIsZAware = GeodatabaseUtilities.FeatureClass_IsZAware(ipScratchAirspaceFeatureClass);
                bool blnScratchAirspaceLineIsZAware = GeodatabaseUtilities.FeatureClass_IsZAware(ipScratchAirspaceLineFeatureClass);

                // The helper is built on the scratch Airspace class. CreateTopology reuses it for
                // the scratch line class, which sits in the same scratch workspace.
                EditSessionHelper oEditSessionHelper = new EditSessionHelper(ipScratchAirspaceFeatureClass);
                oEditSessionHelper.StartEditing(false);
                try
                {
                    //Copy Airspace
                    VFRUtilities.CheckContinue(ipTrackCancel, string.Format(AeronauticalEngine.Gettingfeatures, "Airspace"));
                    // Airspace and AirspaceArea are copied in separate calls, so each source
                    // produces its own merged shape per lower limit and unit. Shapes from the two
                    // sources are not unioned with each other.
                    CopyFeaturesToScratch(m_ipAirspaceFeatureClass, ipScratchAirspaceFeatureClass, iCopyAirspaceLowerLimitFieldIndex, iCopyAirspaceClassCodeFieldIndex, iCopyAirspaceUOMFieldIndex,
                                            qfAirspaceExtent, blnScratchAirspaceIsZAware, ipTrackCancel);

                    //Copy AirspaceArea
                    VFRUtilities.CheckContinue(ipTrackCancel, string.Format(AeronauticalEngine.Gettingfeatures, "AirspaceArea"));
                    CopyFeaturesToScratch(m_ipAirspaceAreaFeatureClass, ipScratchAirspaceFeatureClass, iCopyAirspaceLowerLimitFieldIndex, iCopyAirspaceClassCodeFieldIndex, iCopyAirspaceUOMFieldIndex, qfAirspaceAreaExtent, blnScratchAirspaceIsZAware, ipTrackCancel);

                    // Saves the copied shapes before FeatureToPolygon reads the class by path.
                    oEditSessionHelper.StopEditing(true);
                }
                catch(Exception ex)
                {
                    // On failure the edits are discarded and the exception is rethrown. The outer
                    // catch turns it into the returned message.
                    oEditSessionHelper.StopEditing(false);
                    sFunctionName = ex.Message;
                    throw;
                }
                

                if (!string.IsNullOrEmpty(sFunctionName))
                {
                    return sFunctionName;
                }
   
                //Export and Identity Airspace
                string sAirspaceInScratch = Path.Combine(ipScratchWorkspace.PathName, "Airspace");
                
                string sOutAirspacePoly = Path.Combine(ipScratchWorkspace.PathName, c_strOutFeatureClassFeatureToPolygon);
                string sOutAirspaceIdentity = Path.Combine(ipScratchWorkspace.PathName, c_strOutFeatureDatasetName, c_strOutFeatureClassIdentity);

                VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.ClassESymbol_ConvertingToPolygon);
                // The input parameter is a semicolon-separated list, here holding one path.
                // FeatureToPolygon rebuilds the overlapping shapes as polygons split wherever
                // their boundaries cross.
                FeatureToPolygon ipFeatureToPolygon = new FeatureToPolygon(string.Format("{0};", sAirspaceInScratch), sOutAirspacePoly);
                VFRUtilities.RunGP(ipFeatureToPolygon, ipTrackCancel, false);

                VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.ClassESymbol_Identifyingfeatures);
                // Identity splits each scratch Airspace shape along the FeatureToPolygon
                // boundaries while keeping its lower limit, class code and unit. Overlapping
                // shapes therefore yield coincident pieces, which the topology treats as parents
                // of the same faces and edges.
                Identity ipIdentity = new Identity(ipScratchAirspaceFeatureClass, sOutAirspacePoly, sOutAirspaceIdentity);
                VFRUtilities.RunGP(ipIdentity, ipTrackCancel, false);

                // An empty string lets the run continue to Dissolve; a message ends the run with
                // that text.
                sFunctionName = CreateTopology(ipAOIGeometry, ipTrackCancel,
                                                                    ipScratchFeatureWorkspace, ipTopoDataset,
                                                                    ipScratchAirspaceLineFeatureClass, dictScratchAirspaceLinesFieldIndices, blnScratchAirspaceLineIsZAware,
                                                                    oEditSessionHelper);
                if (!string.IsNullOrEmpty(sFunctionName))
                {
                    return sFunctionName;
                }

                string sAirspaceLineDissolve = Path.Combine(ipScratchWorkspace.PathName, string.Format("{0}_Dissolve", "AirspaceLine"));
                // Dissolve merges connected edge lines that share the symbol and both labels into
                // single-part lines. A stored line then spans a whole stretch of boundary instead
                // of one line per topology edge.
                Dissolve ipDissolve = new Dissolve(ipScratchAirspaceLineFeatureClass, sAirspaceLineDissolve);
                var sFields = new List<string> { "LEFTLABEL_TXT", "RIGHTLABEL_TXT", "LINESYMBOL_TXT" };
                ipDissolve.dissolve_field = string.Join("; ", sFields.ToArray());
                ipDissolve.multi_part = "SINGLE_PART";
                ipDissolve.unsplit_lines = "DISSOLVE_LINES";
                VFRUtilities.RunGP(ipDissolve, null, false);

                // Opened by the name that Dissolve gave its output at the scratch workspace root.
                IFeatureClass ipScratchAirspaceLineDissolveFeatureClass = ipScratchFeatureWorkspace.OpenFeatureClass(string.Format("{0}_Dissolve", "AirspaceLine"));

                sFunctionName = TransferFeatures(sMapID_Txt, ipScratchAirspaceLineDissolveFeatureClass, ipToolResultStatisticCollection, ipTrackCancel);

                
            }
            catch (Exception ex)
            {
                // A message equal to AeronauticalEngine.ChangeoverPointEngineCanceled is returned
                // without being passed to ExceptionHandler. Any other exception is handed to
                // ExceptionHandler first, and in both cases its message becomes the result.
                if (ex.Message != AeronauticalEngine.ChangeoverPointEngineCanceled)
                {
                    ExceptionHandler.HandleException(this.GetType().Namespace, ex);
                }
                sFunctionName = ex.Message;
            }
            return sFunctionName;

        }

        /// <summary>
        /// Walks every topology edge of the Identity output within the AOI envelope. For each edge
        /// whose two sides have different lowest lower limits and at least one class E side, it
        /// stores a line in the scratch AirspaceLine class with labels and a symbol name. It
        /// returns an empty string, also when CreateTopo returns null, and it discards its edits
        /// and rethrows on failure.
        /// </summary>
        private string CreateTopology(IGeometry ipAOIGeometry, ITrackCancel ipTrackCancel, IFeatureWorkspace ipScratchFeatureWorkspace, IFeatureDataset ipTopoDataset, IFeatureClass ipScratchAirspaceLineFeatureClass
                                        , Dictionary<string, int> ipScratchAirspaceLineFieldIndexDictionary, bool blnScratchAirspaceLineIsZAware, EditSessionHelper oEditSessionHelper)
        {
            string sFunctionName = "";
            VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.ClassESymbol_CreatingTopology);

            // The three field indices below are looked up by name on this Identity output.
            IFeatureClass ipScratchAirspaceFeatureClass = ipScratchFeatureWorkspace.OpenFeatureClass(c_strOutFeatureClassIdentity);

            int iIdentityLowerLimitFieldIndex = ipScratchAirspaceFeatureClass.FindField("DISTVERTLOWER_VAL");
            int iIdentityClassCodeFieldIndex = ipScratchAirspaceFeatureClass.FindField("CLASS_CODE");
            int iIdentityUOMFieldIndex = ipScratchAirspaceFeatureClass.FindField("DISTVERTLOWER_CODE");

            // The AOI is cloned before Project so the caller's geometry keeps its spatial
            // reference. The projected copy is used only for the Disjoint test on edges.
            IGeometry ipPolylineBoundaryShape = (ipAOIGeometry as IClone).Clone() as IGeometry;
            ipPolylineBoundaryShape.Project((m_ipAirspaceAreaFeatureClass as IGeoDataset).SpatialReference);
            IRelationalOperator ipAOIBoundaryRO = ipPolylineBoundaryShape as IRelationalOperator;

            // The topology takes the MSL symbol name as its name and is validated over the AOI
            // envelope before the graph is built.
            ITopology ipExistingTopology = CreateTopo(ipTopoDataset, ipScratchAirspaceFeatureClass, 0.0055d, c_strMSLSymbol, ipAOIGeometry);
            // A null topology ends the method quietly with an empty string, so no edge lines are
            // created and the run continues.
            if (ipExistingTopology == null)
            {
                return "";
            }

            try
            {
                // The topology cache graph is built over the AOI envelope only, so edges outside
                // it are never enumerated.
                ITopologyGraph4 ipTopologyGraph = ipExistingTopology.Cache as ITopologyGraph4;
                ipTopologyGraph.Build(ipAOIGeometry.Envelope, false);

                IEnumTopologyEdge ipTopologyEdges = ipTopologyGraph.Edges;
                ipTopologyEdges.Reset();
                ITopologyEdge ipTopologyEdge = ipTopologyEdges.Next();

                // Editing starts only after the graph is built. The new lines go into the scratch
                // line class under the shared helper.
                oEditSessionHelper.StartEditing(false);
                while (ipTopologyEdge != null)
                {
                    VFRUtilities.CheckContinue(ipTrackCancel, "");
                    //Only process edges which have not been visited. Since each geometric edge may have a left and right face.
                    if (ipTopologyEdge.Visited == false)
                    {
                        double dblLeftLowerLimit = 0.0d;
                        string sLeftFaceClassCode = "";
                        string sLeftUOM = "";
                        // Each side's parents are the Identity pieces on that side of the edge. A
                        // side with no parents keeps a lower limit of -999 and an empty class code
                        // and unit; the -999 later suppresses that side's label.
                        if (GetLowerLimitForEdge(iIdentityLowerLimitFieldIndex, iIdentityClassCodeFieldIndex, iIdentityUOMFieldIndex, ipTopologyEdge.get_LeftParents(true), out dblLeftLowerLimit, out sLeftFaceClassCode, out sLeftUOM))
                        {

                        }

                        double dblRightLowerLimit = 0.0;
                        string sRightFaceClassCode = "";
                        string sRightUOM = "";
                        if (GetLowerLimitForEdge(iIdentityLowerLimitFieldIndex, iIdentityClassCodeFieldIndex, iIdentityUOMFieldIndex, ipTopologyEdge.get_RightParents(true), out dblRightLowerLimit, out sRightFaceClassCode, out sRightUOM))
                        {

                        }

                        // Edges between sides with equal lowest lower limits get no line, even
                        // when their class codes differ. For example, 1200 on both sides is
                        // skipped.
                        if (dblLeftLowerLimit != dblRightLowerLimit)
                        {
                            //Create Features for E Symbology
                            if (sLeftFaceClassCode == "E" || sRightFaceClassCode == "E")
                            {
                                // Reached only when at least one side is class E. After the merge
                                // step every other class code is X, so this separates E boundaries
                                // from all others.
                                IGeometry ipGeometry = (ipTopologyEdge.Geometry as IClone).Clone() as IGeometry;
                                if (!ipGeometry.IsEmpty)
                                {
                                    // Edges wholly outside the projected AOI are skipped. Touching
                                    // or crossing edges are kept whole and are not clipped.
                                    if (!ipAOIBoundaryRO.Disjoint(ipGeometry))
                                    {
                                        IFeature ipScratchAirspaceLineFeature = ipScratchAirspaceLineFeatureClass.CreateFeature();

                                        //We do not get proper left and right side according to the rotation of geometry. If left is higher than right then reverse the values.
                                        if (dblLeftLowerLimit > dblRightLowerLimit)
                                        {
                                            // After this swap the lower limit is always on the
                                            // left. For example, left 1200 and right 700 become
                                            // left 700 and right 1200, and the curve is reversed
                                            // so each value stays on its true side. Class codes
                                            // are not swapped, because they were needed only for
                                            // the E test above.
                                            double dblTemp = dblLeftLowerLimit;
                                            dblLeftLowerLimit = dblRightLowerLimit;
                                            dblRightLowerLimit = dblTemp;

                                            string sTempUOM = sLeftUOM;
                                            sLeftUOM = sRightUOM;
                                            sRightUOM = sTempUOM;

                                            (ipGeometry as ICurve).ReverseOrientation();
                                        }

                                        // Negative values, such as the -999 no-face default, leave
                                        // the label field unset. A limit of 700 with unit SFC is
                                        // stored as '700||SFC', and tied units from
                                        // GetLowerLimitForEdge add further '||' parts.
                                        if (dblLeftLowerLimit >= 0.0)
                                        {
                                            ipScratchAirspaceLineFeature.set_Value(ipScratchAirspaceLineFieldIndexDictionary["LEFTLABEL_TXT"], string.Format("{0}||{1}", dblLeftLowerLimit, sLeftUOM));
                                        }
                                        if (dblRightLowerLimit >= 0.0)
                                        {
                                            ipScratchAirspaceLineFeature.set_Value(ipScratchAirspaceLineFieldIndexDictionary["RIGHTLABEL_TXT"], string.Format("{0}||{1}", dblRightLowerLimit, sRightUOM));
                                        }

                                        // The symbol uses the values after the swap, so the left
                                        // value passed here is the lower side.
                                        string sLineSymbolValue = GetLineSymbolValue(dblLeftLowerLimit, dblRightLowerLimit);
                                        ipScratchAirspaceLineFeature.set_Value(ipScratchAirspaceLineFieldIndexDictionary["LINESYMBOL_TXT"], sLineSymbolValue);
                                        // Z awareness is matched to the scratch line class before
                                        // the shape is assigned.
                                        SetZForGeometry(ref ipGeometry, blnScratchAirspaceLineIsZAware);
                                        ipScratchAirspaceLineFeature.Shape = ipGeometry;

                                        ipScratchAirspaceLineFeature.Store();
                                    }
                                }
                            }
                        }
                    }
                    // Next runs on every path, including skipped and visited edges, so the loop
                    // always advances.
                    ipTopologyEdge = ipTopologyEdges.Next();

                }
                oEditSessionHelper.StopEditing(true);
            }
            catch(Exception ex)
            {
                oEditSessionHelper.StopEditing(false);
                sFunctionName = ex.Message;
                throw;
            }

            return sFunctionName;
        }

        /// <summary>
        /// Picks a symbol name by testing conditions in a fixed order, so the first match wins. A
        /// zero limit on either side gives CLASS E (SURFACE). Otherwise 700 on either side gives
        /// magenta, left when the left is 700. Otherwise 18000 or more gives blue, with the side
        /// names swapped as the inline comments say. Otherwise a negative side gives blue, and
        /// anything else gives MSL. Examples: (0, 700) gives surface, (700, 18000) gives magenta
        /// left, (-999, 1200) gives blue right and (1200, 5000) gives MSL.
        /// </summary>
        private static string GetLineSymbolValue(double dblLeftLowerLimit, double dblRightLowerLimit)
        {
            string sSymbolName = "";

            if ((dblLeftLowerLimit == 0.0) || (dblRightLowerLimit == 0.0))
            {
                sSymbolName = c_strClassESurface;
            }
            else if ((dblLeftLowerLimit == 700.0) || (dblRightLowerLimit == 700.0))
            {
                if (dblLeftLowerLimit == 700.0)
                {
                    sSymbolName = c_strClassEMagentaLeft;
                }
                else
                {
                    sSymbolName = c_strClassEMagentaRight;
                }
            }
            else if ((dblLeftLowerLimit >= 18000.0) || (dblRightLowerLimit >= 18000.0))
            {
                if (dblLeftLowerLimit >= 18000.0)
                {
                    sSymbolName = c_strClassEBlueRight; //Rotated Right is considered Left
                }
                else
                {
                    sSymbolName = c_strClassEBlueLeft; //Rotated Left is considered Right
                }
            }
            else if (dblLeftLowerLimit < 0.0 || dblRightLowerLimit < 0.0)
            {
                // A negative value comes from a side with no face. The blue variant is chosen by
                // which side that is, using the same swapped naming as the 18000 branch.
                sSymbolName = (dblLeftLowerLimit < 0.0) ? c_strClassEBlueRight : c_strClassEBlueLeft;
            }

            else {
                sSymbolName = c_strMSLSymbol;
            }
            return sSymbolName;
        }

        /// <summary>
        /// Gets called from Main Engine
        /// </summary>
        /// <param name="sMapID_Txt"></param>
        /// <param name="ipScratchAirspaceLineDissolveFeatureClass"></param>
        /// <param name="ipToolResultStatisticCollection"></param>
        /// <returns></returns>
        private string TransferFeatures(string sMapID_Txt, IFeatureClass ipScratchAirspaceLineDissolveFeatureClass, IToolResultStatisticCollection ipToolResultStatisticCollection, ITrackCancel ipTrackCancel)
        {
            // Reconciles the dissolved scratch lines with the stored AirspaceLine rows for this
            // map id and preference, inside one edit session on the production workspace. Matching
            // rows are updated or counted as up to date, unmatched stored rows are deleted, and
            // the remaining scratch lines are inserted. AirspaceLine_C is kept in step through
            // MASTER_ID, and the same four counts are reported for both tables.
            string sFunctionName = "";

            //Get the field indices
            Dictionary<string, int> dictScratchAirspaceLinesFieldIndices = WorkspaceUtilities.GetFieldIndices(ipScratchAirspaceLineDissolveFeatureClass.Fields, new string[] { "LINESYMBOL_TXT", "LEFTLABEL_TXT", "RIGHTLABEL_TXT" }, true);
            // Field indices for the master and carto classes. The carto set adds the link and
            // display fields that are written on insert.
            Dictionary<string, int> dictMasterAirspaceLinesFieldIndices = WorkspaceUtilities.GetFieldIndices(m_ipAirspaceLineFeatureClass.Fields, new string[] { "LINESYMBOL_TXT", "LEFTLABEL_TXT", "RIGHTLABEL_TXT", "GFID", "MAPID_TXT", "PREFERENCE_TXT" }, true);
            Dictionary<string, int> dictMasterAirspaceLinesCartosFieldIndices = WorkspaceUtilities.GetFieldIndices(m_ipAirspaceLineCartoFeatureClass.Fields, new string[] { "LINESYMBOL_TXT", "LEFTLABEL_TXT", "RIGHTLABEL_TXT", "GFID", "MASTER_ID", "MAPID_TXT", "PREFERENCE_TXT", "ISVISIBLE", "CARTOMODIFIED_CODE"}, true);

            int iAddCount = 0;
            int iUpdateCount = 0;
            int iDeleteCount = 0;
            int iUptoDateCount = 0;

            // GFID of each updated master row, mapped to its new attributes. These are applied to
            // carto rows whose MASTER_ID matches.
            Dictionary<string, ClassESymbologyAttributes> dictAirspaceLineC_Update = new Dictionary<string, ClassESymbologyAttributes>();
            // GFIDs of deleted master rows. Carto rows with these MASTER_IDs are deleted.
            List<string> listAirspaceLineC_Delete = new List<string>();

            EditSessionHelper oEditSessionHelper = new EditSessionHelper(m_ipAirspaceLineFeatureClass);

            // OIDs of dissolved scratch lines already matched to a stored row. They are excluded
            // when new lines are inserted.
            List<int> listExistingAirspaceLines_OID = new List<int>();

            oEditSessionHelper.StartEditing(false);
            try
            {
                VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.ClassESymbol_UpdatingAirspaceLineMessage);
                //Update existing AirspaceLines
                IQueryFilter ipAirspaceLineQF = new QueryFilterClass();
                // Quotes in the map id are doubled so it stays one SQL literal, and a null map id
                // becomes an empty string. For example, AB'C becomes 'AB''C'.
                ipAirspaceLineQF.WhereClause = string.Format("{0} = '{1}' AND {2} = '{3}'", "MAPID_TXT", (sMapID_Txt ?? "").Replace("'", "''"), "PREFERENCE_TXT", c_strPreferenceName);

                // A non-recycling update cursor is used, so each stored row can be stored or
                // deleted in place while the scratch class is searched for it.
                IFeatureCursor ipAirspaceLinesCursor = m_ipAirspaceLineFeatureClass.Update(ipAirspaceLineQF, false);

                IFeature ipAirspaceLineFeature = ipAirspaceLinesCursor.NextFeature();

                while (ipAirspaceLineFeature != null)
                {
                    VFRUtilities.CheckContinue(ipTrackCancel, "");

                    IGeometry ipAirspaceLineGeometry = ipAirspaceLineFeature.ShapeCopy;
                    // The search filter is built from the stored line's shape, and the candidates
                    // found are then narrowed to exact geometric equality.
                    ISpatialFilter qfIdentityAirspaceLine = VFRUtilities.GetSpatialQueryFilter(ipAirspaceLineFeature.ShapeCopy, "");

                    //This can happen because points can overlay one another on the start and end of the path. We only update the first feature that we found.
                    string sMasterGFID = WorkspaceUtilities.GetValue<string>(ipAirspaceLineFeature, dictMasterAirspaceLinesFieldIndices["GFID"], null);

                    // A non-recycling search is used, so each candidate is a separate object that
                    // can be released after it is tested.
                    IFeatureCursor ipExistingAirspaceLinesFeatureCursor = ipScratchAirspaceLineDissolveFeatureClass.Search(qfIdentityAirspaceLine, false);
                    IFeature ipExistingAirspaceLinesFeature = ipExistingAirspaceLinesFeatureCursor.NextFeature();

                    bool blnExistingFeatureFound = false;
                    while (ipExistingAirspaceLinesFeature != null)
                    {
                        IGeometry ipExisingAirspaceLineGeometry = ipExistingAirspaceLinesFeature.ShapeCopy;
                        // IRelationalOperator.Equals tests spatial equality, not object identity.
                        // A stored line whose shape differs from every new dissolved line finds no
                        // equal candidate and is deleted below.
                        if (ipExisingAirspaceLineGeometry != null && ipExisingAirspaceLineGeometry is IRelationalOperator)
                        {
                            //We found a matching geometry and we should stop searching.
                            if ((ipExisingAirspaceLineGeometry as IRelationalOperator).Equals(ipAirspaceLineGeometry))
                            {
                                ClassESymbologyAttributes oClassESymbolAttributes = new ClassESymbologyAttributes();
                                if (UpdateAttributes(ipAirspaceLineFeature, ipExistingAirspaceLinesFeature, dictMasterAirspaceLinesFieldIndices, dictScratchAirspaceLinesFieldIndices, false, out oClassESymbolAttributes))
                                {
                                    ipAirspaceLineFeature.Store();

                                    // Only changed rows are queued for the carto update;
                                    // up-to-date rows leave their carto rows untouched.
                                    dictAirspaceLineC_Update.Add(sMasterGFID, oClassESymbolAttributes);

                                    ++iUpdateCount;
                                    blnExistingFeatureFound = true;
                                }
                                else
                                {
                                    ++iUptoDateCount;
                                    blnExistingFeatureFound = true;
                                }
                            }
                            else
                            {
                                // A candidate that is not equal is released and skipped, and the
                                // loop moves to the next candidate.
                                Marshal.ReleaseComObject(ipExistingAirspaceLinesFeature);
                                ipExistingAirspaceLinesFeature = null;
                                ipExistingAirspaceLinesFeature = ipExistingAirspaceLinesFeatureCursor.NextFeature();
                                continue; //We want to process next feature.
                            }
                        }

                        // Only the first equal candidate is used. Its OID is recorded, and the
                        // search for this stored row stops.
                        if (blnExistingFeatureFound)
                        {
                            listExistingAirspaceLines_OID.Add(ipExistingAirspaceLinesFeature.OID);
                        }
                        Marshal.ReleaseComObject(ipExistingAirspaceLinesFeature);
                        ipExistingAirspaceLinesFeature = null;
                        if (blnExistingFeatureFound)
                        {
                            break;
                        }
                        ipExistingAirspaceLinesFeature = ipExistingAirspaceLinesFeatureCursor.NextFeature();
                    }

                    //No matching line any more, so the existing AirspaceLine is obsolete.
                    if (!blnExistingFeatureFound)
                    {
                        // Deleting through the update cursor removes the stored row, and its GFID
                        // drives the carto deletion later.
                        ++iDeleteCount;
                        listAirspaceLineC_Delete.Add(sMasterGFID);
                        ipAirspaceLineFeature.Delete();
                    }

                    if (ipExistingAirspaceLinesFeatureCursor != null)
                    {
                        Marshal.ReleaseComObject(ipExistingAirspaceLinesFeatureCursor);
                        ipExistingAirspaceLinesFeatureCursor = null;
                    }

                    ipAirspaceLineFeature = ipAirspaceLinesCursor.NextFeature();
                }

                // Carto deletes and updates run after the loop, once every stored row has been
                // classified.
                DeleteAndUpdateAirspaceLineCartoFeatures(ipTrackCancel, dictMasterAirspaceLinesCartosFieldIndices, dictAirspaceLineC_Update, listAirspaceLineC_Delete);

                // Both insert cursors buffer their rows until Flush, so the flushes below must run
                // before the edit session stops.
                IFeatureCursor ipNewAirspaceLineCursor = m_ipAirspaceLineFeatureClass.Insert(true);
                IFeatureBuffer ipNewAirspaceLineFeatureBuffer = m_ipAirspaceLineFeatureClass.CreateFeatureBuffer();

                IFeatureCursor ipNewAirspaceLineCartoCursor = m_ipAirspaceLineCartoFeatureClass.Insert(true);
                IFeatureBuffer ipNewAirspaceLineCartoFeatureBuffer = m_ipAirspaceLineCartoFeatureClass.CreateFeatureBuffer();

                int iFeatureInsertCounter = 0;
                int iCartoFeatureInsertCounter = 0;

                //Create new AirspaceLines
                VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.ClassESymbol_CreatingNewAirspaceLineMessage);

                IQueryFilter ipQueryFilter = new QueryFilterClass();
                // An empty list gives an empty where clause, which selects every dissolved line.
                // Otherwise the matched OIDs are excluded, for example 'OBJECTID NOT IN (3,7)'.
                ipQueryFilter.WhereClause = (listExistingAirspaceLines_OID.Count == 0) ? "" : string.Format("{0} NOT IN ({1})", ipScratchAirspaceLineDissolveFeatureClass.OIDFieldName,
                                                                                                            string.Join<int>(",", listExistingAirspaceLines_OID.ToArray()));

                // This is a recycling cursor that reuses one feature object per row, so shapes are
                // taken with ShapeCopy.
                IFeatureCursor ipScratchAirspaceLineFeatureCursor = ipScratchAirspaceLineDissolveFeatureClass.Search(ipQueryFilter, true);
                IFeature ipScratchAirspaceLineFeature = ipScratchAirspaceLineFeatureCursor.NextFeature();
                while (ipScratchAirspaceLineFeature != null)
                {
                    VFRUtilities.CheckContinue(ipTrackCancel, "");

                    ++iAddCount;

                    // Each new master row gets a fresh GFID, along with the map id and the Class E
                    // preference that later runs select on.
                    ipNewAirspaceLineFeatureBuffer.set_Value(dictMasterAirspaceLinesFieldIndices["GFID"], GuidUtilities.ConvertStringToUID(System.Guid.NewGuid().ToString()).Value);
                    ipNewAirspaceLineFeatureBuffer.set_Value(dictMasterAirspaceLinesFieldIndices["MAPID_TXT"], sMapID_Txt);
                    ipNewAirspaceLineFeatureBuffer.set_Value(dictMasterAirspaceLinesFieldIndices["PREFERENCE_TXT"], c_strPreferenceName);

                    ClassESymbologyAttributes oClassESymbolAttributes = new ClassESymbologyAttributes();
                    // A forced update writes the three scratch values and returns them in
                    // oClassESymbolAttributes, whose symbol selects the carto rule id.
                    ClassESymbologyEngine.UpdateAttributes(ipNewAirspaceLineFeatureBuffer as IFeature, ipScratchAirspaceLineFeature, dictMasterAirspaceLinesFieldIndices, dictScratchAirspaceLinesFieldIndices, true, out oClassESymbolAttributes);

                    ipNewAirspaceLineFeatureBuffer.Shape = ipScratchAirspaceLineFeature.ShapeCopy;
                    ipNewAirspaceLineCursor.InsertFeature(ipNewAirspaceLineFeatureBuffer);


                    // The carto row gets its own GFID and links to its master row through
                    // MASTER_ID below. It is marked visible and unmodified.
                    ipNewAirspaceLineCartoFeatureBuffer.set_Value(dictMasterAirspaceLinesCartosFieldIndices["GFID"], GuidUtilities.ConvertStringToUID(System.Guid.NewGuid().ToString()).Value);
                    ipNewAirspaceLineCartoFeatureBuffer.set_Value(dictMasterAirspaceLinesCartosFieldIndices["MAPID_TXT"], sMapID_Txt);
                    ipNewAirspaceLineCartoFeatureBuffer.set_Value(dictMasterAirspaceLinesCartosFieldIndices["PREFERENCE_TXT"], c_strPreferenceName);
                    ipNewAirspaceLineCartoFeatureBuffer.set_Value(dictMasterAirspaceLinesCartosFieldIndices["ISVISIBLE"], 1);
                    ipNewAirspaceLineCartoFeatureBuffer.set_Value(dictMasterAirspaceLinesCartosFieldIndices["CARTOMODIFIED_CODE"], 0);
                    // The rule id is looked up by the upper-cased symbol name. The symbol names
                    // come from GetLineSymbolValue, which uses the dictionary keys.
                    ipNewAirspaceLineCartoFeatureBuffer.set_Value(m_iSymbologyFieldIndex, m_ipRepRuleDictionary[oClassESymbolAttributes.LineSymbol.ToUpper()]);
                    // Reads back the GFID that was just written to the master buffer.
                    ipNewAirspaceLineCartoFeatureBuffer.set_Value(dictMasterAirspaceLinesCartosFieldIndices["MASTER_ID"], ipNewAirspaceLineFeatureBuffer.get_Value(dictMasterAirspaceLinesFieldIndices["GFID"]));

                    //Update attributes and Geometry for carto
                    ClassESymbologyEngine.UpdateAttributes(ipNewAirspaceLineCartoFeatureBuffer as IFeature, ipScratchAirspaceLineFeature, dictMasterAirspaceLinesCartosFieldIndices, dictScratchAirspaceLinesFieldIndices, true, out oClassESymbolAttributes);

                    ipNewAirspaceLineCartoFeatureBuffer.Shape = ipScratchAirspaceLineFeature.ShapeCopy;
                    // The master and carto counters run in step because each loop pass inserts one
                    // row of each.
                    ipNewAirspaceLineCartoCursor.InsertFeature(ipNewAirspaceLineCartoFeatureBuffer);



                    //Maintaining the correct counts for the interval.
                    if (iFeatureInsertCounter++ > 999)
                    {
                        // Each counter is compared before it increments, so a flush happens after
                        // every 1001 inserts. Values 0 to 999 pass; the 1001st insert sees 1000,
                        // flushes and resets to 0.
                        ipNewAirspaceLineCursor.Flush();
                        iFeatureInsertCounter = 0;
                    }

                    if (iCartoFeatureInsertCounter++ > 999)
                    {
                        ipNewAirspaceLineCartoCursor.Flush();
                        iCartoFeatureInsertCounter = 0;
                    }


                    ipScratchAirspaceLineFeature = ipScratchAirspaceLineFeatureCursor.NextFeature(); 
                }
                // Flushes the last partial batch; the counter is zero only when the final insert
                // had just triggered a flush.
                if (iFeatureInsertCounter != 0)
                {
                    ipNewAirspaceLineCursor.Flush();
                    iFeatureInsertCounter = 0;
                }
                if (iCartoFeatureInsertCounter != 0)
                {
                    ipNewAirspaceLineCartoCursor.Flush();
                    iCartoFeatureInsertCounter = 0;
                }

                Marshal.ReleaseComObject(ipNewAirspaceLineFeatureBuffer);
                Marshal.ReleaseComObject(ipNewAirspaceLineCursor);

                // Saves the master and carto changes together, since both classes come from the
                // workspace whose edit session was opened here.
                oEditSessionHelper.StopEditing(true);

                // The same add, update, delete and up-to-date counts are reported for the master
                // table and the carto table.
                AddStatistics(ipToolResultStatisticCollection, sMapID_Txt, WorkspaceUtilities.GetDatasetLessUser(m_ipAirspaceLineFeatureClass as IDataset), iAddCount, iUpdateCount, iDeleteCount, iUptoDateCount);
                AddStatistics(ipToolResultStatisticCollection, sMapID_Txt, WorkspaceUtilities.GetDatasetLessUser(m_ipAirspaceLineCartoFeatureClass as IDataset), iAddCount, iUpdateCount, iDeleteCount, iUptoDateCount);
  
           
            }
            catch (Exception ex)
            {
                // On failure all master and carto edits are discarded and the exception goes back
                // to SymbolizeFeatures.
                oEditSessionHelper.StopEditing(false);
                sFunctionName = ex.Message;
                throw;
            }
      
            return sFunctionName;

        }

        /// <summary>
        /// Applies the queued carto changes: first the deletions by MASTER_ID, then the attribute
        /// updates. Each list goes through WorkspaceUtilities.Split with 999, and one IN clause is
        /// built per resulting sublist.
        /// </summary>
        private void DeleteAndUpdateAirspaceLineCartoFeatures(ITrackCancel ipTrackCancel, Dictionary<string, int> ipAirspaceLineCartoFieldIndexDictionary, Dictionary<string, ClassESymbologyAttributes> ipUpdateAirspaceLineCDictionary, List<string> ipDeleteAirspaceLineCList)
        {
            VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.ClassESymbol_DeletingObsoleteMessage);
            //Delete existing no longer needed AirspaceLines
            if (ipDeleteAirspaceLineCList.Count > 0)
            {
                List<List<string>> splitList = WorkspaceUtilities.Split(ipDeleteAirspaceLineCList, 999);
                foreach (List<string> recList in splitList)
                {
                    // Each GFID becomes a quoted literal with its quotes doubled, and the literals
                    // are joined by commas, for example 'A','B'.
                    string sRecordList = string.Join(",", recList.Select(o => string.Format("'{0}'", (o ?? "").Replace("'", "''"))).ToArray());
                    IQueryFilter ipAirspaceLinesQF_Delete = new QueryFilterClass();
                    // DeleteSearchedRows removes all matching carto rows in one call per sublist.
                    ipAirspaceLinesQF_Delete.WhereClause = string.Format("{0} IN ({1})", "MASTER_ID", sRecordList);
                    (m_ipAirspaceLineCartoFeatureClass as ITable).DeleteSearchedRows(ipAirspaceLinesQF_Delete);
                }
            }

            //Update exisitng AIRSPACELINE_C
            VFRUtilities.CheckContinue(ipTrackCancel, AeronauticalEngine.ClassESymbol_UpdatingAirspaceLineCartoMessage);
            if (ipUpdateAirspaceLineCDictionary.Count > 0)
            {
                VFRUtilities.CheckContinue(ipTrackCancel,"");
                // The GFID keys are chunked the same way as the deletions; the attributes are
                // still looked up in the full dictionary.
                List<List<string>> splitList = WorkspaceUtilities.Split(ipUpdateAirspaceLineCDictionary.Select(o => o.Key).ToList(), 999);
                foreach (List<string> recList in splitList)
                {
                    VFRUtilities.CheckContinue(ipTrackCancel, "");
                    UpdateAirspaceLineCartos(ipAirspaceLineCartoFieldIndexDictionary, ipUpdateAirspaceLineCDictionary, recList, ipTrackCancel);
                }
            }

        }

        /// <summary>
        /// Updates one chunk. It selects the carto rows whose MASTER_ID is in the chunk and
        /// overwrites their labels, symbol and rule id from the queued attributes; a row whose
        /// MASTER_ID is not a key is left unchanged.
        /// </summary>
        private void UpdateAirspaceLineCartos(Dictionary<string, int> ipAirspaceLineCartoFieldIndexDictionary, Dictionary<string, ClassESymbologyAttributes> ipUpdateAirspaceLineCDictionary, List<string> oRecordList, ITrackCancel ipTrackCancel)
        {
            string sRecordList = string.Join(",", oRecordList.Select(o => string.Format("'{0}'", (o ?? "").Replace("'", "''"))).ToArray());
            IQueryFilter ipAirspaceLineCUpdateQF = new QueryFilterClass();
            ipAirspaceLineCUpdateQF.WhereClause = string.Format("{0} IN ({1})", "MASTER_ID", sRecordList);

            IFeatureCursor ipAirspaceLineCUpdateCursor = m_ipAirspaceLineCartoFeatureClass.Update(ipAirspaceLineCUpdateQF, false);
            IFeature ipAirspaceLineCFeature = ipAirspaceLineCUpdateCursor.NextFeature();
            while (ipAirspaceLineCFeature != null)
            {
                VFRUtilities.CheckContinue(ipTrackCancel, "");
                // The read uses an empty-string fallback, so a carto row without a MASTER_ID value
                // fails the ContainsKey test below.
                string sMasterID = WorkspaceUtilities.GetValue<string>(ipAirspaceLineCFeature, ipAirspaceLineCartoFieldIndexDictionary["MASTER_ID"], "");
                if (ipUpdateAirspaceLineCDictionary.ContainsKey(sMasterID))
                {
                    ClassESymbologyAttributes oClassESymbolAttributes = ipUpdateAirspaceLineCDictionary[sMasterID];
                    ipAirspaceLineCFeature.set_Value(ipAirspaceLineCartoFieldIndexDictionary["LEFTLABEL_TXT"], oClassESymbolAttributes.LeftLabel);
                    ipAirspaceLineCFeature.set_Value(ipAirspaceLineCartoFieldIndexDictionary["RIGHTLABEL_TXT"], oClassESymbolAttributes.RightLabel);
                    ipAirspaceLineCFeature.set_Value(ipAirspaceLineCartoFieldIndexDictionary["LINESYMBOL_TXT"], oClassESymbolAttributes.LineSymbol);
                    ipAirspaceLineCFeature.set_Value(m_iSymbologyFieldIndex, m_ipRepRuleDictionary[oClassESymbolAttributes.LineSymbol.ToUpper()]);
                    ipAirspaceLineCFeature.Store();
                }
                // Each feature's wrapper is released before the cursor moves on.
                if (ipAirspaceLineCFeature != null && Marshal.IsComObject(ipAirspaceLineCFeature))
                {
                    Marshal.ReleaseComObject(ipAirspaceLineCFeature);
                    ipAirspaceLineCFeature = null;
                }
                ipAirspaceLineCFeature = ipAirspaceLineCUpdateCursor.NextFeature();
            }

            // The query filter and cursor are released once the chunk is done.
            if (ipAirspaceLineCUpdateQF != null && Marshal.IsComObject(ipAirspaceLineCUpdateQF)) 
            {
                Marshal.ReleaseComObject(ipAirspaceLineCUpdateQF);
                ipAirspaceLineCUpdateQF = null;
            }
            if (ipAirspaceLineCUpdateCursor != null && Marshal.IsComObject(ipAirspaceLineCUpdateCursor))
            {
                Marshal.ReleaseComObject(ipAirspaceLineCUpdateCursor);
                ipAirspaceLineCUpdateCursor = null;
            }

        }

        #endregion Main Engine Methods

        #region Small Methods

        /// <summary>
        /// Builds one statistic for one table, grouped by map id, holding the four counts. When the
        /// collection is null, the statistic is built but not added anywhere.
        /// </summary>
        private static void AddStatistics(IToolResultStatisticCollection ipToolResultStatisticCollection, string sMapid_Txt, string sTableName, int iAdds, int iUpdated, int iDeletes, int iUptoDate)
        {
            IToolResultStatistic ipToolResultStatistic = new ToolResultStatisticClass();
            ipToolResultStatistic.GroupKeyword = sMapid_Txt;
            ipToolResultStatistic.LayerName = sTableName;
            IPropertySet ipPropertySet = new PropertySetClass();
            ipPropertySet.SetProperty(AeronauticalEngine.TRSFeaturesCreated, iAdds);
            ipPropertySet.SetProperty(AeronauticalEngine.TRSFeaturesUpdated, iUpdated);
            ipPropertySet.SetProperty(AeronauticalEngine.TRSFeaturesDeleted, iDeletes);
            ipPropertySet.SetProperty(AeronauticalEngine.TRSFeaturesUptodate, iUptoDate);
            ipToolResultStatistic.PropertySet = ipPropertySet;

            if (ipToolResultStatisticCollection != null)
            {
                ipToolResultStatisticCollection.Add(ipToolResultStatistic);
            }
        }

        /// <summary>
        /// Copies LINESYMBOL_TXT, LEFTLABEL_TXT and RIGHTLABEL_TXT from the scratch feature into
        /// the target and returns whether it wrote them. With blnForceUpdate it always writes and
        /// returns true. Otherwise it compares all three values and writes only if any of them
        /// differs. The out value always holds the scratch values, whether or not they were
        /// written. All reads pass an empty-string fallback to GetValue.
        /// </summary>
        private static bool UpdateAttributes(IFeature ipAirspaceLineFeature, IFeature ipScratchFeature, Dictionary<string, int> oMasterFieldIndices, Dictionary<string, int> oScratchFieldIndices, bool blnForceUpdate, out ClassESymbologyAttributes oClassESymbolAttributes)
        {
            bool blnUpdateFlag = blnForceUpdate;

            //New attributes from Editable feature
            string sScratchLineSymbol = WorkspaceUtilities.GetValue<string>(ipScratchFeature, oScratchFieldIndices["LINESYMBOL_TXT"], "");
            string sScratchLeftLabel = WorkspaceUtilities.GetValue<string>(ipScratchFeature, oScratchFieldIndices["LEFTLABEL_TXT"], "");
            string sScratchRightLabel = WorkspaceUtilities.GetValue<string>(ipScratchFeature, oScratchFieldIndices["RIGHTLABEL_TXT"], "");

            oClassESymbolAttributes.LineSymbol = sScratchLineSymbol;
            oClassESymbolAttributes.LeftLabel = sScratchLeftLabel;
            oClassESymbolAttributes.RightLabel = sScratchRightLabel;

            //Old attributes from data feature
            if (!blnForceUpdate)
            {
                string sMasterLineSymbol = WorkspaceUtilities.GetValue<string>(ipAirspaceLineFeature, oMasterFieldIndices["LINESYMBOL_TXT"], "");
                string sMasterLeftLabel = WorkspaceUtilities.GetValue<string>(ipAirspaceLineFeature, oMasterFieldIndices["LEFTLABEL_TXT"], "");
                string sMasterRightLabel = WorkspaceUtilities.GetValue<string>(ipAirspaceLineFeature, oMasterFieldIndices["RIGHTLABEL_TXT"], "");

                //compare old vs new
                if (sMasterLineSymbol == sScratchLineSymbol)
                {
                    if (sMasterLeftLabel == sScratchLeftLabel && sMasterRightLabel == sScratchRightLabel)
                    {
                        blnUpdateFlag = false;
                    }
                    else
                    {
                        blnUpdateFlag = true;
                    }
                }
                else
                {
                    blnUpdateFlag = true;
                }
            }

            //Update
            if (blnUpdateFlag)
            {
                ipAirspaceLineFeature.set_Value(oMasterFieldIndices["LINESYMBOL_TXT"], sScratchLineSymbol);
                ipAirspaceLineFeature.set_Value(oMasterFieldIndices["LEFTLABEL_TXT"], sScratchLeftLabel);
                ipAirspaceLineFeature.set_Value(oMasterFieldIndices["RIGHTLABEL_TXT"], sScratchRightLabel);

            }
            return blnUpdateFlag;
        }

        /// <summary>
        /// Assumption: We have lower limit as positive only with 0.0. We don't have lower limit as -99 as we have filtered only the valid ones.
        /// </summary>
        /// <param name="iIdentityLowerLimitFieldIndex"></param>
        /// <param name="iIdentityClassCodeFieldIndex"></param>
        /// <param name="ipEnumTopologyParent"></param>
        /// <param name="dblLowerLimit"></param>
        /// <param name="sClassCode"></param>
        /// <returns></returns>
        private static bool GetLowerLimitForEdge(int iIdentityLowerLimitFieldIndex, int iIdentityClassCodeFieldIndex, int iIdentityUOMFieldIndex, IEnumTopologyParent ipEnumTopologyParent, out double dblLowerLimit, out string sClassCode, out string sUOM)
        {
            // Reduces the faces on one side of an edge to one value: the smallest lower limit
            // among them, and the units of every face at that limit joined by '||'. The class code
            // is E if any face is E, else the last face's code. For example, faces (1200, SFC, X)
            // then (700, MSL, E) give 700, 'MSL' and E; faces (700, SFC) and (700, MSL) give 700
            // and 'SFC||MSL'. With no faces it returns false, -999, an empty code and an empty
            // unit.
            sUOM = "";
            dblLowerLimit = -999.0;
            bool blnNoBoundaryFace = false;
            ipEnumTopologyParent.Reset();
            esriTopologyParent esriTopologyParent = ipEnumTopologyParent.Next();
            sClassCode = "";
            List<string> sUOMList = new List<string>();
            // The enumerator signals its end with a parent whose feature class is null.
            while (esriTopologyParent.m_pFC != null)
            {
                //Get next attribute
                IFeature ipAirspaceFeature = esriTopologyParent.m_pFC.GetFeature(esriTopologyParent.m_FID);
                double dblNewLowerLimit = WorkspaceUtilities.GetValue<double>(ipAirspaceFeature, iIdentityLowerLimitFieldIndex);
                string sNewClassCode = WorkspaceUtilities.GetValue<string>(ipAirspaceFeature, iIdentityClassCodeFieldIndex);
                string sNewUOM = WorkspaceUtilities.GetValue<string>(ipAirspaceFeature, iIdentityUOMFieldIndex);

                if (!blnNoBoundaryFace)
                {
                    sClassCode = sNewClassCode;
                    dblLowerLimit = dblNewLowerLimit;
                    sUOMList.Add(sNewUOM);

                    blnNoBoundaryFace = true;
                }
                else
                {
                    // A lower face replaces the unit list, an equal face adds its unit once, and a
                    // higher face is ignored.
                    if (dblNewLowerLimit < dblLowerLimit)
                    {
                        dblLowerLimit = dblNewLowerLimit;
                        sUOMList.Clear();
                        sUOMList.Add(sNewUOM);
                    }
                    else if (dblNewLowerLimit == dblLowerLimit)
                    {
                        if (!sUOMList.Contains(sNewUOM))
                        {
                            sUOMList.Add(sNewUOM);
                        }
                    }
                }

                //Class code consideration for E. Even if there is a single E then it is E.
                if (sClassCode != "E")//We only care when it becomes E or always remains E
                {
                    sClassCode = sNewClassCode;
                }
                esriTopologyParent = ipEnumTopologyParent.Next();
            }


            sUOM = string.Join("||", sUOMList.ToArray());
            return blnNoBoundaryFace;
        }

        /// <summary>
        /// Uses union method to create unique features
        /// </summary>
        /// <param name="ipSourceFeatureClass"></param>
        /// <param name="ipScratchAirspaceFeatureClass"></param>
        /// <param name="iScratchAirspaceLowerLimitFieldIndex"></param>
        /// <param name="iScratchAirspaceClassCodeFieldIndex"></param>
        /// <param name="ipAirspaceQueryFilter"></param>
        /// <param name="blnScratchAirspaceIsZAware"></param>
        private void CopyFeaturesToScratch(IFeatureClass ipSourceFeatureClass, IFeatureClass ipScratchAirspaceFeatureClass, int iScratchAirspaceLowerLimitFieldIndex, int iScratchAirspaceClassCodeFieldIndex, int iScratchAirspaceUOMFieldIndex, ISpatialFilter ipAirspaceQueryFilter, bool blnScratchAirspaceIsZAware, ITrackCancel ipTrackCancel)
        {
            // Groups the source shapes that match the filter by lower limit and unit, separately
            // for class E and for all other classes. It then writes one merged feature per group
            // to the scratch Airspace class, with class code E or X. For example, two E areas at
            // 700 SFC form one '700_SFC' group and become one unioned feature.
            IFeatureCursor ipAirspaceFeatureCursor = ipSourceFeatureClass.Search(ipAirspaceQueryFilter, true);
            IFeature ipAirspaceFeature = ipAirspaceFeatureCursor.NextFeature();
            // Field indices are looked up for each source, since Airspace and AirspaceArea each
            // have their own schema.
            int iAirspaceLowerLimitFieldIndex = ipSourceFeatureClass.FindField("DISTVERTLOWER_VAL");
            int iClassCodeFieldIndex = ipSourceFeatureClass.FindField("CLASS_CODE");
            int iUOMFieldIndex = ipSourceFeatureClass.FindField("DISTVERTLOWER_CODE");

            Dictionary<string, IFBGeometryCollection> dblLowerLimit_GeometryCollectionDictionary = new Dictionary<string, IFBGeometryCollection>();
            Dictionary<string, IFBGeometryCollection> nonEdblLowerLimit_GeometryCollectionDictionary = new Dictionary<string, IFBGeometryCollection>();
            while (ipAirspaceFeature != null)
            {
                VFRUtilities.CheckContinue(ipTrackCancel, "");
                // The fallbacks passed to GetValue are 0.0, E and SFC. A source without a class
                // code field or unit field treats every feature as E or SFC.
                double dblNewLowerLimit = WorkspaceUtilities.GetValue<double>(ipAirspaceFeature, iAirspaceLowerLimitFieldIndex, 0.0);
                string sNewClassCode = (iClassCodeFieldIndex >= 0) ? WorkspaceUtilities.GetValue<string>(ipAirspaceFeature, iClassCodeFieldIndex, "E") : "E";
                string sNewUOM = (iUOMFieldIndex >= 0) ? WorkspaceUtilities.GetValue<string>(ipAirspaceFeature, iUOMFieldIndex, "SFC") : "SFC";

                // Only the exact code E counts as E; B, C, D and any other code go to the non-E
                // groups.
                if (sNewClassCode == "E")
                {

                    AddToLowerLimitDictionary(ipAirspaceFeature, dblLowerLimit_GeometryCollectionDictionary, dblNewLowerLimit, sNewUOM);
                }
                else
                {
                    AddToLowerLimitDictionary(ipAirspaceFeature, nonEdblLowerLimit_GeometryCollectionDictionary, dblNewLowerLimit, sNewUOM);
                }
                ipAirspaceFeature = ipAirspaceFeatureCursor.NextFeature();
            }

            //For dictionary of E's do a union
            CreateUnionFeatures(ipScratchAirspaceFeatureClass, "E", iScratchAirspaceLowerLimitFieldIndex, iScratchAirspaceClassCodeFieldIndex, iScratchAirspaceUOMFieldIndex, blnScratchAirspaceIsZAware, dblLowerLimit_GeometryCollectionDictionary, ipTrackCancel);

            //Treat all non E's as X and do a union on it.
            CreateUnionFeatures(ipScratchAirspaceFeatureClass, "X", iScratchAirspaceLowerLimitFieldIndex, iScratchAirspaceClassCodeFieldIndex, iScratchAirspaceUOMFieldIndex, blnScratchAirspaceIsZAware, nonEdblLowerLimit_GeometryCollectionDictionary, ipTrackCancel);

        }

        /// <summary>
        /// Writes one scratch feature per group key, splitting the key back into lower limit and
        /// unit. '700_SFC' gives 700 and 'SFC', '700_' gives 700 and an empty unit, and a unit
        /// containing '_' is rejoined intact. Groups of more than one shape are unioned, and a
        /// single shape is copied as it is.
        /// </summary>
        private void CreateUnionFeatures(IFeatureClass ipScratchAirspaceFeatureClass, string sClassCode, int iScratchAirspaceLowerLimitFieldIndex, int iScratchAirspaceClassCodeFieldIndex, int iScratchAirspaceUOMFieldIndex, bool blnScratchAirspaceIsZAware, Dictionary<string, IFBGeometryCollection> ipLowerLimit_GeometryCollection, ITrackCancel ipTrackCancel)
        {
            IFBTopologyOperator ipFBTopologyOperator = new FBTopologyOperatorClass();
            foreach (KeyValuePair<string, IFBGeometryCollection> kvLowerLimit_GeometryCollection in ipLowerLimit_GeometryCollection)
            {
                List<string> sLimitValues = kvLowerLimit_GeometryCollection.Key.Split("_".ToCharArray()).ToList();
                double dblLimit = (string.IsNullOrEmpty(sLimitValues[0])) ? 0 : System.Convert.ToDouble(sLimitValues[0]);
                string sUOM = (sLimitValues.Count == 1) ? "" : string.Join("_", sLimitValues.Skip(1).ToArray());
                VFRUtilities.CheckContinue(ipTrackCancel, "");
                if (kvLowerLimit_GeometryCollection.Value.Count > 1)
                {
                    // Union merges every shape in the group into one geometry, so overlapping
                    // areas at the same limit and unit become one area for FeatureToPolygon and
                    // the topology.
                    IFBGeometry ipFBGeometry = ipFBTopologyOperator.Union(kvLowerLimit_GeometryCollection.Value, false);
                    VFRUtilities.CheckContinue(ipTrackCancel, "");
                    IFeature ipAirspaceFeature = ipScratchAirspaceFeatureClass.CreateFeature();
                    ipAirspaceFeature.set_Value(iScratchAirspaceLowerLimitFieldIndex, dblLimit);
                    ipAirspaceFeature.set_Value(iScratchAirspaceClassCodeFieldIndex, sClassCode);
                    ipAirspaceFeature.set_Value(iScratchAirspaceUOMFieldIndex, sUOM);
                    ipAirspaceFeature.Shape = ipFBGeometry.Shape;
                    ipAirspaceFeature.Store();
                }
                else
                {
                    IFeature ipAirspaceFeature = ipScratchAirspaceFeatureClass.CreateFeature();
                    ipAirspaceFeature.set_Value(iScratchAirspaceLowerLimitFieldIndex, dblLimit);
                    ipAirspaceFeature.set_Value(iScratchAirspaceClassCodeFieldIndex, sClassCode);
                    ipAirspaceFeature.set_Value(iScratchAirspaceUOMFieldIndex, sUOM);
                    ipAirspaceFeature.Shape = kvLowerLimit_GeometryCollection.Value.GetFBGeometry(0).ShapeCopy;
                    ipAirspaceFeature.Store();
                }
            }
        }

        /// <summary>
        /// Appends a copy of the feature's shape to the collection for the key '{limit}_{unit}',
        /// creating the collection on first use. For example, 1200 and MSL give '1200_MSL'.
        /// </summary>
        private static void AddToLowerLimitDictionary(IFeature ipAirspaceFeature, Dictionary<string, IFBGeometryCollection> ipLowerLimit_GeometryCollection, double dblLowerLimit, string sUOM)
        {
            string sLimit = string.Format("{0}_{1}", dblLowerLimit, sUOM);
            if (!ipLowerLimit_GeometryCollection.ContainsKey(sLimit))
            {
                ipLowerLimit_GeometryCollection[sLimit] = new FBGeometryCollectionClass();
            }
            IFBGeometry ipTempFBGeometry = new FBGeometryClass();
            ipTempFBGeometry.Shape = ipAirspaceFeature.ShapeCopy;
            ipLowerLimit_GeometryCollection[sLimit].Add(ipTempFBGeometry);
            // Releases this method's runtime wrapper of the temporary geometry after it has been
            // added to the collection.
            if (ipTempFBGeometry != null && Marshal.IsComObject(ipTempFBGeometry))
            {
                Marshal.ReleaseComObject(ipTempFBGeometry);
                ipTempFBGeometry = null;
            }
        }

        /// <summary>
        /// Makes the geometry's Z awareness match the target class. For a Z-aware class, a geometry
        /// without Zs gets a constant Z of 0; for a class that is not Z-aware, the geometry's Zs
        /// are dropped. The geometry is changed in place.
        /// </summary>
        private void SetZForGeometry(ref IGeometry ipGeometry, bool blnIsZAware)
        {
            if (blnIsZAware)
            {
                if (!(ipGeometry as IZAware).ZAware)
                {
                    (ipGeometry as IZAware).ZAware = true;
                    (ipGeometry as IZ).SetConstantZ(0);
                }
            }
            else
            {
                if ((ipGeometry as IZAware).ZAware)
                {
                    (ipGeometry as IZAware).DropZs();
                    (ipGeometry as IZAware).ZAware = false;
                }
            }
        }

        #endregion Small Methods

        #region Subset Methods

        /// <summary>
        /// Creates a topology named TopoClassName in the feature dataset, adds the one parent class
        /// and validates it over the AOI envelope so its cache graph can be built. The class is
        /// added with weight 5, XY rank 1 and Z rank 1.
        /// </summary>
        private static ITopology CreateTopo(IFeatureDataset pFeatDataset, IFeatureClass pParentClass, double pTolerance, string TopoClassName, IGeometry ipAOIGeometry)
        {
            ITopology ipTopology = null;

            IDataset pDataset = pFeatDataset as IDataset;
            ITopologyContainer pTopologyContainer = pDataset as ITopologyContainer;

            // The cluster tolerance is the dataset's default cluster tolerance times 1000. For
            // example, a default of 0.000001 gives 0.001.
            pTolerance = pTopologyContainer.DefaultClusterTolerance * 1000;

            ipTopology = pTopologyContainer.CreateTopology(TopoClassName, pTolerance, -1, string.Empty);

            IFeatureClassContainer pFeatClassContainer = pFeatDataset as IFeatureClassContainer;

            ipTopology.AddClass(pParentClass, 5, 1, 1, false);
            ipTopology.ValidateTopology(ipAOIGeometry.Envelope);
            return ipTopology;
        }

        /// <summary>
        /// Finds the representation named AIRSPACELINE_C_CLASSE_REP on the feature class. It
        /// returns null when the representation workspace extension is absent, when the class has
        /// no representations, or when no name matches. Names are compared on their last
        /// dot-separated part in upper case, so a qualified name such as
        /// 'DB.OWNER.AirspaceLine_C_ClassE_Rep' matches.
        /// </summary>
        private IRepresentationClass GetRepresentationClass(IFeatureClass ipFeatureClass)
        {
            IRepresentationClass ipRepresentationClass = null;
            IWorkspaceExtensionManager ipWorkspaceExtensionManager = (ipFeatureClass as IDataset).Workspace as IWorkspaceExtensionManager;
            IUID ipUID = new UIDClass();
            // The workspace extension found by this UID is used only if it supports
            // IRepresentationWorkspaceExtension; otherwise the method returns null.
            ipUID.Value = "{FD05270A-8E0B-4823-9DEE-F149347C32B6}";
            IRepresentationWorkspaceExtension ipRepresentationWorkspaceExtension = ipWorkspaceExtensionManager.FindExtension(ipUID as UID) as IRepresentationWorkspaceExtension;
            if (ipRepresentationWorkspaceExtension == null)
            {
                return ipRepresentationClass;
            }

            if (!ipRepresentationWorkspaceExtension.get_FeatureClassHasRepresentations(ipFeatureClass))
            {
                return ipRepresentationClass;
            }

            IEnumDatasetName ipEnumDatasetName = ipRepresentationWorkspaceExtension.get_FeatureClassRepresentationNames(ipFeatureClass);
            ipEnumDatasetName.Reset();
            IDatasetName ipDatasetName = ipEnumDatasetName.Next();
            while (ipDatasetName != null)
            {
                List<string> slist = ipDatasetName.Name.Split(".".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
                string sName = slist[slist.Count - 1];
                if (sName.ToUpper() == c_strRepresentationClassName)
                {
                    ipRepresentationClass = (ipDatasetName as IName).Open() as IRepresentationClass;
                    break;
                }
                ipDatasetName = ipEnumDatasetName.Next();
            }

            return ipRepresentationClass;
        }

        /// <summary>
        /// Loads the rule ids and reports problems as text: either a missing representation, or the
        /// names of rules still at -1. Rule ids come from the coded value domain on the
        /// representation's rule-id field. Each coded name, upper-cased, that is a key of
        /// m_ipRepRuleDictionary gets that code's value; for example, a name 'Class E Blue Left'
        /// with value 4 sets CLASS E BLUE LEFT to 4.
        /// </summary>
        private string ValidateRepresentation()
        {
            IRepresentationClass ipRepresentationClass = GetRepresentationClass(m_ipAirspaceLineCartoFeatureClass);
            if (ipRepresentationClass == null)
            {
                return string.Format(AeronauticalEngine.ClassESymbol_RepresentationNotFound, c_strRepresentationClassName);
            }


            ICodedValueDomain ipCodedValueDomain = m_ipAirspaceLineCartoFeatureClass.Fields.get_Field(ipRepresentationClass.RuleIDFieldIndex).Domain as ICodedValueDomain;
            // The index is set even when the check for missing rules later fails.
            m_iSymbologyFieldIndex = ipRepresentationClass.RuleIDFieldIndex;

            // Without a coded value domain no rule id is loaded, so on a fresh instance all six
            // names are reported as missing.
            if (ipCodedValueDomain != null)
            {
                for (int iCodeIndex = 0; iCodeIndex < ipCodedValueDomain.CodeCount; iCodeIndex++)
                {
                    string sCode = ipCodedValueDomain.get_Name(iCodeIndex);

                    if (m_ipRepRuleDictionary.ContainsKey(sCode.ToUpper()))
                    {
                        m_ipRepRuleDictionary[sCode.ToUpper()] = (int)ipCodedValueDomain.get_Value(iCodeIndex);
                    }
                }
            }
            
            string sRepresentationMissingRules = "";
            
            // The missing rule names are joined one per line and placed into the
            // ClassESymbol_RulesMissing message.
            if (m_ipRepRuleDictionary.Where(kv => kv.Value < 0).Count() > 0)
            {
                IEnumerable<string> enumerator = m_ipRepRuleDictionary.Where(kv => kv.Value < 0).Select(kv => kv.Key);
                sRepresentationMissingRules = string.Join(Environment.NewLine,enumerator.ToArray());
            }
            if (!string.IsNullOrEmpty(sRepresentationMissingRules))
            {
                sRepresentationMissingRules.TrimEnd(",".ToCharArray());
                return string.Format(AeronauticalEngine.ClassESymbol_RulesMissing, Environment.NewLine, sRepresentationMissingRules);
            }

            return "";
        }


        #endregion Subset Methods

        #endregion Public Methods
    }
}
