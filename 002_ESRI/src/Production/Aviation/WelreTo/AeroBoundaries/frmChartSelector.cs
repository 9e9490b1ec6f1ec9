/*
 * Builds air boundary lines for each chart instance checked in the tree. A topology is built over
 * scratch boundary areas and each shared edge is walked once. The areas on the two sides of an
 * edge yield a left label, a right label, an fc_subtype symbology code and a HasADIZ value. The
 * edge is then inserted into a scratch line class and later copied to production. The older route
 * uses per-side dictionaries and Utilities helpers; the newer one uses AirBoundaryArea_Line_Helper
 * objects, a dissolve step and a merge option. Both share m_pCatInstance, the static ADIZ flags on
 * Utilities and one statistics dialog shown at the end.
 */
using Infragistics.Win.UltraWinEditors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geoprocessing;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;

using ESRI.Production.Aeronautical.Desktop;
using ESRI.Production.Aeronautical.Desktop.Foundation.Forms;
using ESRI.Production.Aeronautical.Desktop.Forms;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.PCat;
using ESRI.Production.Engine;
using ESRI.Production.Desktop;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Aeronautical.Desktop.Aeronautical.SummaryTables;
using ESRI.Production.Aviation.WelreTo.Properties;

namespace ESRI.Production.Aviation.WelreTo.AeroBoundaries
{
    /// <summary>
    /// Exposed to COM under a fixed GUID. ClassInterfaceType.None means no class interface is
    /// generated automatically, so COM clients reach the form only through interfaces it
    /// implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("2E6EE31A-6D6B-4CB2-8A2E-DB04386046A7")]
    public class frmChartSelector : AeroProductBaseDialog
    {
        private const string m_c_sSectorDelimiter = "/";
        private const string m_c_sICAODelimiter = "/";
        private const string m_c_sTypeDelimiter = "/";
        private const string m_c_sNameDelimiter = "/";

        /// <summary>
        /// Chart instance currently being processed. Both create routes assign it at the start of
        /// each loop pass, and Form_GetMapID and CreateTopo read it, so after a run it holds the
        /// last instance reached.
        /// </summary>
        public IPCatInstance m_pCatInstance;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Cluster tolerance text, read and validated again for each instance. The designer sets it
        /// to 0.0005, and the create routes put that value back when the text does not parse as a
        /// double.
        /// </summary>
        private System.Windows.Forms.TextBox TxtBoxClustTol;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// When checked, createButton_Click runs the older route and the merge combo box is
        /// disabled, because that route takes no merge option.
        /// </summary>
        private System.Windows.Forms.CheckBox chkUseOld;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Merge choice for the newer route. Its three items are added in the constructor, and
        /// their positions are kept in the index fields below.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbMerge;

        /// <summary>
        /// Maps the symbology type names built by GetSymbologyCode to the fc_subtype value written
        /// on each new line. Lookup uses the default case-sensitive string comparer, so a type code
        /// must match a key exactly: "ADIZ" is found but "Adiz" is not. Several keys share a value:
        /// ARTCC and ACC both give 36, and RadarAreaBoundary and RADAR both give 39. A name with no
        /// key, the empty string included, leaves GetSymbologyCode at its -99999 default.
        /// </summary>
        private Dictionary<string, int> m_ipSymbologyDictionary = new Dictionary<string, int>()
        {
            //********** AIR BOUNDARIES Discrete Types **********
            //***** ZONE *****
            { "CTLZ_SRZ", 0 },
            { "CTATCA_Sector", 1 },
            //***** A/C Boundary 5-digit Assignment *****
            { "TCA", 2 },
            { "UTA", 3 },
            //***** AC Boundary 5-digit Restrictions1 Assignments *****
            { "CTA_SRA_OCA", 4 },
            //********** AIR BOUNDARIES Combined Types **********
            //***** AC Boundary 5-digit Restrictions2 Assignments *****
            { "LFIR_RFIR", 5 },
            { "LFIR_RFIR_Sector", 6 },
            { "LUIR_RUIR", 7 },
            { "LUIR_RUIR_Sector", 8 },
            //***** one-side only info *****
            { "LFIR", 9 },
            { "LFIR_Sector", 10},
            { "RFIR", 11},
            { "RFIR_Sector", 12},
            { "LUIR", 13},
            { "LUIR_Sector", 14},
            { "RUIR", 15},
            { "RUIR_Sector", 16},
            //***** AC Boundary 5-digit Restrictions3 Assignments *****
            //***** with bdry type *****
            { "LUIRFIR_RUIRFIR", 17 },
            { "LUIRFIR_RUIRFIR_Sector", 18 },
            { "LUIRFIR_RFIR", 19 },
            { "LUIRFIR_RFIR_Sector", 20 },
            { "LUIRFIR_RUIR", 21 },
            { "LUIRFIR_RUIR_Sector", 22 },
            //***** no bdry type *****
            { "LUIRFIR", 23},
            { "LUIRFIR_Sector", 24},
            { "LFIR_RUIRFIR", 25},
            { "LFIR_RUIRFIR_Sector", 26},
            { "LUIR_RUIRFIR", 27},
            { "LUIR_RUIRFIR_Sector", 28},
            { "RUIRFIR", 29},
            { "RUIRFIR_Sector", 30},
            { "LFIR_RUIR", 31},
            { "LFIR_RUIR_Sector", 32},
            { "LUIR_RFIR", 33},
            { "LUIR_RFIR_Sector", 34},
            //********** AIR BOUNDARIES Discrete Types **********
            //***** One-Line *****
            { "ADIZ", 35 },
            { "ARTCC", 36 },
            { "ACC", 36 },
            { "AdvisoryArea", 37 },
            { "NonFreeFlyingArea", 38 },
            { "RadarAreaBoundary", 39 },
            { "RADAR", 39 },
            { "Altimeter", 40 },
            { "BufferZone", 41 },
            { "Corridor", 42 },
            { "RVSM", 43 },
            { "CTA", 44 },
            { "LTA", 45 },
            { "ModeC", 46 }
        };

        /// <summary>
        /// Positions of the merge options in cmbMerge, taken from the return values of Items.Add in
        /// the constructor. They stay -1 until then, so before the form is built no SelectedIndex
        /// comparison can match them.
        /// </summary>
        private int m_iMergeAllIndex = -1;
        private int m_iNoMergeIndex = -1;
        private int m_iNoAdizIndex = -1;

        /// <summary>
        /// Shared comparer that orders the type codes within one boundary name in
        /// GetTypeSectorList, so the type parts of a label follow the order it defines.
        /// </summary>
        private TypeCodeComparer m_oTypeCodeComparer = new TypeCodeComparer();

        #region Constructors
        /// <summary>
        /// Builds the controls, loads the instance tree from the product library and fills the
        /// merge combo box. Any exception is passed to ExceptionHandler and the form still opens,
        /// possibly with an empty combo box if the failure came before the items were added.
        /// </summary>
        public frmChartSelector()
        {
            try
            {
                InitializeComponent();

                aeronauticalTreeViewUserControl.Initialize(AeroReferenceUtilities.ProductLibrary);

                // Each returned index is stored, so the SelectedIndex comparisons in
                // CreateAirBoundariesNew keep working if the order of these Add calls changes.
                cmbMerge.Items.Clear();
                m_iMergeAllIndex = cmbMerge.Items.Add("All Airspace Types");
                m_iNoAdizIndex = cmbMerge.Items.Add("All Airspace Types Except Adiz");
                m_iNoMergeIndex = cmbMerge.Items.Add("No Merge");
                // Merging all airspace types is the default choice.
                cmbMerge.SelectedIndex = m_iMergeAllIndex;

            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }

        }
        #endregion

        #region Getters
        /// <summary>
        /// Returns the path of the current instance's PCatID as the map ID. It returns an empty
        /// string when no instance is set or when reading the path throws, and both create routes
        /// end the run on that empty string. The map ID names the scratch classes and the topology.
        /// </summary>
        public string Form_GetMapID()
        {
            try
            {
                if (m_pCatInstance != null)
                    return m_pCatInstance.PCatID.Path;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(typeof(frmChartSelector).Namespace, ex);
            }

            return string.Empty;
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// Runs one of the two creation routes over all checked instances, as chosen by the Use Old
        /// Air Boundary Logic check box.
        /// </summary>
        protected override void createButton_Click(object sender, EventArgs e)
        {
            if (chkUseOld.Checked)
                CreateAirBoundariesOld();
            else
                CreateAirBoundariesNew();
        }

        /// <summary>
        /// Older route. For each checked instance it validates the tolerance, prepares a scratch
        /// workspace, builds a topology and walks its edges. For every unvisited edge it gathers
        /// per-side dictionaries of types, names, ICAO codes and sectors from the parent areas. It
        /// also builds a subtype category string such as "*1*, *2*|, *5*" for
        /// Utilities.CalculateSymbologyCode and lets Utilities.CalculateLabel form each side's
        /// label, then inserts the edge. Results are copied to production with CopyFromScratchOld,
        /// with no dissolve and no merge option.
        /// </summary>
        private void CreateAirBoundariesOld()
        {
            IFeature ipFeature = null;
            IFeatureCursor ipInsertCursor = null;
            IFeatureWorkspace ipScratchFW = null;
            IWorkspace ipScratchWS = null;
            EditSessionHelper ipEditor = null;

            try
            {
                // A new debugger is created for each run and writes to the log file named from
                // Resources.ABLog and the debug log folder. The Utilities helpers print through
                // this shared static instance.
                Utilities.pDebug = new TraceDebuggerClass();

                // Declared outside the instance loop, so it accumulates across all instances of
                // one run. It maps each subtype category string to the first symbology code
                // computed for it on an edge without sectors.
                Dictionary<string, int> ipICAO_Dic = new Dictionary<string, int>();
                IMxDocument pMxDoc = FrameworkUtilities.GetCurrentDocument() as IMxDocument;

                Utilities.pDebug.SetDebugFile(string.Format(Resources.ABLog, AeroLogPaths.GetDebugLogPath()));

                Utilities.pDebug.PrintDebug(string.Format(Resources.CreateABLineStart, DateTime.Today,
                    DateTime.Now));

                IStatusBar ipStatusBar = FrameworkUtilities.GetCurrentApplication().StatusBar;
                IStepProgressor ipStepProgressor = ipStatusBar.ProgressBar;

                // One collection gathers the copy statistics of every instance and is shown in a
                // single dialog after the loop.
                IToolResultStatisticCollection ipToolResultStatisticCollection = new ToolResultStatisticCollectionClass();

                // InstanceListToProcess is queried again on each pass. An early return inside the
                // loop ends the whole run, skipping the remaining instances and the statistics
                // dialog, while the finally block still runs.
                for (int iInstanceCounter = 0; iInstanceCounter <= aeronauticalTreeViewUserControl.InstanceListToProcess().Count - 1; ++iInstanceCounter)
                {
                    m_pCatInstance = aeronauticalTreeViewUserControl.InstanceListToProcess().Item(iInstanceCounter);
                    ipStatusBar.set_Message(0, Resources.ABVerifyFieldDefn);
                    string sMapID = Form_GetMapID();
                    if (sMapID == string.Empty)
                        return;

                    string sTolerance = TxtBoxClustTol.Text;
                    double dTolerance;
                    // While the text is non-empty and does not parse, it is reset to 0.0005 and
                    // the user is told. Convert.ToString and double.TryParse both use the current
                    // culture, so the reset text parses and the loop ends after one message.
                    while (sTolerance != string.Empty && !double.TryParse(sTolerance, out dTolerance))
                    {
                        TxtBoxClustTol.Text = Convert.ToString(0.0005);
                        MessageBox.Show(Resources.ABPlsEnterTol);
                        sTolerance = TxtBoxClustTol.Text;
                    }


                    // An empty tolerance box ends the run without a message.
                    if (sTolerance == string.Empty)
                        return;

                    // The loop above has ensured the text parses under the same culture, so Parse
                    // succeeds here.
                    dTolerance = double.Parse(sTolerance);

                    IWorkspace ipProdWS = AeroReferenceUtilities.ProductionDatabase.Workspace;
                    if (ipProdWS == null)
                    {
                        MessageBox.Show(Resources.ABWSNotFoundMsg, Resources.ABWSNotFoundTitle,
                          MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                        return;
                    }

                    // Prepares the scratch workspace for this map ID, and a null result ends the
                    // run. The scratch area class, line class and topology opened below are named
                    // from the formatted map ID.
                    ipScratchWS = Utilities.SetupScratchWSOld(ipProdWS, sMapID, ipStatusBar);
                    if (ipScratchWS == null)
                        return;

                    IFeatureClass ipBoundaryLineFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(ipProdWS, "AirBoundaryLine");

                    // Checks the fields of the scratch boundary data for this map ID. On failure
                    // the user is told and the run ends before any topology is built.
                    if (Utilities.ValidateBoundaryLines(ipScratchWS, sMapID) == false)
                    {
                        MessageBox.Show(Resources.ABInvalidFieldsMsg, Resources.ABInvalidFieldsTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }

                    ipStatusBar.set_Message(0, Resources.ABCreatValTopMsg);

                    #region Open Feature Workspaces and Feature Classes
                    IFeatureWorkspace ipProdFW = ipProdWS as IFeatureWorkspace;
                    ipScratchFW = ipScratchWS as IFeatureWorkspace;
                    IFeatureClass ipAreaFC = ipScratchFW.OpenFeatureClass("AreaFC_" + Utilities.FormatMapID(sMapID));
                    IFeatureClass ipLineFC = ipScratchFW.OpenFeatureClass("LineFC_" + Utilities.FormatMapID(sMapID));
                    #endregion

                    // Builds the topology Topo_ plus the formatted map ID over the scratch area
                    // class, using the entered cluster tolerance. A null result ends the run.
                    ITopology ipTopo = Utilities.CreateTopo(ipAreaFC.FeatureDataset, ipAreaFC, dTolerance, "Topo_" + Utilities.FormatMapID(sMapID), pMxDoc.ActiveView, m_pCatInstance);
                    if (ipTopo == null)
                    {
                        return;
                    }

                    #region Open Scratch Topology and Create Scratch Edit Line Feature Class
                    ITopologyWorkspace ipScratchTW = ipScratchWS as ITopologyWorkspace;
                    // The topology is opened again by name from the scratch topology workspace,
                    // and that instance supplies the cache used below.
                    ipTopo = ipScratchTW.OpenTopology("Topo_" + Utilities.FormatMapID(sMapID));
                    IFeatureClass ipLineFCEdit = GeodatabaseUtilities.Workspace_OpenFeatureClass(ipScratchFW as IWorkspace, "LineFC_" + Utilities.FormatMapID(sMapID));
                    #endregion

                    #region Build Topo Cache
                    //Get PCatInstance for spatial extent
                    IPCatInstance pPCatInstance = m_pCatInstance;

                    // The instance geometry bounds the cache. Build limits it to the envelope of
                    // this chart instance, so edges outside that envelope are not walked.
                    IGeometry pPCatInstanceGeometry = PCatUtilities.GetPCatInstanceGeometry(pPCatInstance);

                    IActiveView ipActiveView = pMxDoc.FocusMap as IActiveView;

                    ipStatusBar.set_Message(0, Resources.ABBuildCacheForTopo);
                    ITopologyGraph ipGraph = ipTopo.Cache;
                    ipGraph.Build(pPCatInstanceGeometry.Envelope, true);
                    IEnumTopologyEdge ipEdges = ipGraph.Edges;
                    ipEdges.Reset();
                    // ipEdge starts at the first cached edge, and the loop below advances it with
                    // Next until it is null.
                    ITopologyEdge ipEdge = ipEdges.Next();

                    #endregion

                    // Inserts into the scratch line class happen inside this edit session. It is
                    // stopped after the copy to production, or in the catch block if anything
                    // throws.
                    ipEditor = new EditSessionHelper(ipScratchWS as IWorkspaceEdit);
                    ipEditor.StartEditing(false);

                    // ipInsertCursor is declared outside the instance loop, so a cursor left from
                    // the previous instance is released before a new one is opened.
                    if (ipInsertCursor != null)
                    {
                        Marshal.ReleaseComObject(ipInsertCursor);
                        ipInsertCursor = null;
                    }

                    // Insert(true) asks for a buffered cursor, so inserted rows reach the class on
                    // Flush. One feature buffer is reused for every edge. Each field it carries
                    // (fc_subtype, both labels, HasADIZ and the shape) is set again before every
                    // insert, so no value is left over from the previous edge.
                    ipInsertCursor = ipLineFCEdit.Insert(true);
                    IFeatureBuffer ipFeatureBuffer = ipLineFCEdit.CreateFeatureBuffer();
                    // Counts inserts since the last flush.
                    double dI = 0;

                    string sFC_Subtype_Cat = string.Empty;
                    string strName = string.Empty;
                    string strKeep = string.Empty;
                    string strType = string.Empty;
                    string strNameLeft = string.Empty;
                    string strNameRight = string.Empty;
                    string strICAOLeft = string.Empty;
                    string strICAORight = string.Empty;
                    string strSectorLeft = string.Empty;
                    string strSectorRight = string.Empty;
                    bool blnHasOCA = false;
                    bool bRequiresFlip = false;


                    // Per-side collections, rebuilt for each edge. Only the keys matter, except in
                    // the type dictionaries, which map a boundary name to its accumulated type
                    // string.
                    Dictionary<string, string> ipLeftTypeDic,
                        ipLeftNameDic,
                        ipLeftNameDic2,
                        ipLeftICAODic,
                        ipLeftSectorDic,
                        ipRightTypeDic,
                        ipRightNameDic,
                        ipRightNameDic2,
                        ipRightICAODic,
                        ipRightSectorDic;

                    int lngIndex, lngSymbologyCode, iLeftParent, iRightParent;
                    // Total edge count in the cache, used as the progress bar maximum.
                    int lngLineCounts = ipGraph.Edges.Count;

                    ipStepProgressor.Position = 0;

                    while ((ipEdge != null))
                    {
                        // The progress bar is shown with the edge count as its maximum and stepped
                        // once for each enumerated edge, visited or not.
                        ipStatusBar.ShowProgressBar(Resources.ABDetSymMsg, 0, lngLineCounts, 1, true);
                        ipStatusBar.StepProgressBar();

                        // The static ADIZ flags belong to the current edge only, so they are
                        // cleared before each edge. g_bADIZSet lets the first ADIZ parent found
                        // decide the result.
                        Utilities.g_bADIZSet = false;
                        Utilities.g_bHasADIZ_Int = false;
                        Utilities.g_bHasADIZ_Ext = false;
                        Utilities.g_bHasADIZ_CInt = false;
                        Utilities.g_bHasADIZ_CExt = false;

                        bRequiresFlip = false;
                        blnHasOCA = false;

                        #region Left Parent Stuff
                        // Edges already written are skipped, because Visited is set after each
                        // insert.
                        if (ipEdge.Visited == false)
                        {
                            IEnumTopologyParent ipParents = ipEdge.get_LeftParents(true);
                            // These counts include every parent, AA parents among them. They are
                            // later compared with the number of distinct sectors collected to
                            // decide on the Sector variant of the symbology. AA parents add no
                            // sectors, so one of them on a side keeps that side's sector count
                            // below its parent count.
                            iRightParent = ipEdge.get_RightParents(true).Count;
                            iLeftParent = ipEdge.get_LeftParents(true).Count;
                            string FC_Subtype_Cat = string.Empty;
                            ipParents.Reset();
                            // The parent enumeration signals its end with a parent whose m_pFC is
                            // null, which ends the while loop.
                            esriTopologyParent pTopoParent = ipParents.Next();
                            IFeatureClass ipParentFeatureClass = pTopoParent.m_pFC;
                            // Subtype tracking is per side. The dictionary is replaced for the
                            // right side, so a subtype found on both sides appears in both halves
                            // of the category string.
                            Dictionary<int, string> pSubtypeDic = new Dictionary<int, string>();
                            ipLeftTypeDic = new Dictionary<string, string>();
                            ipLeftNameDic = new Dictionary<string, string>();
                            ipLeftNameDic2 = new Dictionary<string, string>();
                            ipLeftICAODic = new Dictionary<string, string>();
                            ipLeftSectorDic = new Dictionary<string, string>();
                            while (ipParentFeatureClass != null)
                            {
                                int lngFC_Subtype = 0, lngName = 0;
                                if (ipFeature != null)
                                {
                                    Marshal.ReleaseComObject(ipFeature);
                                    ipFeature = null;
                                }
                                // The previous feature is released first, so at most one fetched
                                // feature is held at a time.
                                ipFeature = ipParentFeatureClass.GetFeature(pTopoParent.m_FID);

                                lngFC_Subtype = ipParentFeatureClass.Fields.FindField("fc_subtype");
                                lngName = ipParentFeatureClass.Fields.FindField("Name");

                                if (lngFC_Subtype != -1)
                                {
                                    if (!WelreTo.Utilities.GetValueIsNull(ipFeature.get_Value(lngFC_Subtype)))
                                    {
                                        // Appends this subtype to the category string unless it is
                                        // already recorded for this side.
                                        FC_Subtype_Cat = Track_TheSubtype(ipFeature, lngFC_Subtype, FC_Subtype_Cat, pSubtypeDic);

                                        // Utilities.GetType_Renamed turns the subtype number into
                                        // a type string. That string drives the type dictionary,
                                        // the OCA check and the AA filter below.
                                        strType = Utilities.GetType_Renamed(System.Convert.ToInt32(ipFeature.get_Value(lngFC_Subtype)));
                                        // A CTA whose name contains OCA marks the edge, and
                                        // CalculateSymbologyCode receives this as blnHasOCA.
                                        // IndexOf plus 1 being non-zero is a containment test.
                                        if (strType == "CTA" && ((ipFeature.get_Value(lngName)).ToString().IndexOf("OCA") + 1) != 0)
                                        {
                                            blnHasOCA = true;
                                        }

                                        lngIndex = ipParentFeatureClass.Fields.FindField("bdry_sector");
                                        // A parent class without bdry_sector ends the whole run,
                                        // not just this edge.
                                        if (lngIndex == -1) { return; }
                                        strName = Utilities.GetNameBeforeUseCode((ipFeature.get_Value(lngName)).ToString());
                                        Utilities.pDebug.PrintDebug(string.Format(Resources.ABName, strName));
                                        if (Utilities.g_bADIZSet == false)
                                        {
                                            // An ADIZ is detected when the bdry_sector value
                                            // contains ADIZ or LIZ. The name then picks the flag:
                                            // INTERNAL or INNER sets the internal flag, while
                                            // EXTERNAL, OUTER or any other name sets the external
                                            // flag. In every case the edge is flipped.
                                            if (((ipFeature.get_Value(lngIndex)).ToString().IndexOf("ADIZ") + 1) != 0 ||
                                                ((ipFeature.get_Value(lngIndex)).ToString().IndexOf("LIZ") + 1) != 0)
                                            {
                                                if (strName.IndexOf("INTERNAL") + 1 != 0 || strName.IndexOf("INNER") + 1 != 0)
                                                {
                                                    Utilities.g_bHasADIZ_Int = true;
                                                    Utilities.g_bADIZSet = true;
                                                }
                                                else if (strName.IndexOf("EXTERNAL") + 1 != 0 || strName.IndexOf("OUTER") + 1 != 0)
                                                {
                                                    Utilities.g_bHasADIZ_Ext = true;
                                                    Utilities.g_bADIZSet = true;
                                                }
                                                else
                                                {
                                                    Utilities.g_bHasADIZ_Ext = true;
                                                    Utilities.g_bADIZSet = true;
                                                }
                                                bRequiresFlip = true;
                                            }
                                        }
                                        else
                                        {
                                            // Once an ADIZ has been set for this edge, each later
                                            // left parent with a subtype also asks for a flip,
                                            // whether or not that parent is itself an ADIZ.
                                            bRequiresFlip = true;
                                        }

                                        // A name carrying a use code enters the type dictionary
                                        // whatever its bdry_sector holds. A name without one also
                                        // needs a bdry_sector that is not null, NULL or UNK. Type
                                        // AA and empty types are left out in both cases.
                                        if (Utilities.NameHaveUseCode((ipFeature.get_Value(lngName)).ToString()))
                                        {
                                            if (!ipLeftTypeDic.ContainsKey(strName) && strType != "AA"
                                                && strType != string.Empty)
                                            {
                                                Utilities.pDebug.PrintDebug(string.Format(Resources.ABType, strType));
                                                ipLeftTypeDic.Add(strName, strType);
                                            }
                                            else if (ipLeftTypeDic.ContainsKey(strName) && strType != "AA"
                                           && strType != string.Empty && (strType.IndexOf(ipLeftTypeDic[strName]) + 1) < 1)
                                            {
                                                // Types for one name are joined with slashes, with
                                                // ACC kept at the end. For example, existing ACC
                                                // plus FIR gives FIR/ACC, and existing FIR plus UIR
                                                // gives FIR/UIR. A new type is added only when it
                                                // does not contain the whole current value as a
                                                // substring.
                                                if (ipLeftTypeDic[strName] == "ACC")
                                                {
                                                    ipLeftTypeDic[strName] = strType + "/" + ipLeftTypeDic[strName];
                                                }
                                                else
                                                {
                                                    ipLeftTypeDic[strName] = ipLeftTypeDic[strName] + "/" + strType;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (!ipLeftTypeDic.ContainsKey(strName) && strType != "AA" &&
                                                strType != string.Empty && !WelreTo.Utilities.GetValueIsNull(ipFeature.get_Value(lngIndex))
                                                && (ipFeature.get_Value(lngIndex)).ToString().Trim() != "NULL" && (ipFeature.get_Value(lngIndex)).ToString().Trim() != "UNK")
                                            {
                                                Utilities.pDebug.PrintDebug(string.Format(Resources.ABType, strType));
                                                ipLeftTypeDic.Add(strName, strType);
                                            }
                                            else if (ipLeftTypeDic.ContainsKey(strName) && strType != "AA" &&
                                                strType != string.Empty && !WelreTo.Utilities.GetValueIsNull(ipFeature.get_Value(lngIndex))
                                                && (ipFeature.get_Value(lngIndex)).ToString().Trim() != "NULL" && (ipFeature.get_Value(lngIndex)).ToString().Trim() != "UNK" && ((strType.IndexOf(ipLeftTypeDic[strName]) + 1) < 1))
                                            {
                                                if (ipLeftTypeDic[strName] == "ACC")
                                                {
                                                    ipLeftTypeDic[strName] = strType + "/" + ipLeftTypeDic[strName];
                                                }
                                                else
                                                {
                                                    ipLeftTypeDic[strName] = ipLeftTypeDic[strName] + "/" + strType;
                                                }
                                            }
                                        }
                                    }
                                }

                                // strType keeps its last value when this parent's subtype field is
                                // missing or null. The AA test then uses the type of the previous
                                // parent.
                                if (strType != "AA")
                                {
                                    // Names, ICAO codes and sectors from non-AA parents feed
                                    // Utilities.CalculateLabel for this side.
                                    GetTheName(ipParentFeatureClass, ipFeature, ipLeftNameDic, ipLeftNameDic2);
                                    Get_ICAO(ipParentFeatureClass, ipLeftICAODic, ipFeature, strType);
                                    GetTheSector_db(ipParentFeatureClass, ipLeftSectorDic, ipFeature);
                                }

                                pTopoParent = ipParents.Next();
                                ipParentFeatureClass = pTopoParent.m_pFC;
                            }
                            #endregion
                            #region Right Parent Stuff
                            // The right side repeats the left-side collection with its own
                            // dictionaries.
                            ipParents = ipEdge.get_RightParents(true);
                            ipParents.Reset();
                            pTopoParent = ipParents.Next();
                            ipParentFeatureClass = pTopoParent.m_pFC;
                            pSubtypeDic = new Dictionary<int, string>();
                            // The bar separates the left subtypes from the right ones. Because the
                            // string is no longer empty, Track_TheSubtype adds a comma before the
                            // first right subtype: left subtypes 1 and 2 and right subtype 5 give
                            // "*1*, *2*|, *5*".
                            FC_Subtype_Cat += "|";
                            ipRightTypeDic = new Dictionary<string, string>();
                            ipRightNameDic = new Dictionary<string, string>();
                            ipRightNameDic2 = new Dictionary<string, string>();
                            ipRightICAODic = new Dictionary<string, string>();
                            ipRightSectorDic = new Dictionary<string, string>();

                            while (ipParentFeatureClass != null)
                            {
                                int lngFC_Subtype = 0, lngName = 0;

                                lngFC_Subtype = ipParentFeatureClass.Fields.FindField("fc_subtype");
                                lngName = ipParentFeatureClass.Fields.FindField("Name");

                                if (lngFC_Subtype != -1)
                                {
                                    if (ipFeature != null)
                                    {
                                        Marshal.ReleaseComObject(ipFeature);
                                        ipFeature = null;
                                    }
                                    ipFeature = ipParentFeatureClass.GetFeature(pTopoParent.m_FID);
                                    if (!WelreTo.Utilities.GetValueIsNull(ipFeature.get_Value(lngFC_Subtype)))
                                    {
                                        FC_Subtype_Cat = Track_TheSubtype(ipFeature, lngFC_Subtype, FC_Subtype_Cat, pSubtypeDic);

                                        strType = Utilities.GetType_Renamed(System.Convert.ToInt32(ipFeature.get_Value(lngFC_Subtype)));

                                        if (strType == "CTA" && ((ipFeature.get_Value(lngName)).ToString().IndexOf("OCA") + 1) != 0)
                                        {
                                            blnHasOCA = true;
                                        }

                                        strName = Utilities.GetNameBeforeUseCode((ipFeature.get_Value(lngName)).ToString());

                                        lngIndex = ipParentFeatureClass.Fields.FindField("bdry_sector");
                                        if (lngIndex == -1) { return; }
                                        // A right-side ADIZ sets the flags only when no left
                                        // parent already did, and it does not flip the edge.
                                        if (Utilities.g_bADIZSet == false)
                                        {
                                            if (((ipFeature.get_Value(lngIndex)).ToString().IndexOf("ADIZ") + 1) != 0 ||
                                                ((ipFeature.get_Value(lngIndex)).ToString().IndexOf("LIZ") + 1) != 0)
                                            {
                                                if (strName.IndexOf("INTERNAL") + 1 != 0 || strName.IndexOf("INNER") + 1 != 0)
                                                {
                                                    Utilities.g_bHasADIZ_Int = true;
                                                    Utilities.g_bADIZSet = true;
                                                }
                                                else if (strName.IndexOf("EXTERNAL") + 1 != 0 || strName.IndexOf("OUTER") + 1 != 0)
                                                {
                                                    Utilities.g_bHasADIZ_Ext = true;
                                                    Utilities.g_bADIZSet = true;
                                                }
                                                else
                                                {
                                                    Utilities.g_bHasADIZ_Ext = true;
                                                    Utilities.g_bADIZSet = true;
                                                }
                                            }
                                        }

                                        if (Utilities.NameHaveUseCode((ipFeature.get_Value(lngName)).ToString()))
                                        {
                                            if (!ipRightTypeDic.ContainsKey(strName) && strType != "AA"
                                                && strType != string.Empty)
                                            {
                                                Utilities.pDebug.PrintDebug(string.Format(Resources.ABType, strType));
                                                ipRightTypeDic.Add(strName, strType);
                                            }
                                            else if (ipRightTypeDic.ContainsKey(strName) && strType != "AA"
                                            && strType != string.Empty && (strType.IndexOf(ipRightTypeDic[strName]) + 1) < 1)
                                            {
                                                if (ipRightTypeDic[strName] == "ACC")
                                                {
                                                    ipRightTypeDic[strName] = strType + "/" + ipRightTypeDic[strName];
                                                }
                                                else
                                                {
                                                    ipRightTypeDic[strName] = ipRightTypeDic[strName] + "/" + strType;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (!ipRightTypeDic.ContainsKey(strName) && strType != "AA" &&
                                                strType != string.Empty && !WelreTo.Utilities.GetValueIsNull(ipFeature.get_Value(lngIndex))
                                                && (ipFeature.get_Value(lngIndex)).ToString().Trim() != "NULL" && (ipFeature.get_Value(lngIndex)).ToString().Trim() != "UNK")
                                            {
                                                ipRightTypeDic.Add(strName, strType);
                                            }
                                            else if (ipRightTypeDic.ContainsKey(strName) && strType != "AA" &&
                                                strType != string.Empty && !WelreTo.Utilities.GetValueIsNull(ipFeature.get_Value(lngIndex))
                                                && (ipFeature.get_Value(lngIndex)).ToString().Trim() != "NULL" && (ipFeature.get_Value(lngIndex)).ToString().Trim() != "UNK" && ((strType.IndexOf(ipRightTypeDic[strName]) + 1) < 1))
                                            {
                                                if (ipRightTypeDic[strName] == "ACC")
                                                {
                                                    ipRightTypeDic[strName] = strType + "/" + ipRightTypeDic[strName];
                                                }
                                                else
                                                {
                                                    ipRightTypeDic[strName] = ipRightTypeDic[strName] + "/" + strType;
                                                }
                                            }
                                        }

                                    }
                                }

                                if (strType != "AA")
                                {
                                    GetTheName(ipParentFeatureClass, ipFeature, ipRightNameDic, ipRightNameDic2);
                                    Get_ICAO(ipParentFeatureClass, ipRightICAODic, ipFeature, strType);
                                    GetTheSector_db(ipParentFeatureClass, ipRightSectorDic, ipFeature);
                                }
                                pTopoParent = ipParents.Next();
                                ipParentFeatureClass = pTopoParent.m_pFC;
                            } //End of Right Parent Stuff
                            #endregion

                            // The Sector variant is chosen only when at least one side has sectors
                            // and each side's distinct sector count equals its parent count. Two
                            // left parents with sectors A and B plus one right parent with sector
                            // C qualify. Two left parents that share sector A give a count of 1
                            // and do not.
                            if (ipRightSectorDic.Count > 0 || ipLeftSectorDic.Count > 0)
                            {
                                if (ipRightSectorDic.Count == iRightParent && ipLeftSectorDic.Count == iLeftParent)
                                {
                                    lngSymbologyCode = Utilities.CalculateSymbologyCode(FC_Subtype_Cat, " Sector", blnHasOCA);
                                }
                                else
                                {
                                    lngSymbologyCode = Utilities.CalculateSymbologyCode(FC_Subtype_Cat, string.Empty, blnHasOCA);
                                }
                            }
                            else
                            {
                                // When neither side has sectors, the code is also stored in
                                // ipICAO_Dic under the category string, the first time that string
                                // appears in the run.
                                lngSymbologyCode = Utilities.CalculateSymbologyCode(FC_Subtype_Cat, string.Empty, blnHasOCA);

                                if (!ipICAO_Dic.ContainsKey(FC_Subtype_Cat))
                                {
                                    ipICAO_Dic.Add(FC_Subtype_Cat, lngSymbologyCode);
                                }
                            }

                            // Utilities.CalculateLabel builds each side's label from that side's
                            // dictionaries and the map ID.
                            strNameLeft = Utilities.CalculateLabel(ipLeftNameDic, ipLeftNameDic2, ipLeftTypeDic, ipLeftICAODic, ipLeftSectorDic, sMapID);
                            strNameRight = Utilities.CalculateLabel(ipRightNameDic, ipRightNameDic2, ipRightTypeDic, ipRightICAODic, ipRightSectorDic, sMapID);

                            ipFeatureBuffer.set_Value(ipLineFCEdit.Fields.FindField("fc_subtype"), lngSymbologyCode);
                            // Labels longer than 255 characters are cut to their first 255 before
                            // being stored.
                            if (strNameLeft.Length > 255)
                            {
                                ipFeatureBuffer.set_Value(ipLineFCEdit.Fields.FindField("Left_Label"), strNameLeft.Substring(0, 255));
                            }
                            else
                            {
                                ipFeatureBuffer.set_Value(ipLineFCEdit.Fields.FindField("Left_Label"), strNameLeft);
                            }
                            if (strNameRight.Length > 255)
                            {
                                ipFeatureBuffer.set_Value(ipLineFCEdit.Fields.FindField("Right_Label"), strNameRight.Substring(0, 255));
                            }
                            else
                            {
                                ipFeatureBuffer.set_Value(ipLineFCEdit.Fields.FindField("Right_Label"), strNameRight);
                            }
                            Utilities.pDebug.PrintDebug(string.Format(Resources.ABLeftLabel, strNameLeft));
                            Utilities.pDebug.PrintDebug(string.Format(Resources.ABRightLabel, strNameRight));
                            Utilities.pDebug.PrintDebug(string.Empty);

                            int HasADIZIndex = ipLineFCEdit.Fields.FindField("HasADIZ");

                            // HasADIZ takes the value of the first flag set, checked in this
                            // order: internal 1, external 2, CInt 3, CExt 4, otherwise 0.
                            if (Utilities.g_bHasADIZ_Int == true)
                            {
                                ipFeatureBuffer.set_Value(HasADIZIndex, 1);
                            }
                            else if (Utilities.g_bHasADIZ_Ext == true)
                            {
                                ipFeatureBuffer.set_Value(HasADIZIndex, 2);
                            }
                            else if (Utilities.g_bHasADIZ_CInt == true)
                            {
                                ipFeatureBuffer.set_Value(HasADIZIndex, 3);
                            }
                            else if (Utilities.g_bHasADIZ_CExt == true)
                            {
                                ipFeatureBuffer.set_Value(HasADIZIndex, 4);
                            }
                            else
                            {
                                ipFeatureBuffer.set_Value(HasADIZIndex, 0);
                            }

                            // Z awareness is switched off on the edge geometry, so the stored line
                            // carries no Z values.
                            IZAware ipZAware = ipEdge.Geometry as IZAware;
                            ipZAware.ZAware = false;
                            ICurve ipCurveGeom = ipEdge.Geometry as ESRI.ArcGIS.Geometry.ICurve;

                            // Reversing the curve swaps the side of the line on which each parent
                            // area lies.
                            if (bRequiresFlip)
                            {
                                ipCurveGeom.ReverseOrientation();
                                ipFeatureBuffer.Shape = ipCurveGeom as ESRI.ArcGIS.Geometry.IGeometry;
                            }
                            else
                            {
                                ipFeatureBuffer.Shape = ipEdge.Geometry;
                            }

                            ipInsertCursor.InsertFeature(ipFeatureBuffer);

                            dI = dI + 1;
                            // The buffer is flushed after every 101 inserts, because dI counts
                            // from 1 to 101 and then resets.
                            if (dI > 100)
                            {
                                dI = 0;
                                ipInsertCursor.Flush();
                            }

                            // Marking the edge makes the Visited check above skip it if it is
                            // reached again.
                            ipEdge.Visited = true;

                        }

                        ipEdge = ipEdges.Next();
                    }

                    ipStatusBar.HideProgressBar();
                    // The final flush writes the rows still buffered for this instance before they
                    // are copied.
                    ipInsertCursor.Flush();

                    #region Copy Features from Scrap to Filtered FCs in Product Database
                    // Copies the scratch lines for this map ID into the production classes and
                    // records the statistics for this instance.
                    IToolResultStatistic ipToolResultStatistic = Utilities.CopyFromScratchOld(ipScratchFW, ipProdFW, sMapID, ipStatusBar);
                    ipToolResultStatisticCollection.Add(ipToolResultStatistic);
                    #endregion

                    if (ipStatusBar != null)
                        ipStatusBar.HideProgressBar();
                    // The edit session is stopped once per instance, after the copy.
                    ipEditor.StopEditing(true);
                }

                #region Display Result Statistics Dialog
                // Shown once after the loop, with the statistics entries of all processed
                // instances grouped by instance.
                using (ToolResultStatisticsDialog ipToolResultStatisticsDialog = new ToolResultStatisticsDialog())
                {
                    ipToolResultStatisticsDialog.Text = this.Text;
                    ipToolResultStatisticsDialog.Icon = this.Icon;
                    ipToolResultStatisticsDialog.ShowIcon = true;
                    ipToolResultStatisticsDialog.GroupKeywordCaption = AeronauticalDesktopConstants.ToolResultStatisticInstance;
                    ipToolResultStatisticsDialog.LayerCaption = "Tool";
                    ipToolResultStatisticsDialog.Initialize(ipToolResultStatisticCollection);
                    ipToolResultStatisticsDialog.ShowDialog();
                }
                #endregion
            }
            catch (Exception ex)
            {
                // On error, the edit session is stopped before ExceptionHandler reports the
                // exception.
                if (ipEditor != null)
                    ipEditor.StopEditing(true);
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            finally
            {
                // The static ADIZ flags are cleared however the method ends, so a later run starts
                // with all of them false. The held COM objects are released here as well.
                Utilities.g_bHasADIZ_CExt = false;
                Utilities.g_bHasADIZ_CInt = false;
                Utilities.g_bHasADIZ_Int = false;
                Utilities.g_bHasADIZ_Ext = false;
                Utilities.g_bADIZSet = false;
                ipScratchFW = null;
                ipScratchWS = null;
                if (ipFeature != null)
                {
                    Marshal.ReleaseComObject(ipFeature);
                    ipFeature = null;
                }
                if (ipInsertCursor != null)
                {
                    Marshal.ReleaseComObject(ipInsertCursor);
                    ipInsertCursor = null;
                }
            }
        }

        /// <summary>
        /// Newer route. It does the same per-instance setup as the older route, then each unvisited
        /// edge collects its left, right and unsided parent areas as AirBoundaryArea_Line_Helper
        /// objects. GetLabel, GetADIZ and GetSymbologyCode derive the labels, the HasADIZ value and
        /// the fc_subtype code. When only the left side has an ADIZ, the edge is flipped and its
        /// labels swapped. After the edges, matching lines are dissolved into Line_Dissolve_ plus
        /// the map ID, and the merge option decides which scratch class is copied into production.
        /// </summary>
        private void CreateAirBoundariesNew()
        {
            IFeature ipFeature = null;
            IFeatureCursor ipInsertCursor = null;
            IFeatureWorkspace ipScratchFW = null;
            IWorkspace ipScratchWS = null;
            EditSessionHelper ipEditor = null;
            IGPUtilities gpUtilities = new GPUtilitiesClass();
            IGeoProcessor2 gp = new GeoProcessorClass();
            // The geoprocessor's AddOutputsToMap setting is saved and turned off, so the dissolve
            // output is not added to the map. The finally block puts the saved value back.
            bool blnOldAddOutputsToMapValue = gp.AddOutputsToMap;
            gp.AddOutputsToMap = false;

            try
            {
                Utilities.pDebug = new TraceDebuggerClass();
                IMxDocument pMxDoc = (FrameworkUtilities.GetCurrentDocument()) as IMxDocument;

                Utilities.pDebug.SetDebugFile(string.Format(Resources.ABLog, AeroLogPaths.GetDebugLogPath()));

                Utilities.pDebug.PrintDebug(string.Format(Resources.CreateABLineStart, DateTime.Today,
                    DateTime.Now));

                IStatusBar ipStatusBar = FrameworkUtilities.GetCurrentApplication().StatusBar;
                IStepProgressor ipStepProgressor = ipStatusBar.ProgressBar;

                IToolResultStatisticCollection ipToolResultStatisticCollection = new ToolResultStatisticCollectionClass();

                for (int iInstanceCounter = 0; iInstanceCounter <= aeronauticalTreeViewUserControl.InstanceListToProcess().Count - 1; ++iInstanceCounter)
                {
                    m_pCatInstance = aeronauticalTreeViewUserControl.InstanceListToProcess().Item(iInstanceCounter);
                    ipStatusBar.set_Message(0, Resources.ABVerifyFieldDefn);
                    string sMapID = Form_GetMapID();
                    if (sMapID == string.Empty)
                        return;

                    string sTolerance = TxtBoxClustTol.Text;
                    double dTolerance;
                    while (sTolerance != string.Empty && !double.TryParse(sTolerance, out dTolerance))
                    {
                        TxtBoxClustTol.Text = Convert.ToString(0.0005);
                        MessageBox.Show(Resources.ABPlsEnterTol);
                        sTolerance = TxtBoxClustTol.Text;
                    }


                    if (sTolerance == string.Empty)
                        return;

                    dTolerance = double.Parse(sTolerance);

                    IWorkspace ipProdWS = AeroReferenceUtilities.ProductionDatabase.Workspace;
                    if (ipProdWS == null)
                    {
                        MessageBox.Show(Resources.ABWSNotFoundMsg, Resources.ABWSNotFoundTitle,
                          MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                        return;
                    }

                    // Prepares the scratch workspace with SetupScratchWS, where the older route
                    // uses SetupScratchWSOld.
                    ipScratchWS = Utilities.SetupScratchWS(ipProdWS, sMapID, ipStatusBar);
                    if (ipScratchWS == null)
                        return;

                    IFeatureClass ipBoundaryLineFC = GeodatabaseUtilities.Workspace_OpenFeatureClass(ipProdWS, "AirBoundaryLine");

                    if (Utilities.ValidateBoundaryLines(ipScratchWS, sMapID) == false)
                    {
                        MessageBox.Show(Resources.ABInvalidFieldsMsg, Resources.ABInvalidFieldsTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }

                    ipStatusBar.set_Message(0, Resources.ABCreatValTopMsg);

                    #region Open Feature Workspaces and Feature Classes
                    IFeatureWorkspace ipProdFW = ipProdWS as IFeatureWorkspace;
                    ipScratchFW = ipScratchWS as IFeatureWorkspace;
                    IFeatureClass ipAreaFC = ipScratchFW.OpenFeatureClass("AreaFC_" + Utilities.FormatMapID(sMapID));
                    IFeatureClass ipLineFC = ipScratchFW.OpenFeatureClass("LineFC_" + Utilities.FormatMapID(sMapID));
                    #endregion

                    ITopology ipTopo = Utilities.CreateTopo(ipAreaFC.FeatureDataset, ipAreaFC, dTolerance, "Topo_" + Utilities.FormatMapID(sMapID), pMxDoc.ActiveView, m_pCatInstance);
                    if (ipTopo == null)
                    {
                        return;
                    }

                    string[] strLabelFieldArr = new string[] { "Name", "fc_subtype", "icao", "bdry_sector", "com_freq1", "com_freq2", "com_freq3", "com_freq4", "com_freq5" };
                    // Field indices are read once per instance from the scratch area class. Every
                    // AirBoundaryArea_Line_Helper built below reads the name, subtype, ICAO,
                    // sector and the five frequency fields through this dictionary.
                    var ipLabelFieldIndexDictionary = SummaryTableUtilities.GetFieldIndices(ipAreaFC.Fields, strLabelFieldArr, true);

                    #region Open Scratch Topology and Create Scratch Edit Line Feature Class
                    ITopologyWorkspace ipScratchTW = ipScratchWS as ITopologyWorkspace;
                    ipTopo = ipScratchTW.OpenTopology("Topo_" + Utilities.FormatMapID(sMapID));
                    IFeatureClass ipLineFCEdit = GeodatabaseUtilities.Workspace_OpenFeatureClass(ipScratchFW as IWorkspace, "LineFC_" + Utilities.FormatMapID(sMapID));
                    #endregion

                    #region Build Topo Cache
                    //Get PCatInstance for spatial extent
                    IPCatInstance pPCatInstance = m_pCatInstance;

                    IGeometry pPCatInstanceGeometry = PCatUtilities.GetPCatInstanceGeometry(pPCatInstance);

                    IActiveView ipActiveView = pMxDoc.FocusMap as IActiveView;

                    ipStatusBar.set_Message(0, Resources.ABBuildCacheForTopo);
                    ITopologyGraph ipGraph = ipTopo.Cache;
                    ipGraph.Build(pPCatInstanceGeometry.Envelope, true);
                    IEnumTopologyEdge ipEdges = ipGraph.Edges;
                    ipEdges.Reset();
                    ITopologyEdge ipEdge = ipEdges.Next();

                    #endregion

                    ipEditor = new EditSessionHelper(ipScratchWS as IWorkspaceEdit);
                    ipEditor.StartEditing(false);

                    if (ipInsertCursor != null)
                    {
                        Marshal.ReleaseComObject(ipInsertCursor);
                        ipInsertCursor = null;
                    }

                    // Same buffered cursor and reused feature buffer as in the older route,
                    // flushed every 101 inserts and at the end.
                    ipInsertCursor = ipLineFCEdit.Insert(true);
                    IFeatureBuffer ipFeatureBuffer = ipLineFCEdit.CreateFeatureBuffer();
                    double dI = 0;
                    string FC_Subtype_Cat = string.Empty;
                    string strName = string.Empty;
                    string strKeep = string.Empty;
                    string strType = string.Empty;
                    string strNameLeft = string.Empty;
                    string strNameRight = string.Empty;
                    string strICAOLeft = string.Empty;
                    string strICAORight = string.Empty;
                    string strSectorLeft = string.Empty;
                    string strSectorRight = string.Empty;
                    bool bRequiresFlip = false;
                    int lngIndex, iRightParent;
                    int lngLineCounts = ipGraph.Edges.Count;

                    ipStepProgressor.Position = 0;

                    while ((ipEdge != null))
                    {
                        ipStatusBar.ShowProgressBar(Resources.ABDetSymMsg, 0, lngLineCounts, 1, true);
                        ipStatusBar.StepProgressBar();

                        // The static ADIZ flags are still cleared for each edge, but this route
                        // takes its ADIZ result from GetADIZ instead.
                        Utilities.g_bADIZSet = false;
                        Utilities.g_bHasADIZ_Int = false;
                        Utilities.g_bHasADIZ_Ext = false;
                        Utilities.g_bHasADIZ_CInt = false;
                        Utilities.g_bHasADIZ_CExt = false;

                        bRequiresFlip = false;

                        #region Left Parent Stuff
                        if (ipEdge.Visited == false)
                        {
                            // The side counts are kept so that unsided parents can be detected.
                            // lngIndex first holds the left count and is later reused for the
                            // symbology code.
                            iRightParent = ipEdge.get_RightParents(true).Count;
                            lngIndex = ipEdge.get_LeftParents(true).Count;

                            // Parents lists every parent area of the edge, including any that the
                            // topology assigns to neither side.
                            int iOverallParentCount = ipEdge.Parents.Count;

                            IEnumTopologyParent ipParents = ipEdge.get_LeftParents(true);
                            ipParents.Reset();
                            esriTopologyParent pTopoParent = ipParents.Next();
                            IFeatureClass ipParentFeatureClass = pTopoParent.m_pFC;

                            // All parent areas of the edge, each tagged with its side through
                            // IsLeft.
                            List<AirBoundaryArea_Line_Helper> airBoundarieList = new List<AirBoundaryArea_Line_Helper>();
                            //-----------------Left Features
                            while (ipParentFeatureClass != null)
                            {
                                if (ipFeature != null)
                                {
                                    Marshal.ReleaseComObject(ipFeature);
                                    ipFeature = null;
                                }

                                ipFeature = ipParentFeatureClass.GetFeature(pTopoParent.m_FID);

                                // True marks a left-side area.
                                airBoundarieList.Add(new AirBoundaryArea_Line_Helper(ipFeature, ipLabelFieldIndexDictionary, null, true));


                                //Get Next
                                pTopoParent = ipParents.Next();
                                ipParentFeatureClass = pTopoParent.m_pFC;
                            }


                            //--------------RIGHT FEATURES

                            ipParents = ipEdge.get_RightParents(true);
                            // The right-side parents are enumerated the same way and tagged with
                            // IsLeft false.
                            ipParents.Reset();
                            pTopoParent = ipParents.Next();
                            ipParentFeatureClass = pTopoParent.m_pFC;

                            while (ipParentFeatureClass != null)
                            {
                                if (ipFeature != null)
                                {
                                    Marshal.ReleaseComObject(ipFeature);
                                    ipFeature = null;
                                }

                                ipFeature = ipParentFeatureClass.GetFeature(pTopoParent.m_FID);

                                airBoundarieList.Add(new AirBoundaryArea_Line_Helper(ipFeature, ipLabelFieldIndexDictionary, null, false));


                                //Get Next
                                pTopoParent = ipParents.Next();
                                ipParentFeatureClass = pTopoParent.m_pFC;
                            }

                            //------Overlapping Parent Features - Area Features that do not have a side
                            if (iOverallParentCount != iRightParent + lngIndex)
                            {
                                // When the total differs from the sum of the side counts, some
                                // parents lie on neither side. Sided parents are keyed by dataset
                                // name and object ID, for example "AreaFC_X:42", so that the
                                // remaining parents can be told apart.
                                HashSet<string> sidedParentKeys = new HashSet<string>();
                                foreach (IEnumTopologyParent ipSidedParents in new IEnumTopologyParent[] { ipEdge.get_LeftParents(true), ipEdge.get_RightParents(true) })
                                {
                                    ipSidedParents.Reset();
                                    for (esriTopologyParent pSided = ipSidedParents.Next(); pSided.m_pFC != null; pSided = ipSidedParents.Next())
                                        sidedParentKeys.Add(((IDataset)pSided.m_pFC).Name + ":" + pSided.m_FID);
                                }

                                ipParents = ipEdge.Parents;
                                pTopoParent = ipParents.Next();
                                ipParentFeatureClass = pTopoParent.m_pFC;

                                while (ipParentFeatureClass != null)
                                {
                                    if (ipFeature != null)
                                    {
                                        Marshal.ReleaseComObject(ipFeature);
                                        ipFeature = null;
                                    }

                                    // Only parents missing from the sided set are added.
                                    if (!sidedParentKeys.Contains(((IDataset)ipParentFeatureClass).Name + ":" + pTopoParent.m_FID))
                                    {
                                        ipFeature = ipParentFeatureClass.GetFeature(pTopoParent.m_FID);

                                        // Unsided parents are tagged IsLeft false, so they join
                                        // the right-side list for labels and ADIZ, and they also
                                        // count toward the symbology.
                                        airBoundarieList.Add(new AirBoundaryArea_Line_Helper(ipFeature, ipLabelFieldIndexDictionary, null, false));
                                    }


                                    //Get Next
                                    pTopoParent = ipParents.Next();
                                    ipParentFeatureClass = pTopoParent.m_pFC;
                                }
                            }
                            #endregion
                            #region Product Logic
                            // The helper list is split by IsLeft, so unsided parents end up in the
                            // right list.
                            List<AirBoundaryArea_Line_Helper> leftBoundaryList = airBoundarieList.Where(o => o.IsLeft).ToList();
                            List<AirBoundaryArea_Line_Helper> rightBoundaryList = airBoundarieList.Where(o => o.IsLeft == false).ToList();

                            // Each side's label comes from GetLabel, and an empty list gives an
                            // empty label.
                            strNameLeft = GetLabel(leftBoundaryList);
                            strNameRight = GetLabel(rightBoundaryList);

                            int HasADIZIndex = ipLineFCEdit.Fields.FindField("HasADIZ");
                            AirBoundaryADIZ boundaryLeftADIZ = GetADIZ(leftBoundaryList);
                            AirBoundaryADIZ boundaryRightADIZ = GetADIZ(rightBoundaryList);

                            int iHasADIZ = 0;
                            // If both sides have an ADIZ the value is 5. If only the left side has
                            // one, the left value is used and the edge is flipped. If only the
                            // right side has one, the right value is used. If neither has one, the
                            // value is 0. After a flip, a left-only ADIZ lies on the right side of
                            // the stored line.
                            if (boundaryLeftADIZ != AirBoundaryADIZ.None || boundaryRightADIZ != AirBoundaryADIZ.None)
                            {
                                if (boundaryLeftADIZ != AirBoundaryADIZ.None && boundaryRightADIZ != AirBoundaryADIZ.None)
                                {
                                    iHasADIZ = 5;
                                }
                                else
                                {
                                    if (boundaryLeftADIZ != AirBoundaryADIZ.None)
                                    {
                                        iHasADIZ = (int)boundaryLeftADIZ;
                                        bRequiresFlip = true;
                                    }
                                    else
                                    {
                                        iHasADIZ = (int)boundaryRightADIZ;
                                    }
                                }
                            }

                            // The symbology comes from all parents of the edge. The flip flag
                            // swaps which side's FIR and UIR parents are read as left.
                            lngIndex = GetSymbologyCode(airBoundarieList, bRequiresFlip);


                            // fc_subtype and HasADIZ are written to the reused buffer for every
                            // edge, so no value is left over from the previous insert.
                            ipFeatureBuffer.set_Value(ipLineFCEdit.Fields.FindField("fc_subtype"), lngIndex);
                            ipFeatureBuffer.set_Value(HasADIZIndex, iHasADIZ);

                            #endregion

                            // The geometry is reversed below, which swaps the sides, so the labels
                            // are swapped to stay with their areas.
                            if (bRequiresFlip)
                            {
                                string strTempNameLeft = strNameLeft;
                                strNameLeft = strNameRight;
                                strNameRight = strTempNameLeft;
                            }

                            if (strNameLeft.Length > 255)
                            {
                                ipFeatureBuffer.set_Value(ipLineFCEdit.Fields.FindField("Left_Label"), strNameLeft.Substring(0, 255));
                            }
                            else
                            {
                                ipFeatureBuffer.set_Value(ipLineFCEdit.Fields.FindField("Left_Label"), strNameLeft);
                            }
                            if (strNameRight.Length > 255)
                            {
                                ipFeatureBuffer.set_Value(ipLineFCEdit.Fields.FindField("Right_Label"), strNameRight.Substring(0, 255));
                            }
                            else
                            {
                                ipFeatureBuffer.set_Value(ipLineFCEdit.Fields.FindField("Right_Label"), strNameRight);
                            }

                            IZAware ipZAware = ipEdge.Geometry as IZAware;
                            ipZAware.ZAware = false;
                            ICurve ipCurveGeom = ipEdge.Geometry as ESRI.ArcGIS.Geometry.ICurve;

                            if (bRequiresFlip)
                            {
                                ipCurveGeom.ReverseOrientation();
                                ipFeatureBuffer.Shape = ipCurveGeom as ESRI.ArcGIS.Geometry.IGeometry;
                            }
                            else
                            {
                                ipFeatureBuffer.Shape = ipEdge.Geometry;
                            }

                            ipInsertCursor.InsertFeature(ipFeatureBuffer);

                            dI = dI + 1;
                            if (dI > 100)
                            {
                                dI = 0;
                                ipInsertCursor.Flush();
                            }

                            ipEdge.Visited = true;

                        }

                        ipEdge = ipEdges.Next();
                    }

                    ipStatusBar.HideProgressBar();
                    // The final flush puts all buffered lines in the scratch class before the
                    // dissolve reads it.
                    ipInsertCursor.Flush();

                    #region Dissolve Lines

                    IFeatureLayer pLineFlayer = new FeatureLayerClass();
                    pLineFlayer.Name = "Input";
                    pLineFlayer.FeatureClass = ipLineFC;
                    // The scratch line class is passed to the tool by catalog path, taken from a
                    // data element built from the class's full name.
                    IName iName = ((IDataset)ipLineFC).FullName;
                    ESRI.ArcGIS.Geodatabase.IDataElement inputDataElement = gpUtilities.MakeDataElementFromNameObject(iName);

                    // The dissolve merges lines that share all four values: both labels,
                    // fc_subtype and HasADIZ.
                    List<string> dissolveFieldList = new List<string>() { "Left_Label", "Right_Label", "fc_subtype", "HasADIZ" };
                    // The output goes next to the scratch classes, named Line_Dissolve_ plus the
                    // formatted map ID. CopyFromScratch reads it by that prefix.
                    string dissolveOutputFile = System.IO.Path.Combine(ipScratchWS.PathName, "Line_Dissolve_" + Utilities.FormatMapID(sMapID));
                    IVariantArray dis_Values = new VarArrayClass();
                    // The arguments follow the Dissolve tool's order: input path, output path,
                    // dissolve fields joined with "; ", an empty statistics list, SINGLE_PART for
                    // the multipart option and DISSOLVE_LINES for the line option.
                    dis_Values.Add(inputDataElement.CatalogPath);
                    dis_Values.Add(dissolveOutputFile);
                    dis_Values.Add(String.Join("; ", dissolveFieldList.ToArray()));
                    dis_Values.Add("");
                    dis_Values.Add("SINGLE_PART");
                    dis_Values.Add("DISSOLVE_LINES");

                    // Execute runs the tool in place, with no cancel tracker.
                    IGeoProcessorResult result = gp.Execute("Dissolve_management", dis_Values, null);
                    #endregion

                    #region Copy Features from Scrap to Filtered FCs in Product Database

                    // The dissolve runs whatever the option is, and the option only decides what
                    // is copied. With all types merged, only the dissolved lines are copied.
                    if (cmbMerge.SelectedIndex >= 0 && cmbMerge.SelectedIndex == m_iMergeAllIndex)
                    {
                        IToolResultStatistic ipToolResultStatistic = Utilities.CopyFromScratch(ipScratchFW, ipProdFW, sMapID, ipStatusBar, pPCatInstanceGeometry, "Line_Dissolve_", "", "Merge All Features");
                        ipToolResultStatisticCollection.Add(ipToolResultStatistic);
                    }
                    else if (cmbMerge.SelectedIndex >= 0 && cmbMerge.SelectedIndex == m_iNoAdizIndex)
                    {
                        // With all types except ADIZ merged, the copy takes dissolved lines with
                        // HasADIZ = 0 plus undissolved LineFC_ lines with HasADIZ <> 0. This gives
                        // two statistics entries for the instance.
                        IToolResultStatistic ipToolResultStatistic_Dissolve = Utilities.CopyFromScratch(ipScratchFW, ipProdFW, sMapID, ipStatusBar, pPCatInstanceGeometry, "Line_Dissolve_", string.Format("{0} = 0", "HasADIZ"), "Merge All Non-Adiz Features");
                        IToolResultStatistic ipToolResultStatistic_NoDissolve = Utilities.CopyFromScratch(ipScratchFW, ipProdFW, sMapID, ipStatusBar, pPCatInstanceGeometry, "LineFC_", string.Format("{0} <> 0", "HasADIZ"), "Adiz Features");

                        ipToolResultStatisticCollection.Add(ipToolResultStatistic_Dissolve);
                        ipToolResultStatisticCollection.Add(ipToolResultStatistic_NoDissolve);
                    }
                    else if (cmbMerge.SelectedIndex >= 0 && cmbMerge.SelectedIndex == m_iNoMergeIndex)
                    {
                        // With no merge, only the undissolved LineFC_ lines are copied. A
                        // SelectedIndex of -1 matches no branch, so nothing is copied for the
                        // instance.
                        IToolResultStatistic ipToolResultStatistic = Utilities.CopyFromScratch(ipScratchFW, ipProdFW, sMapID, ipStatusBar, pPCatInstanceGeometry, "LineFC_", "", "No Merge Features");
                        ipToolResultStatisticCollection.Add(ipToolResultStatistic);
                    }
                    #endregion

                    if (ipStatusBar != null)
                        ipStatusBar.HideProgressBar();
                    ipEditor.StopEditing(true);
                }

                #region Display Result Statistics Dialog
                using (ToolResultStatisticsDialog ipToolResultStatisticsDialog = new ToolResultStatisticsDialog())
                {
                    ipToolResultStatisticsDialog.Text = this.Text;
                    ipToolResultStatisticsDialog.Icon = this.Icon;
                    ipToolResultStatisticsDialog.ShowIcon = true;
                    ipToolResultStatisticsDialog.GroupKeywordCaption = AeronauticalDesktopConstants.ToolResultStatisticInstance;
                    ipToolResultStatisticsDialog.LayerCaption = "Tool";
                    ipToolResultStatisticsDialog.Initialize(ipToolResultStatisticCollection);
                    ipToolResultStatisticsDialog.ShowDialog();
                }
                #endregion
            }
            catch (Exception ex)
            {
                if (ipEditor != null)
                    ipEditor.StopEditing(true);
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
            finally
            {
                Utilities.g_bHasADIZ_CExt = false;
                Utilities.g_bHasADIZ_CInt = false;
                Utilities.g_bHasADIZ_Int = false;
                Utilities.g_bHasADIZ_Ext = false;
                Utilities.g_bADIZSet = false;
                ipScratchFW = null;
                ipScratchWS = null;
                if (ipFeature != null)
                {
                    Marshal.ReleaseComObject(ipFeature);
                    ipFeature = null;
                }
                if (ipInsertCursor != null)
                {
                    Marshal.ReleaseComObject(ipInsertCursor);
                    ipInsertCursor = null;
                }
                // The geoprocessor's AddOutputsToMap setting is restored to the value saved before
                // the run.
                if (gp != null)
                {
                    gp.AddOutputsToMap = blnOldAddOutputsToMapValue;
                    gp = null;
                }

            }
        }

        /// <summary>
        /// Reduces one side's areas to a single ADIZ value. The distinct non-None values are taken:
        /// one value is returned as it is, two or more different values give External, and none
        /// gives None. For example, Internal and External on the same side give External.
        /// </summary>
        private AirBoundaryADIZ GetADIZ(List<AirBoundaryArea_Line_Helper> ipAirBoundaries)
        {
            AirBoundaryADIZ iHasADIZ = AirBoundaryADIZ.None;
            List<AirBoundaryADIZ> typeList = ipAirBoundaries.Select(o => o.HasADIZ).Distinct().ToList();
            typeList.RemoveAll(o => o == AirBoundaryADIZ.None); //Filter out NULL
            typeList = typeList.Distinct().ToList(); //Filter out duplicates

            if (typeList.Count > 0)
            {
                if (typeList.Count == 1)
                    return typeList[0];
                else
                    return AirBoundaryADIZ.External;
            }
            return iHasADIZ;
        }

        /// <summary>
        /// Builds one side's label grouped by ICAO. For each distinct ICAO, in sorted order, the
        /// names are split into FIR/UIR names and the rest, and GetTypeSectorList renders each name
        /// with its types and sectors. Groups with a FIR or UIR area get their ICAO appended and
        /// come first. One FIR area named ALPHA, with ICAO AAAA and no sector, gives "ALPHA FIR
        /// AAAA". An empty list gives an empty string.
        /// </summary>
        private string GetLabel(List<AirBoundaryArea_Line_Helper> ipAirBoundaries)
        {
            string strName = "";

            if (ipAirBoundaries.Count > 0)
            {
                ipAirBoundaries.OrderBy(o => o.Priority);

                List<string> icaoList = (from o in (from o in ipAirBoundaries
                                                    group o by o.ICAO)
                                         select o.First()).Select(o => o.ICAO).ToList();

                //Get a list of ICAO
                List<string> icaoUniqueList = ipAirBoundaries.Select(o => o.ICAO).Distinct().ToList();
                // The ICAO groups are handled in sorted order, so the same set of areas gives the
                // same label whatever order the topology returned them in.
                icaoUniqueList.Sort();

                List<string> icaoLabelList = new List<string>();
                List<string> icaoLabelFIRUIRList = new List<string>();

                //Now loop through each ICAO 
                foreach (var sICAO in icaoUniqueList)
                {
                    // Names are compared by CleanName. FIR/UIR names come from areas typed FIR or
                    // UIR. Any other name that matches none of them, ignoring case, goes to the
                    // non-FIR/UIR list, so a name used by both a FIR and an ARTCC area appears
                    // once, in the FIR/UIR list.
                    string strICAOLabel = "";
                    //Get the list of boundaries with the specific ICAO
                    List<AirBoundaryArea_Line_Helper> icaoBoundaryList = ipAirBoundaries.Where(o => o.ICAO == sICAO).ToList();

                    //Get Distinct List of FIR and UIR type Name
                    List<string> icaoBoundaryFIRUIRNameList = icaoBoundaryList.Where(o => o.TypeCode.ToLower() == "fir" || o.TypeCode.ToLower() == "uir")
                        .Select(o => o.CleanName).Distinct().ToList();
                    //Get Distinct List of Non-FIR/UIR names - This will consist of all Non-FIR/UIR Types, which include ADIZ, ARTCC, ARTCE, etc.
                    List<string> icaoBoundaryNonFIRUIRNameList = icaoBoundaryList.Where(o => icaoBoundaryFIRUIRNameList.Count(x => 
                    x.ToLower() == o.CleanName.ToLower()) == 0).Select(o => o.CleanName).Distinct().ToList();

                    //Sort the Lists
                    icaoBoundaryFIRUIRNameList.Sort();
                    icaoBoundaryNonFIRUIRNameList.Sort();

                    List<string> icaoTypeSectorList = new List<string>();

                    // Non-FIR/UIR names ending in " FIR" move to the front of the FIR/UIR list.
                    // firNameList keeps those names with " FIR" removed, and GetTypeSectorList
                    // then writes a FIR/UIR-typed area with that bare name without the name.
                    // Because each is inserted at index 0, the moved names end up in reverse
                    // sorted order.
                    List<string> firNameList = icaoBoundaryNonFIRUIRNameList.Where(o => o.ToUpper().EndsWith(" FIR")).Select(o => o.Replace(" FIR", "")).ToList();
                    List<string> firNameList2 = icaoBoundaryNonFIRUIRNameList.Where(o => o.ToUpper().EndsWith(" FIR")).ToList();
                    icaoBoundaryNonFIRUIRNameList.RemoveAll(o => firNameList2.Contains(o));

                    foreach (var sFIR in firNameList2)
                    {
                        icaoBoundaryFIRUIRNameList.Insert(0, sFIR);
                    }

                    // Non-FIR/UIR parts are rendered first and FIR/UIR parts after them, both into
                    // icaoTypeSectorList in that order.
                    GetTypeSectorList(icaoBoundaryList, icaoBoundaryNonFIRUIRNameList, icaoTypeSectorList);
                    GetTypeSectorList(icaoBoundaryList, icaoBoundaryFIRUIRNameList, icaoTypeSectorList, firNameList);

                    strICAOLabel = "";
                    // With any FIR or UIR area, the ICAO follows the joined parts. BRAVO typed
                    // ARTCC and ALPHA typed FIR, both under ICAO AAAA and without sectors, give
                    // "BRAVO ARTCC/ALPHA FIR AAAA".
                    if (icaoBoundaryList.Where(o => o.TypeCode.ToLower() == "fir" || o.TypeCode.ToLower() == "uir").Count() > 0)
                    {
                        strICAOLabel = string.Format("{0} {1}", string.Join("/", icaoTypeSectorList.ToArray()), sICAO);
                        icaoLabelFIRUIRList.Add(strICAOLabel);
                    }
                    else
                    {
                        strICAOLabel = string.Format("{0}", string.Join("/", icaoTypeSectorList.ToArray()));
                        icaoLabelList.Add(strICAOLabel);
                    }
                }

                //Labels with FIR or UIR come first, followed by the labels without them
                if (icaoLabelFIRUIRList.Count > 0 && icaoLabelList.Count > 0)
                {

                    // ICAO labels with FIR or UIR come first, then the others, all joined by
                    // slashes.
                    strName = string.Concat(string.Join("/", icaoLabelFIRUIRList.ToArray()), "/", string.Join("/", icaoLabelList.ToArray()));
                }
                else if (icaoLabelFIRUIRList.Count > 0)
                {
                    strName = string.Format("{0}", string.Join("/", icaoLabelFIRUIRList.ToArray()));
                }
                else if (icaoLabelList.Count > 0)
                {
                    strName = string.Format("{0}", string.Join("/", icaoLabelList.ToArray()));
                }
            }

            return strName;
        }

        /// <summary>
        /// Writes each given name as the name followed by its parts into ipNameLabelList. Areas of
        /// that name that have a sector are grouped by type, and each type gives the type followed
        /// by its sectors. Types that occur only without a sector follow as bare type codes. ADIZ
        /// adds no type text, and RADAR is replaced by its frequencies. For example, BRAVO with
        /// ARTCC sectors 1 and 2 and a sectorless ACC gives "BRAVO ARTCC 1/2/ACC".
        /// </summary>
        private void GetTypeSectorList(List<AirBoundaryArea_Line_Helper> ipICAOBoundaryList, List<string> ipNonFIRUIRNameList,
    List<string> ipNameLabelList, List<string> ipFIRIgnoreNameList = null)
        {
            foreach (var sNonFIRUIRName in ipNonFIRUIRNameList)
            {
                List<string> strTypeAndSectorList = new List<string>();

                List<AirBoundaryArea_Line_Helper> boundariesList = (from o in ipICAOBoundaryList
                                                                    where o.CleanName == sNonFIRUIRName
                                                                    select o).ToList();

                List<AirBoundaryArea_Line_Helper> areasList = (from o in boundariesList
                                                               where o.HasSector == true select o).ToList();

                // Types are made distinct by exact spelling but are matched without case below.
                List<string> typeList = areasList.Select(o => o.TypeCode).Distinct().ToList();
                typeList.Sort(m_oTypeCodeComparer);

                //Print areas first - use sectors
                foreach (var sType in typeList)
                {
                    List<AirBoundaryArea_Line_Helper> subareasList = (from o in areasList
                                                                      where o.TypeCode.ToLower() == sType.ToLower()
                                                                      select o).ToList();

                    string strSectors = GetSectorText(subareasList);

                    string strText = "";
                    // ADIZ contributes empty text, RADAR contributes only its sectors, and any
                    // other type is written before its sectors.
                    if (sType.ToLower() == "adiz")
                    {
                        strText = "";
                    }
                    else if (sType.ToLower() == "radar")
                    {
                        strText = strSectors;
                    }
                    else
                    {
                        strText = string.Format("{0} {1}", sType, strSectors);
                    }

                    // RADAR parts end with the sorted frequencies of those areas, for example "1/2
                    // 118.1 121.5".
                    if (sType.ToLower() == "radar")
                    {
                        string strFreq = GetComFreq(subareasList);
                        strText = string.Format("{0} {1}", strText.Trim(), strFreq);
                    }

                    strTypeAndSectorList.Add(strText.Trim());
                }

                //Print lines next - don't use sectors
                List<AirBoundaryArea_Line_Helper> linesList =
                    (from o in boundariesList
                     where typeList.Count(x => x.ToLower() == o.TypeCode.ToLower()) == 0
                     select o).ToList();

                // Areas whose type, ignoring case, has no sectored area under the same name are
                // written as bare type codes. ADIZ is dropped, and RADAR is replaced by the
                // frequencies, which are added after the sort so they come last.
                List<string> geomTypeList = linesList.Select(o => o.TypeCode).Distinct().ToList();
                geomTypeList.RemoveAll(o => o.ToLower() == "adiz");
                geomTypeList.Sort(m_oTypeCodeComparer);

                if (geomTypeList.Count(o => o.ToLower() == "radar") > 0)
                {
                    geomTypeList.RemoveAll(o => o.ToLower() == "radar");
                    string strFreq = GetComFreq(linesList);
                    if (!string.IsNullOrEmpty(strFreq))
                        geomTypeList.Add(strFreq);
                }

                strTypeAndSectorList.AddRange(geomTypeList);

                string strFIRName = sNonFIRUIRName;
                // A name that matches a stripped " FIR" name, ignoring case, is written without
                // the name, leaving only its type parts.
                if (ipFIRIgnoreNameList != null && ipFIRIgnoreNameList.Count(o => o.ToUpper() == sNonFIRUIRName.ToUpper()) > 0)
                {
                    strFIRName = "";
                }
                // Trimming removes the leading space left when the name is blanked.
                ipNameLabelList.Add(string.Format("{0} {1}", strFIRName, string.Join("/", strTypeAndSectorList.ToArray())).Trim());
            }
        }

        /// <summary>
        /// Collects the frequencies of all given areas, removes duplicates, sorts them ascending
        /// with PLTSAlphanumericComparer and joins them with single spaces. An empty result gives
        /// an empty string.
        /// </summary>
        private static string GetComFreq(List<AirBoundaryArea_Line_Helper> ipNameBoundaryList)
        {
            string strFreq = "";

            List<List<string>> boundaryFreqList = (from o in ipNameBoundaryList
                                                   select o.Com_FreqList).ToList();

            List<string> oFreqList = new List<string>();

            foreach (List<string> icaoFreq in boundaryFreqList)
            {
                if (icaoFreq.Count > 0)
                {
                    oFreqList.AddRange(icaoFreq);
                }
            }

            if (oFreqList.Count > 0)
            {
                oFreqList = oFreqList.Distinct().ToList();

                PLTSAlphanumericComparer oComparer = new PLTSAlphanumericComparer();
                oComparer.Ascending = true;
                oFreqList.Sort(oComparer);

                strFreq = string.Join(" ", oFreqList.ToArray());

            }
            return strFreq;
        }

        /// <summary>
        /// Builds sector text from the areas with a non-empty Sector. Areas without sector text
        /// contribute their distinct sorted sectors joined by slashes. Areas with sector text and
        /// both a prefix and a postfix give the prefix, SCTR and the sorted postfixes for each
        /// prefix. A missing postfix gives the sorted prefixes then SCTR, and a missing prefix
        /// gives SCTR then the sorted postfixes. All pieces are joined by slashes, for example
        /// "1/2/N SCTR A/B".
        /// </summary>
        private static string GetSectorText(List<AirBoundaryArea_Line_Helper> ipNameBoundaryList)
        {
            string strText = "";
            List<string> strList = new List<string>();

            List<AirBoundaryArea_Line_Helper> sectorABList = ipNameBoundaryList.Where(o => string.IsNullOrEmpty(o.Sector) == false).ToList();
            List<AirBoundaryArea_Line_Helper> nonPostPrefixABList = sectorABList.Where(o => o.HasSectorText == false).ToList();
            List<AirBoundaryArea_Line_Helper> PostPrefixABList = sectorABList.Where(o => o.HasSectorText == true).ToList();

            //Print Non Post/Prefix 
            if (nonPostPrefixABList.Count > 0)
            {
                List<string> nonPostPrefixSectortList = nonPostPrefixABList.Select(o => o.Sector).Distinct().ToList();
                nonPostPrefixSectortList.Sort();
                strText = string.Join("/", nonPostPrefixSectortList.ToArray());
                if (!string.IsNullOrEmpty(strText))
                    strList.Add(strText);
            }

            if (PostPrefixABList.Count > 0)
            {
                List<AirBoundaryArea_Line_Helper> prefixNull = PostPrefixABList.Where(o => string.IsNullOrEmpty(o.SectorPrefix)).ToList();
                List<AirBoundaryArea_Line_Helper> postfixNull = PostPrefixABList.Where(o => string.IsNullOrEmpty(o.SectorPostfix)).ToList();
                List<AirBoundaryArea_Line_Helper> bothPresent = PostPrefixABList.Where(o => !string.IsNullOrEmpty(o.SectorPrefix) && !string.IsNullOrEmpty(o.SectorPostfix)).ToList();

                List<string> prefixBothPresentList = bothPresent.Select(o => o.SectorPrefix).Distinct().ToList();
                // Prefixes keep the order in which they first appear; only their postfixes are
                // sorted.
                foreach (var sPrefix in prefixBothPresentList)
                {
                    string strPrefix = "";
                    List<AirBoundaryArea_Line_Helper> abPresentList = bothPresent.Where(o => o.SectorPrefix == sPrefix).ToList();

                    if (abPresentList.Count > 0)
                    {
                        List<string> postfixList = abPresentList.Select(o => o.SectorPostfix).Distinct().ToList();
                        postfixList.Sort();
                        strPrefix = string.Format("{0} {1} {2}", sPrefix, "SCTR", string.Join("/", postfixList.ToArray()));
                    }

                    if (!string.IsNullOrEmpty(strPrefix))
                        strList.Add(strPrefix);

                }

                if (postfixNull.Count > 0)
                {
                    List<string> prefixList = postfixNull.Select(o => o.SectorPrefix).Distinct().ToList();
                    prefixList.Sort();
                    strText = string.Format("{0} {1}", string.Join("/", prefixList.ToArray()), "SCTR");
                    if (!string.IsNullOrEmpty(strText))
                        strList.Add(strText);

                }

                if (prefixNull.Count > 0)
                {
                    List<string> postfixList = prefixNull.Select(o => o.SectorPostfix).Distinct().ToList();
                    postfixList.Sort();
                    strText = string.Format("{0} {1}", "SCTR", string.Join("/", postfixList.ToArray()));
                    if (!string.IsNullOrEmpty(strText))
                        strList.Add(strText);
                }

            }

            strText = string.Join("/", strList.ToArray());


            return strText;
        }

        /// <summary>
        /// Picks a symbology name for the edge and looks it up in m_ipSymbologyDictionary,
        /// returning -99999 when there is no such key. FIR/UIR areas take precedence and give a
        /// sided name. Otherwise any CTA or TCA gives CTA, any UTA gives UTA, and failing those the
        /// type code of the lowest-Priority area is used. A left FIR with a right UIR and FIR, no
        /// flip and no sectors gives LFIR_RUIRFIR, code 25.
        /// </summary>
        private int GetSymbologyCode(List<AirBoundaryArea_Line_Helper> ipAirboundaryLines, bool blnFlipGeometry)
        {
            int iSymbologyCode = -99999;
            string strSymTypeName = "";
            // This sector flag first covers every area. In the FIR/UIR branch it is computed again
            // from the FIR and UIR areas alone.
            bool lngHasSector = ipAirboundaryLines.Where(o => o.HasSector).Count() > 0;

            if (ipAirboundaryLines.Where(o => o.TypeCode.ToUpper() == "UIR" || o.TypeCode.ToUpper() == "FIR").Count() > 0)
            {
                List<AirBoundaryArea_Line_Helper> leftUIRFIRList = ipAirboundaryLines.Where(o => (o.TypeCode.ToUpper() == "UIR" || o.TypeCode.ToUpper() == "FIR") && o.IsLeft == true).ToList();
                List<AirBoundaryArea_Line_Helper> rightUIRFIRList = ipAirboundaryLines.Where(o => (o.TypeCode.ToUpper() == "UIR" || o.TypeCode.ToUpper() == "FIR") && o.IsLeft == false).ToList();

                string strLeft = "";
                string strRight = "";

                // When the edge is flipped, the right areas are read as left and the left areas as
                // right. A lone left FIR with the flip gives RFIR, code 11.
                if (blnFlipGeometry)
                {
                    strLeft = GetUIRFIRString(rightUIRFIRList, true);
                    strRight = GetUIRFIRString(leftUIRFIRList, false);
                }
                else
                {
                    strLeft = GetUIRFIRString(leftUIRFIRList, true);
                    strRight = GetUIRFIRString(rightUIRFIRList, false);
                }


                // The _Sector suffix needs every FIR and UIR area of the edge to have a sector; a
                // single FIR without one removes it.
                if (ipAirboundaryLines.Where(o => (o.TypeCode.ToUpper() == "UIR" || o.TypeCode.ToUpper() == "FIR") && o.HasSector == false).Count() > 0)
                {
                    lngHasSector = false;
                }
                else
                {
                    lngHasSector = ipAirboundaryLines.Where(o => (o.TypeCode.ToUpper() == "UIR" || o.TypeCode.ToUpper() == "FIR") && o.HasSector == true).Count() > 0;
                }



                // The left and right parts are joined with an underscore, and a missing side
                // leaves just the other part: a lone left FIR gives LFIR, code 9.
                if (!string.IsNullOrEmpty(strLeft))
                {
                    strSymTypeName = strLeft;
                }

                if (!string.IsNullOrEmpty(strRight))
                {
                    if (string.IsNullOrEmpty(strSymTypeName))
                    {
                        strSymTypeName = strRight;
                    }
                    else
                    {
                        strSymTypeName = string.Format("{0}_{1}", strSymTypeName, strRight);
                    }
                }

                if (lngHasSector == true)
                {
                    strSymTypeName += "_Sector";
                }
            }
            else if (ipAirboundaryLines.Where(o => o.TypeCode.ToUpper() == "CTA" || o.TypeCode.ToUpper() == "TCA").Count() > 0)
            {
                // CTA and TCA both map to the CTA key, code 44, whatever side they are on.
                strSymTypeName = "CTA";
            }
            else if (ipAirboundaryLines.Where(o => o.TypeCode.ToUpper() == "UTA").Count() > 0)
            {
                // Any UTA area maps to code 3.
                strSymTypeName = "UTA";
            }
            else
            {
                // An empty list leaves the name empty, and the lookup then returns -99999.
                if (ipAirboundaryLines.Count > 0)
                {
                    // The type of the lowest-Priority area is taken, whatever its side. Its type
                    // code must match a dictionary key exactly, otherwise -99999 is returned.
                    ipAirboundaryLines = ipAirboundaryLines.OrderBy(o => o.Priority).ToList();
                    strSymTypeName = ipAirboundaryLines.FirstOrDefault().TypeCode;
                }
            }

            if (m_ipSymbologyDictionary.ContainsKey(strSymTypeName))
            {
                iSymbologyCode = m_ipSymbologyDictionary[strSymTypeName];
            }

            return iSymbologyCode;
        }

        /// <summary>
        /// Returns L or R, chosen by blnIsLeft, followed by UIR if any area is UIR and FIR if any
        /// area is FIR, or an empty string when neither occurs. A list with both types gives
        /// LUIRFIR, matching the key order in the symbology dictionary.
        /// </summary>
        private string GetUIRFIRString(List<AirBoundaryArea_Line_Helper> ipAirboundaryLines, bool blnIsLeft)
        {
            string strName = "";

            bool blnIsUIR = ipAirboundaryLines.Where(o => o.TypeCode.ToUpper() == "UIR").Count() > 0;
            bool blnIsFIR = ipAirboundaryLines.Where(o => o.TypeCode.ToUpper() == "FIR").Count() > 0;

            if (blnIsFIR || blnIsUIR)
            {
                strName = blnIsLeft ? "L" : "R";

                if (blnIsUIR)
                {
                    strName += "UIR";
                }
                if (blnIsFIR)
                {
                    strName += "FIR";
                }
            }

            return strName;
        }

        /// <summary>
        /// Closes the dialog; an exception while closing is reported instead of thrown.
        /// </summary>
        protected override void closeButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(this.GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// The create button is enabled only while at least one instance is checked.
        /// </summary>
        protected override void aeronauticalTreeViewUserControl1_AfterLayerCheckChanged(object sender, Infragistics.Win.UltraWinTree.NodeEventArgs e)
        {
            OKButton.Enabled = aeronauticalTreeViewUserControl.InstanceListToProcess().Count > 0;
        }

        /// <summary>
        /// Adds the trimmed icao value of a parent to the side's ICAO set used by CalculateLabel.
        /// ADIZ parents, null values, NULL and UNK are skipped, and each code is added once. A
        /// class without an icao field adds nothing.
        /// </summary>
        private void Get_ICAO(IFeatureClass pParentFeatureClass, Dictionary<string, string> pICAODic, IFeature pParent, string strType)
        {
            int lngICAO_Index = pParentFeatureClass.Fields.FindField("icao");
            string strICAO = string.Empty;

            if (lngICAO_Index != -1 && strType != "ADIZ" &&
                !WelreTo.Utilities.GetValueIsNull(pParent.get_Value(lngICAO_Index)))
            {
                strICAO = (pParent.get_Value(lngICAO_Index)).ToString().Trim();
                if (!pICAODic.ContainsKey(strICAO))
                {
                    Utilities.pDebug.PrintDebug(string.Format(Resources.ABIcao, strICAO));
                    if (strICAO != "NULL" && strICAO != "UNK")
                    {
                        pICAODic.Add(strICAO, string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the trimmed bdry_sector value to the side's sector set. A missing field, null,
        /// NULL, UNK and duplicates are skipped. The set's size is later compared with the side's
        /// parent count.
        /// </summary>
        private void GetTheSector_db(IFeatureClass pParentFeatureClass, Dictionary<string, string> pICAODic, IFeature pParent)
        {
            int lngICAO_Index = pParentFeatureClass.Fields.FindField("bdry_sector");
            string strICAO = string.Empty;

            if (lngICAO_Index != -1 && !WelreTo.Utilities.GetValueIsNull(pParent.get_Value(lngICAO_Index)) &&
               (pParent.get_Value(lngICAO_Index)).ToString().Trim() != "NULL" && (pParent.get_Value(lngICAO_Index)).ToString().Trim() != "UNK")
            {
                strICAO = (pParent.get_Value(lngICAO_Index)).ToString().Trim();
                if (!pICAODic.ContainsKey(strICAO))
                {
                    pICAODic.Add(strICAO, string.Empty);
                }
            }
        }

        /// <summary>
        /// Splits the parent's Name at its use code through Utilities. The part before goes into
        /// pNameDic and the part after into pNameDic2, each added once and never as NULL or UNK. A
        /// missing or null Name adds nothing.
        /// </summary>
        private void GetTheName(IFeatureClass pParentFeatureClass, IFeature pParent, Dictionary<string, string> pNameDic, Dictionary<string, string> pNameDic2)
        {
            int lngName = pParentFeatureClass.Fields.FindField("Name");
            string strName = string.Empty, strName2 = string.Empty;

            if (lngName != -1 && !WelreTo.Utilities.GetValueIsNull(pParent.get_Value(lngName)))
            {
                strName = Utilities.GetNameBeforeUseCode((pParent.get_Value(lngName)).ToString());
                strName2 = Utilities.GetNameAfterUseCode((pParent.get_Value(lngName)).ToString());
                if (!pNameDic.ContainsKey(strName))
                {
                    Utilities.pDebug.PrintDebug(string.Format(Resources.ABName, strName));
                    if (strName != "NULL" && strName != "UNK")
                    {
                        pNameDic.Add(strName, string.Empty);
                    }
                }
                if (!pNameDic2.ContainsKey(strName2) && strName2 != "NULL" && strName2 != "UNK")
                {
                    pNameDic2.Add(strName2, string.Empty);
                }
            }
        }

        /// <summary>
        /// Appends the parent's subtype to the category string as *n*, after ", " when the string
        /// is not empty, and only when the subtype is not yet in pSubtypeDic. For example "*4*"
        /// plus subtype 7 gives "*4*, *7*". Values 6 and 3 are never stored in the dictionary, so
        /// they are appended again each time they occur.
        /// </summary>
        private string Track_TheSubtype(IFeature pParent, int lngIndex, string strFC_SUBTYPE_CAT, Dictionary<int, string> pSubtypeDic)
        {
            string FC_Subtype_Cat = strFC_SUBTYPE_CAT;

            if (!pSubtypeDic.ContainsKey(System.Convert.ToInt32(pParent.get_Value(lngIndex))))
            {
                if (FC_Subtype_Cat == string.Empty)
                {
                    FC_Subtype_Cat = "*" + (pParent.get_Value(lngIndex)).ToString() + "*";
                }
                else
                {
                    FC_Subtype_Cat = strFC_SUBTYPE_CAT + ", *" + (pParent.get_Value(lngIndex)).ToString() + "*";
                }
                if (System.Convert.ToInt32(pParent.get_Value(lngIndex)) != 6 && System.Convert.ToInt32(pParent.get_Value(lngIndex)) != 3)
                {
                    pSubtypeDic.Add(System.Convert.ToInt32(pParent.get_Value(lngIndex)), string.Empty);
                }
            }
            return FC_Subtype_Cat;
        }

        /// <summary>
        /// The merge option applies only to the newer route, so it is disabled while the older one
        /// is selected.
        /// </summary>
        private void chkUseOld_CheckedChanged(object sender, EventArgs e)
        {
            cmbMerge.Enabled = !chkUseOld.Checked;
        }

        #endregion

        #region Windows Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on the Dispose(true) path; the base dialog
            // then releases its own resources.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.TxtBoxClustTol = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.chkUseOld = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbMerge = new System.Windows.Forms.ComboBox();
            this.MainSplitContainer.Panel1.SuspendLayout();
            this.MainSplitContainer.SuspendLayout();
            this.LeftSplitContainer.Panel1.SuspendLayout();
            this.LeftSplitContainer.Panel2.SuspendLayout();
            this.LeftSplitContainer.SuspendLayout();
            this.RightSplitContainer.Panel2.SuspendLayout();
            this.RightSplitContainer.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // MainSplitContainer
            // 
            this.MainSplitContainer.Size = new System.Drawing.Size(507, 434);
            this.MainSplitContainer.SplitterDistance = 398;
            // 
            // LeftSplitContainer
            // 
            this.LeftSplitContainer.Size = new System.Drawing.Size(507, 398);
            this.LeftSplitContainer.SplitterDistance = 283;
            // 
            // aeronauticalTreeViewUserControl
            // 
            this.aeronauticalTreeViewUserControl.Size = new System.Drawing.Size(277, 392);
            // 
            // RightSplitContainer
            // 
            this.RightSplitContainer.Panel2.Controls.Add(this.tableLayoutPanel1);
            this.RightSplitContainer.Size = new System.Drawing.Size(219, 394);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(3, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 31);
            this.label1.TabIndex = 0;
            this.label1.Text = "Cluster tolerance";
            // 
            // TxtBoxClustTol
            // 
            this.TxtBoxClustTol.AccessibleDescription = "Enter Tolerance";
            this.TxtBoxClustTol.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TxtBoxClustTol.Location = new System.Drawing.Point(99, 34);
            this.TxtBoxClustTol.Name = "TxtBoxClustTol";
            this.TxtBoxClustTol.Size = new System.Drawing.Size(113, 21);
            this.TxtBoxClustTol.TabIndex = 1;
            this.TxtBoxClustTol.Text = "0.0005";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 45F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 55F));
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.TxtBoxClustTol, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.chkUseOld, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.cmbMerge, 0, 3);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(2, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 80F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(215, 390);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // chkUseOld
            // 
            this.chkUseOld.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.chkUseOld, 2);
            this.chkUseOld.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkUseOld.Location = new System.Drawing.Point(3, 118);
            this.chkUseOld.Name = "chkUseOld";
            this.chkUseOld.Size = new System.Drawing.Size(209, 17);
            this.chkUseOld.TabIndex = 2;
            this.chkUseOld.Text = "Use Old Air Boundary Logic";
            this.chkUseOld.UseVisualStyleBackColor = true;
            this.chkUseOld.CheckedChanged += new System.EventHandler(this.chkUseOld_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.label2, 2);
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(3, 62);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(209, 26);
            this.label2.TabIndex = 3;
            this.label2.Text = "Merge Features with similar label and symbology";
            // 
            // cmbMerge
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.cmbMerge, 2);
            this.cmbMerge.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbMerge.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMerge.FormattingEnabled = true;
            this.cmbMerge.Location = new System.Drawing.Point(3, 91);
            this.cmbMerge.Name = "cmbMerge";
            this.cmbMerge.Size = new System.Drawing.Size(209, 21);
            this.cmbMerge.TabIndex = 4;
            // 
            // frmChartSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(517, 444);
            this.MinimumSize = new System.Drawing.Size(525, 471);
            this.Name = "frmChartSelector";
            this.ShowInTaskbar = false;
            this.Text = "Create Air Boundary Lines";
            this.MainSplitContainer.Panel1.ResumeLayout(false);
            this.MainSplitContainer.ResumeLayout(false);
            this.LeftSplitContainer.Panel1.ResumeLayout(false);
            this.LeftSplitContainer.Panel1.PerformLayout();
            this.LeftSplitContainer.Panel2.ResumeLayout(false);
            this.LeftSplitContainer.ResumeLayout(false);
            this.RightSplitContainer.Panel2.ResumeLayout(false);
            this.RightSplitContainer.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
