/*
 * Edits rounding rules, their intervals and the value mappings for each interval, which are stored
 * in geodatabase tables, through a Windows Forms dialog with three linked grids. On load, the
 * rounding-rule, mapping and conversion tables are read into sorted in-memory lists keyed by rule,
 * mapping and conversion ID. The combo boxes and grids are then filled from those lists, and every
 * edit in the UI changes only the lists. The current rule comes from the rule combo box index, the
 * current interval from the interval grid's active row, and the current mapping from the active
 * row of the primary or secondary grid, so list order and display order must stay in step. OK
 * validates the lists, then, inside one edit session, deletes table rows that are no longer held
 * and writes back every interval and mapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.ADF.CATIDs;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.ADF.Connection;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.Controls;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.DataSourcesGDB;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;

using ESRI.Production.Engine;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Properties;

namespace ESRI.Production.Nautical.Dialogs
{
	/// <summary>
	/// Form for updating the rounding rules, mappings, and conversions associated with a pub DB
	/// </summary>
	[ClassInterface(ClassInterfaceType.None),
	Guid("95A6D224-9813-4b26-9A16-0239039FDFAB"),
	ComVisible(true)]
	public class RoundingRuleDefinitionDialog : BaseDialog
	{
		#region Class Members

        #region Grid columns indecies

        /// <summary>
        /// Column positions shared by the three grids. Each data source defines five columns in
        /// this order, and the cell-update handlers read values back by these positions.
        /// </summary>
        private const int c_iGridMinInclusiveIndex = 0;
        private const int c_iGridMinIndex = 1;
        private const int c_iGridMaxIndex = 2;
        private const int c_iGridMaxInclusiveIndex = 3;
        /// <summary>
        /// Precision and mapping share position 4: the interval grid's fifth column holds the
        /// precision, while the primary and secondary grids hold the mapping value there.
        /// </summary>
        private const int c_iGridPrecisionIndex = 4;
        private const int c_iGridMappingIndex = 4;
        private const int c_iGridFieldCount = 5;

        #endregion //Grid columns indecies

        /// <summary>
        /// Passed to Color.FromArgb as alpha, red, green and blue to paint the active row of
        /// whichever grid is being refreshed; every other row has its back colour reset first.
        /// </summary>
        private int[] c_iRowHColor = new int[4] { 255, 255, 255, 174 };

        /// <summary>
        /// Rounding rules keyed by rule ID; each rule owns its intervals, and the table holds one
        /// row per interval. The rule combo lists the rules in this sorted key order, so a combo
        /// index is also an index into Values.
        /// </summary>
        private SortedList<int, tagRoundingRuleAbstraction> m_RoundingRulesList;
        /// <summary>
        /// Mapping ranges keyed by mapping ID. An interval refers to one primary list and,
        /// optionally, one secondary list by ID; a secondary ID of -1 on the interval means it has
        /// no secondary list.
        /// </summary>
        private SortedList<int, List<tagMappingAbstraction>> m_MappingsList;
        /// <summary>
        /// Conversion names keyed by conversion ID, filled on load. The conversion combo shows the
        /// names in key order, so its selected index maps back to an ID through Keys.
        /// </summary>
        private SortedList<int, string> m_ConversionsList;

        /// <summary>
        /// Helper object used throughout to read typed field values out of table rows.
        /// </summary>
        private IPLTSUtils m_ipPLTSUtils;
        private IS57Utils m_ipS57Utils;

        /// <summary>
        /// Workspace holding the tables; it is passed to the Select calls and cast to
        /// IWorkspaceEdit in Commit.
        /// </summary>
        private IWorkspace m_ipWorkspace;

        /// <summary>
        /// Tables read on load; the rule and mapping tables are rewritten on OK, while the
        /// conversions table is only read.
        /// </summary>
        private ITable m_ipRoundingRules;
        private ITable m_ipMappings;
        private ITable m_ipConversions;

        private IContainer m_components;
        private System.Windows.Forms.SplitContainer m_splitContainer1;
        private System.Windows.Forms.Button m_buttonCancel;
        private System.Windows.Forms.SplitContainer m_splitContainer2;
        private System.Windows.Forms.SplitContainer m_splitContainer3;
        private System.Windows.Forms.Button m_buttonOK;
        private System.Windows.Forms.GroupBox m_groupBoxRoundingRules;
        private System.Windows.Forms.GroupBox m_groupBoxInterval;
        private System.Windows.Forms.GroupBox m_groupBoxPrimaryMapping;
        private System.Windows.Forms.GroupBox m_groupBoxSecondaryMapping;
        private System.Windows.Forms.Button m_buttonCreate;
        private System.Windows.Forms.TextBox m_textBoxNew;
        private System.Windows.Forms.Label m_labelNew;
        private System.Windows.Forms.ComboBox m_comboBoxRoundingRule;
        private System.Windows.Forms.Button m_buttonDeleteRoundingRule;
        private System.Windows.Forms.Button m_buttonAddInterval;
        private System.Windows.Forms.Button m_buttonDeleteInterval;
        private System.Windows.Forms.Button m_buttonPrimaryDelete;
        private System.Windows.Forms.Button m_buttonPrimaryAdd;
        private System.Windows.Forms.CheckBox m_checkBoxPreserveLeading;
        private System.Windows.Forms.CheckBox m_checkBoxPreserveTrailing;
        private System.Windows.Forms.CheckBox m_checkBoxApplyDifferentUnits;
        private System.Windows.Forms.Button m_buttonSecondaryDelete;
        private System.Windows.Forms.Button m_buttonSecondaryAdd;
        private System.Windows.Forms.Label m_labelConversion;
        private System.Windows.Forms.ComboBox m_comboBoxConversion;
        private Infragistics.Win.UltraWinGrid.UltraGrid m_IntervalGrid;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource m_IntervalSource;
        private Infragistics.Win.UltraWinGrid.UltraGrid m_PrimaryGrid;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource m_PrimarySource;
        private Infragistics.Win.UltraWinGrid.UltraGrid m_SecondaryGrid;
        private Infragistics.Win.UltraWinDataSource.UltraDataSource m_SecondarySource;
        private System.Windows.Forms.Label m_labelUnits;
        private System.Windows.Forms.ComboBox m_comboBoxUnits;
        private IContainer components;

        #endregion //Class Members

        /// <summary>
        /// Designer setup has to run before ManualInitializeComponent, which configures grid
        /// columns and events that the designer created. The in-memory lists start empty and are
        /// filled by the Load handler.
        /// </summary>
        public RoundingRuleDefinitionDialog()
        {
            InitializeComponent();
            ManualInitializeComponent();

            m_ipPLTSUtils = new PLTSUtilsClass();
            m_ipS57Utils = new S57UtilsClass();

            m_RoundingRulesList = new SortedList<int, tagRoundingRuleAbstraction>();
            m_MappingsList = new SortedList<int, List<tagMappingAbstraction>>();
            m_ConversionsList = new SortedList<int, string>();
        }

        #region Accessors

        /// <summary>
        /// Write-only inputs. The workspace and all three tables must be assigned before the form
        /// loads, because the Load handler searches them straight away.
        /// </summary>
        public IWorkspace Workspace
        {
            set { m_ipWorkspace = value; }
        }

        public ITable RoundingRulesTable
        {
            set { m_ipRoundingRules = value; }
        }

        public ITable MappingsTable
        {
            set { m_ipMappings = value; }
        }

        public ITable ConversionsTable
        {
            set { m_ipConversions = value; }
        }

        #endregion //Accessors

        #region Manual Initialization

        /// <summary>
        /// Adds what the designer does not set: fixed splitters, bracket drop-downs for the
        /// inclusive columns, and the grid event handlers. In each grid, column 0 shows true as '['
        /// and false as '(', and column 3 shows true as ']' and false as ')', which is the notation
        /// ConstructIntervalName uses in messages.
        /// </summary>
        private void ManualInitializeComponent()
        {
            m_splitContainer1.IsSplitterFixed = true;
            m_splitContainer2.IsSplitterFixed = true;
            m_splitContainer3.IsSplitterFixed = true;

            //Configure the min inclusive and max inclusive columns for the interval grid
            ValueList minInclusiveList = new ValueList();
            ValueList maxInclusiveList = new ValueList();

            minInclusiveList.ValueListItems.Add(true, "[");
            minInclusiveList.ValueListItems.Add(false, "(");
            maxInclusiveList.ValueListItems.Add(true, "]");
            maxInclusiveList.ValueListItems.Add(false, ")");

            m_IntervalGrid.DisplayLayout.Bands[0].Columns[0].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            m_IntervalGrid.DisplayLayout.Bands[0].Columns[0].ValueList = minInclusiveList;
            m_IntervalGrid.DisplayLayout.Bands[0].Columns[3].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            m_IntervalGrid.DisplayLayout.Bands[0].Columns[3].ValueList = maxInclusiveList;

            //Configure the min inclusive and max inclusive columns for the primary grid
            ValueList minInclusiveListPrim = new ValueList();
            ValueList maxInclusiveListPrim = new ValueList();

            minInclusiveListPrim.ValueListItems.Add(true, "[");
            minInclusiveListPrim.ValueListItems.Add(false, "(");
            maxInclusiveListPrim.ValueListItems.Add(true, "]");
            maxInclusiveListPrim.ValueListItems.Add(false, ")");

            m_PrimaryGrid.DisplayLayout.Bands[0].Columns[0].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            m_PrimaryGrid.DisplayLayout.Bands[0].Columns[0].ValueList = minInclusiveListPrim;
            m_PrimaryGrid.DisplayLayout.Bands[0].Columns[3].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            m_PrimaryGrid.DisplayLayout.Bands[0].Columns[3].ValueList = maxInclusiveListPrim;

            //Configure the min inclusive and max inclusive columns for the secondary grid
            ValueList minInclusiveListSecon = new ValueList();
            ValueList maxInclusiveListSecon = new ValueList();

            minInclusiveListSecon.ValueListItems.Add(true, "[");
            minInclusiveListSecon.ValueListItems.Add(false, "(");
            maxInclusiveListSecon.ValueListItems.Add(true, "]");
            maxInclusiveListSecon.ValueListItems.Add(false, ")");

            m_SecondaryGrid.DisplayLayout.Bands[0].Columns[0].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            m_SecondaryGrid.DisplayLayout.Bands[0].Columns[0].ValueList = minInclusiveListSecon;
            m_SecondaryGrid.DisplayLayout.Bands[0].Columns[3].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            m_SecondaryGrid.DisplayLayout.Bands[0].Columns[3].ValueList = maxInclusiveListSecon;

            //Register event handlers
            m_IntervalGrid.AfterRowActivate += new EventHandler(IntervalGrid_AfterRowActivate);
            m_PrimaryGrid.AfterRowActivate += new EventHandler(PrimaryGrid_AfterRowActivate);
            m_SecondaryGrid.AfterRowActivate += new EventHandler(SecondaryGrid_AfterRowActivate);

            m_IntervalGrid.BeforeCellUpdate += new BeforeCellUpdateEventHandler(IntervalGrid_BeforeCellUpdate);
            m_IntervalGrid.AfterCellUpdate += new CellEventHandler(IntervalGrid_AfterCellUpdate);
            m_PrimaryGrid.AfterCellUpdate += new CellEventHandler(PrimaryGrid_AfterCellUpdate);
            m_SecondaryGrid.AfterCellUpdate += new CellEventHandler(SecondaryGrid_AfterCellUpdate);
        }

        #endregion //Manual Initialization

        #region Object intialization from the GDB

        /// <summary>
        /// Groups the rule table's rows by rule ID: the first row seen for an ID creates the rule,
        /// and every row becomes one interval of it. Each interval's primary mapping ID, and its
        /// secondary ID when present, gets an empty list in m_MappingsList here. This must run
        /// before InitializeMappingsFromTable, which then fills those lists; in the other order
        /// these Add calls would meet existing keys and throw.
        /// </summary>
        private void InitializeRoundingRulesFromTable()
        {
            ICursor ipCursor = m_ipRoundingRules.Search(null, false);

            IRow ipRow = null;

            while ((ipRow = ipCursor.NextRow()) != null)
            {
                // The row's OID is kept on the interval so the commit can rewrite this same row
                // instead of creating a new one.
                int iOID = ipRow.OID;

                int iRoundingRuleID = m_ipPLTSUtils.Row_FindValueLONG(ipRow, Constants.HC_FIELD_ROUNDING_RULE_ID, false);

                tagRoundingRuleAbstraction RRA = null;

                int iKeyIndex = m_RoundingRulesList.IndexOfKey(iRoundingRuleID);

                //If no rounding rule for this ID was found, create one
                if (iKeyIndex == -1)
                {
                    RRA = new tagRoundingRuleAbstraction();
                    RRA.iID = iRoundingRuleID;
                    RRA.Intervals = new List<tagIntervalAbstraction>();

                    m_RoundingRulesList.Add(RRA.iID, RRA);

                    iKeyIndex = m_RoundingRulesList.IndexOfKey(RRA.iID);
                }
                else
                {
                    RRA = m_RoundingRulesList.Values[iKeyIndex];
                }

                //If this row has a name, set it to the pertinent Rounding Rule
                string sName = m_ipPLTSUtils.Row_FindValueBSTR(ipRow, "NAME", true);

                // Only a non-empty name overwrites, so any row of the rule that carries a name
                // supplies the rule's name, and a later empty name does not erase it.
                if (sName.Length > 0)
                {
                    RRA.sName = sName;
                }

                // Units are stored on every row of a rule, and the value from the last row read
                // for that rule wins.
                RRA.eUnits = (pltsNauticalUnits)(m_ipPLTSUtils.Row_FindValueLONG(ipRow, Constants.HC_FIELD_UNITS, false));

                tagIntervalAbstraction IA = new tagIntervalAbstraction();
                IA.iSourceRowOID = iOID;
                // Boolean flags are stored as short integers and converted, so any non-zero value
                // reads as true.
                IA.bMinInclusive = Convert.ToBoolean(m_ipPLTSUtils.Row_FindValueSHORT(ipRow, Constants.HC_FIELD_MIN_INCLUSIVE, false));
                IA.dMin = m_ipPLTSUtils.Row_FindValueDOUBLE(ipRow, Constants.HC_FIELD_MIN_VALUE, false);
                IA.dMax = m_ipPLTSUtils.Row_FindValueDOUBLE(ipRow, Constants.HC_FIELD_MAX_VALUE, false);
                IA.bMaxInclusive = Convert.ToBoolean(m_ipPLTSUtils.Row_FindValueSHORT(ipRow, Constants.HC_FIELD_MAX_INCLUSIVE, false));
                IA.dPrecision = m_ipPLTSUtils.Row_FindValueDOUBLE(ipRow, Constants.HC_FIELD_INTERVAL_PRECISION, false);
                IA.bPreserveLeadingZero = Convert.ToBoolean(m_ipPLTSUtils.Row_FindValueSHORT(ipRow, Constants.HC_FIELD_PRESERVE_LEADING_ZERO, false));
                IA.bPreserveTrailingZero = Convert.ToBoolean(m_ipPLTSUtils.Row_FindValueSHORT(ipRow, Constants.HC_FIELD_PRESERVE_TRAILING_ZEROS, false));
                IA.iPrimaryID = m_ipPLTSUtils.Row_FindValueLONG(ipRow, Constants.HC_FIELD_PRIMARY_MAPPING, false);
                // SortedList.Add throws if another row already registered the same primary mapping
                // ID, so each primary ID is expected to belong to one interval.
                m_MappingsList.Add(IA.iPrimaryID, new List<tagMappingAbstraction>());

                object secondaryMapping = m_ipPLTSUtils.Row_FindValueVARIANT(ipRow, Constants.HC_FIELD_SECONDARY_MAPPING);
                // A missing or DBNull secondary mapping becomes -1, the value the rest of the
                // dialog tests for 'no secondary mapping'; the conversion ID is then meaningless
                // and is also set to -1.
                if (secondaryMapping == null || Convert.IsDBNull(secondaryMapping))
                {
                    IA.iSecondaryID = -1;
                    IA.iPrimary2SecondaryConvID = -1;
                }
                else
                {
                    // The variant is unboxed straight to int, so the field value has to arrive as
                    // a boxed Int32.
                    IA.iSecondaryID = (int)secondaryMapping;
                    IA.iPrimary2SecondaryConvID = m_ipPLTSUtils.Row_FindValueLONG(ipRow, Constants.HC_FIELD_PRIMU_2_SECU_CONVERSION_ID, false);
                    m_MappingsList.Add(IA.iSecondaryID, new List<tagMappingAbstraction>());
                }

                RRA.Intervals.Add(IA);
            }
        }

        /// <summary>
        /// Adds every mapping table row to the list for its mapping ID. It reuses the empty list
        /// already created for an interval, or makes a new list for an ID that no interval refers
        /// to. Row order inside each list follows the cursor order, and the primary and secondary
        /// grids show that same order.
        /// </summary>
        private void InitializeMappingsFromTable()
        {
            ICursor ipCursor = m_ipMappings.Search(null, false);

            IRow ipRow = null;

            while ((ipRow = ipCursor.NextRow()) != null)
            {
                int iOID = ipRow.OID;

                int iMappingID = m_ipPLTSUtils.Row_FindValueLONG(ipRow, Constants.HC_FIELD_MAPPING_ID, false);

                List<tagMappingAbstraction> Mappings = null;

                int iKeyIndex = m_MappingsList.IndexOfKey(iMappingID);

                if (iKeyIndex == -1)
                {
                    Mappings = new List<tagMappingAbstraction>();
                    m_MappingsList.Add(iMappingID, Mappings);
                }
                else
                {
                    Mappings = m_MappingsList.Values[iKeyIndex];
                }

                tagMappingAbstraction MA = new tagMappingAbstraction();
                MA.iID = iMappingID;
                // With the source OID, CommitMappingsChanges rewrites this row instead of creating
                // a new one.
                MA.iSourceRowOID = iOID;
                MA.bMinInclusive = Convert.ToBoolean(m_ipPLTSUtils.Row_FindValueSHORT(ipRow, Constants.HC_FIELD_MIN_INCLUSIVE, false));
                MA.dMin = m_ipPLTSUtils.Row_FindValueDOUBLE(ipRow, Constants.HC_FIELD_MIN_VALUE, false);
                MA.dMax = m_ipPLTSUtils.Row_FindValueDOUBLE(ipRow, Constants.HC_FIELD_MAX_VALUE, false);
                MA.bMaxInclusive = Convert.ToBoolean(m_ipPLTSUtils.Row_FindValueSHORT(ipRow, Constants.HC_FIELD_MAX_INCLUSIVE, false));
                MA.dMapping = m_ipPLTSUtils.Row_FindValueDOUBLE(ipRow, Constants.HC_FIELD_MAPPING, false);

                Mappings.Add(MA);
            }
        }

        /// <summary>
        /// Reads every conversion's ID and name into m_ConversionsList. The combo box is only
        /// cleared here; PopulateConversionComboBox fills it later. A repeated conversion ID would
        /// make the Add throw.
        /// </summary>
        private void InitilaizeConversionsFromTable()
        {
            m_comboBoxConversion.Items.Clear();

            ICursor ipCursor = m_ipConversions.Search(null, false);

            IRow ipRow = null;

            while ((ipRow = ipCursor.NextRow()) != null)
            {
                int iOID = ipRow.OID;

                int iConversionID = m_ipPLTSUtils.Row_FindValueLONG(ipRow, Constants.HC_FIELD_CONVERSION_ID, false);

                string sName = m_ipPLTSUtils.Row_FindValueBSTR(ipRow, "NAME", false);

                m_ConversionsList.Add(iConversionID, sName);
            }
        }

        #endregion //Object intialization from the GDB

        #region Validation

        /// <summary>
        /// Checks unit consistency for every rule and shows each problem in its own message box, so
        /// one call can report several errors before it returns false. The first interval with a
        /// conversion fixes a standard unit, namely that conversion's 'from' units. Every later
        /// interval with a conversion must match it, and the rule's own units must match it too;
        /// rules without any conversion are not checked.
        /// </summary>
        private bool HasValidUnitsOfMeasure()
        {
            //Iterate through each RRA
            bool bValid = true;

            for (int l = 0; l < m_RoundingRulesList.Count; l++)
            {
                //Store some pertinent values
                tagRoundingRuleAbstraction RRA = m_RoundingRulesList.Values[l];
                // Boxed so that null can mean 'no standard unit yet'; it restarts as null for each
                // rule.
                object oStandardizedUnits = null;

                for (int i = 0; i < RRA.Intervals.Count; i++)
                {
                    // GetFromUnits is called for every interval, including those with conversion
                    // ID -1, but its result is only used when the interval actually has a
                    // conversion.
                    tagIntervalAbstraction IA = RRA.Intervals[i];

                    //First get the GCD's units from the primary to secondary conversion
                    pltsNauticalUnits eConversionUnits = GetFromUnits(IA.iPrimary2SecondaryConvID);

                    //Only set the standardized unit if this IA uses a primary to secondary
                    //and if it is not already set
                    if(IA.iPrimary2SecondaryConvID != -1 && oStandardizedUnits == null)
                    {
                        oStandardizedUnits = eConversionUnits;
                    }

                    //The units for all mappings must match
                    if (IA.iPrimary2SecondaryConvID != -1 && (pltsNauticalUnits)oStandardizedUnits != eConversionUnits)
                    {
                        //Throw the message to the user
                        string sError = String.Format(
                            Resources.RoundingRuleDefinitionDlg_Error1,
                            RRA.sName);

                        MessageBox.Show(
                            this,
                            sError,
                            Resources.RoundingRuleDefinitionCommandName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);

                        bValid = false;
                    }
                }

                // Example: a rule in feet where interval A converts from metres, B has no
                // conversion, and C converts from feet. A sets the standard to metres, B is
                // skipped, and C differs, which raises Error1. Here feet differs from metres, so
                // Error2 is shown as well.
                if (oStandardizedUnits != null)
                {
                    //The units of the RRA must match the units of the mappings
                    if (RRA.eUnits != (pltsNauticalUnits)oStandardizedUnits)
                    {
                        //Throw the message to the user
                        string sError = String.Format(
                            Resources.RoundingRuleDefinitionDlg_Error2,
                            RRA.sName);

                        MessageBox.Show(
                            this,
                            sError,
                            Resources.RoundingRuleDefinitionCommandName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);

                        bValid = false;
                    }
                }
            }

            return bValid;
        }

        /// <summary>
        /// Checks the rules one by one and stops at the first problem with a single message. A
        /// problem is a rule with no intervals, an interval with no primary mapping rows, or an
        /// interval that has a secondary ID but no secondary rows.
        /// </summary>
        private bool RoundingRulesHaveIntervals()
        {
            //Each rounding rule must have at least one interval
            for (int l = 0; l < m_RoundingRulesList.Count; l++)
            {
                //Store the RRA
                tagRoundingRuleAbstraction RRA = m_RoundingRulesList.Values[l];

                if (RRA.Intervals == null || RRA.Intervals.Count == 0)
                {
                    //This rounding rule does not have any intervals, inform the user
                    string sErrorMessage = String.Format(
                        Resources.RoundingRuleDefinitionDlg_Error3,
                        RRA.sName);

                    MessageBox.Show(
                        this,
                        sErrorMessage,
                        Resources.RoundingRuleDefinitionCommandName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);

                    return false;
                }

                for (int i = 0; i < RRA.Intervals.Count; i++)
                {
                    tagIntervalAbstraction IA = RRA.Intervals[i];

                    if(!IntervalHasPrimaryMappings(RRA, IA))
                    {
                        return false;
                    }

                    if(!IntervalHasSecondaryMappings(RRA, IA))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Every interval must have at least one primary mapping.
        /// </summary>
        /// <param name="RRA">The rounding rule for this interval</param>
        /// <param name="IA">The interval</param>
        /// <returns>boolean</returns>
        private bool IntervalHasPrimaryMappings(tagRoundingRuleAbstraction RRA, tagIntervalAbstraction IA)
        {
            // A missing key and an empty list both fail, because every interval carries a primary
            // ID even when no mapping row was ever added under it.
            int iMappingIndex = m_MappingsList.IndexOfKey(IA.iPrimaryID);

            if (iMappingIndex != -1)
            {
                List<tagMappingAbstraction> Mappings = m_MappingsList.Values[iMappingIndex];

                if (Mappings != null && Mappings.Count > 0)
                {
                    return true;
                }
            }

            //Inform the user we cannot have blank intervals
            string sErrorMessage = String.Format(
                Resources.RoundingRuleDefinitionDlg_Error4,
                ConstructIntervalName(IA),
                RRA.sName);

            MessageBox.Show(
                this,
                sErrorMessage,
                Resources.RoundingRuleDefinitionCommandName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);

            return false;
        }

        /// <summary>
        /// Every interval with a secondary mapping must have at least one secondary
        /// mapping.
        /// </summary>
        /// <param name="RRA">The rounded rule for the interval</param>
        /// <param name="IA">The interval</param>
        /// <returns>boolean</returns>
        private bool IntervalHasSecondaryMappings(tagRoundingRuleAbstraction RRA, tagIntervalAbstraction IA)
        {
            // -1 means the interval has no secondary mapping, so there is nothing to require.
            if (IA.iSecondaryID == -1)
            {
                return true;
            }

            int iMappingIndex = m_MappingsList.IndexOfKey(IA.iSecondaryID);

            if (iMappingIndex != -1)
            {
                List<tagMappingAbstraction> Mappings = m_MappingsList.Values[iMappingIndex];

                if (Mappings != null && Mappings.Count > 0)
                {
                    return true;
                }
            }

            //Inform the user we cannot have blank intervals
            string sErrorMessage = String.Format(
                Resources.RoundingRuleDefinitionDlg_Error5,
                ConstructIntervalName(IA),
                RRA.sName);

            MessageBox.Show(
                this,
                sErrorMessage,
                Resources.RoundingRuleDefinitionCommandName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);

            return false;
        }

        /// <summary>
        /// Structure is checked before units, so unit messages appear only once every rule has
        /// intervals and mappings.
        /// </summary>
        private bool IsValid()
        {
            if (!RoundingRulesHaveIntervals())
            {
                return false;
            }

            if (!HasValidUnitsOfMeasure())
            {
                return false;
            }

            return true;
        }

        #endregion //Validation

        #region Committing Edits

        /// <summary>
        /// Brings the rule table in line with m_RoundingRulesList in two passes. The first pass
        /// deletes rows whose rule ID is gone or whose OID no longer belongs to one of that rule's
        /// intervals. The second writes each interval back to its source row, or to a new row.
        /// Deletion must come first: created rows get OIDs that no interval records, so a deletion
        /// pass run afterwards would remove them again.
        /// </summary>
        private void CommitRoundingRuleChanges()
        {
            //First we need to remove any current rounding rules that are gone
            IEnumIDs ipQueryEnumIDs = m_ipRoundingRules.Select(null, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, m_ipWorkspace).IDs;

            // Reset places the enumerator before the first ID; Next returns -1 once all IDs are
            // read, which ends the loop.
            ipQueryEnumIDs.Reset();

            //The loop variable
            int iOID = -1;

            //Loop through the rounding rules in the db
            while ((iOID = ipQueryEnumIDs.Next()) != -1)
            {
                //Get the rows
                IRow ipRow = m_ipRoundingRules.GetRow(iOID);

                //Get the RR's id
                int iRoundingRule = m_ipPLTSUtils.Row_FindValueLONG(ipRow, Constants.HC_FIELD_ROUNDING_RULE_ID, false);

                //Find the rounding rule with the given ID, if one was not found, the row no longer exists
                //on the internal list remove it
                int iRRAIndex = m_RoundingRulesList.IndexOfKey(iRoundingRule);

                //No rounding rule was found, this row no longer exists
                if (iRRAIndex == -1)
                {
                    // The whole rule was deleted in the dialog, so every one of its interval rows
                    // is removed.
                    ipRow.Delete();
                }
                else
                {
                    //A rounding rule was found, start by getting the Rounding rule
                    tagRoundingRuleAbstraction RRA = m_RoundingRulesList.Values[iRRAIndex];

                    //Test to see if this row's oid is still present within the given rounding rule
                    if (!IsOIDInIntervals(iOID, RRA.Intervals))
                    {
                        //The OID was not in the rounding rule's intervals, delete it
                        ipRow.Delete();
                    }
                }
            }

            //Iterate through all RRA's
            for (int l = 0; l < m_RoundingRulesList.Count; l++)
            {
                //Store some pertinent values
                tagRoundingRuleAbstraction RRA = m_RoundingRulesList.Values[l];

                //Iterate through the different intervals and commit them
                //to the table
                for (int i = 0; i < RRA.Intervals.Count; i++)
                {
                    //Get the interval
                    tagIntervalAbstraction IA = RRA.Intervals[i];

                    //Try to get the row
                    IRow ipRow = null;

                    // Intervals added in the dialog carry OID -1, for which GetRow throws, so the
                    // catch creates a row; any other failure to fetch the row is handled the same
                    // way.
                    try
                    {
                        //The row exisits, get it.
                        ipRow = m_ipRoundingRules.GetRow(IA.iSourceRowOID);
                    }
                    catch (Exception)
                    {
                        //It does not exist, create one
                        ipRow = m_ipRoundingRules.CreateRow();
                    }

                    //Get the table's field indecies
                    int iMinInclField = m_ipRoundingRules.FindField(Constants.HC_FIELD_MIN_INCLUSIVE);
                    int iMinField = m_ipRoundingRules.FindField(Constants.HC_FIELD_MIN_VALUE);
                    int iMaxField = m_ipRoundingRules.FindField(Constants.HC_FIELD_MAX_VALUE);
                    int iMaxInclField = m_ipRoundingRules.FindField(Constants.HC_FIELD_MAX_INCLUSIVE);
                    int iPrecisionField = m_ipRoundingRules.FindField(Constants.HC_FIELD_INTERVAL_PRECISION);
                    int iLeadingField = m_ipRoundingRules.FindField(Constants.HC_FIELD_PRESERVE_LEADING_ZERO);
                    int iTrailingField = m_ipRoundingRules.FindField(Constants.HC_FIELD_PRESERVE_TRAILING_ZEROS);
                    int iUnitsField = m_ipRoundingRules.FindField(Constants.HC_FIELD_UNITS);
                    int iPrimaryField = m_ipRoundingRules.FindField(Constants.HC_FIELD_PRIMARY_MAPPING);
                    int iSecondaryField = m_ipRoundingRules.FindField(Constants.HC_FIELD_SECONDARY_MAPPING);
                    int iPrimu2SecuField = m_ipRoundingRules.FindField(Constants.HC_FIELD_PRIMU_2_SECU_CONVERSION_ID);
                    int iRRIdField = m_ipRoundingRules.FindField(Constants.HC_FIELD_ROUNDING_RULE_ID);
                    int iNameField = m_ipRoundingRules.FindField("NAME");

                    //Store their values
                    ipRow.set_Value(iMinInclField, IA.bMinInclusive);
                    ipRow.set_Value(iMinField, IA.dMin);
                    ipRow.set_Value(iMaxField, IA.dMax);
                    ipRow.set_Value(iMaxInclField, IA.bMaxInclusive);
                    ipRow.set_Value(iPrecisionField, IA.dPrecision);
                    ipRow.set_Value(iLeadingField, IA.bPreserveLeadingZero);
                    ipRow.set_Value(iTrailingField, IA.bPreserveTrailingZero);
                    // Rule ID, name and units are repeated on every interval row; on the next
                    // load, InitializeRoundingRulesFromTable regroups rows and recovers the name
                    // and units from them.
                    ipRow.set_Value(iUnitsField, RRA.eUnits);
                    ipRow.set_Value(iPrimaryField, IA.iPrimaryID);
                    ipRow.set_Value(iRRIdField, RRA.iID);
                    ipRow.set_Value(iNameField, RRA.sName);

                    //The secondary mapping requires special circumstances as it may be null
                    if (IA.iSecondaryID != -1)
                    {
                        // A secondary mapping and its conversion are written as a pair. Without a
                        // secondary mapping, both fields get DBNull, which the load code turns
                        // back into -1.
                        ipRow.set_Value(iSecondaryField, IA.iSecondaryID);
                        ipRow.set_Value(iPrimu2SecuField, IA.iPrimary2SecondaryConvID);
                    }
                    else
                    {
                        //Set to DBNull
                        ipRow.set_Value(iSecondaryField, Convert.DBNull);
                        ipRow.set_Value(iPrimu2SecuField, Convert.DBNull);
                    }

                    //Store the row
                    ipRow.Store();
                }
            }
        }

        /// <summary>
        /// Uses the same two-pass pattern as CommitRoundingRuleChanges for the mappings table. It
        /// first deletes rows whose mapping ID or OID is no longer held in memory, then writes each
        /// mapping to its source row or a new one. Lists removed together with their interval or
        /// rule are gone from m_MappingsList, so their rows fall into the first pass.
        /// </summary>
        private void CommitMappingsChanges()
        {
            //First we need to remove any current mappings that are gone
            IEnumIDs ipQueryEnumIDs = m_ipMappings.Select(null, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, m_ipWorkspace).IDs;

            ipQueryEnumIDs.Reset();

            //The loop variable
            int iOID = -1;

            //Loop through the mappings in the db
            while ((iOID = ipQueryEnumIDs.Next()) != -1)
            {
                //Get the rows
                IRow ipRow = m_ipMappings.GetRow(iOID);

                //Get the mapping's id
                int iMappingID = m_ipPLTSUtils.Row_FindValueLONG(ipRow, Constants.HC_FIELD_MAPPING_ID, false);

                //Find the mapping with the given ID, if one was not found, the row no longer exists
                //on the internal list remove it
                int iMappingIndex = m_MappingsList.IndexOfKey(iMappingID);

                //No mapping was found, this row no longer exists
                if (iMappingIndex == -1)
                {
                    // No list exists any more for this mapping ID, so the row goes.
                    ipRow.Delete();
                }
                else
                {
                    //A mapping was found, start by getting the mapping
                    List<tagMappingAbstraction> Mappings = m_MappingsList.Values[iMappingIndex];

                    //Test to see if this row's oid is still present within the given mappings
                    if (!IsOIDInMappings(iOID, Mappings))
                    {
                        //The OID was not in the mapping's mappings, delete it
                        ipRow.Delete();
                    }
                }
            }

            //Iterate through all Mappings
            for (int l = 0; l < m_MappingsList.Count; l++)
            {
                //Store some pertinent values
                List<tagMappingAbstraction> Mappings = m_MappingsList.Values[l];

                //Iterate through the different mappings and commit them
                //to the table
                for (int i = 0; i < Mappings.Count; i++)
                {
                    //Get the mapping
                    tagMappingAbstraction MA = Mappings[i];

                    //Try to get the row
                    IRow ipRow = null;

                    // Mappings added in the dialog have OID -1, so GetRow throws and a new row is
                    // created instead.
                    try
                    {
                        //The row exisits, get it.
                        ipRow = m_ipMappings.GetRow(MA.iSourceRowOID);
                    }
                    catch (Exception)
                    {
                        //It does not exist, create one
                        ipRow = m_ipMappings.CreateRow();
                    }

                    //Get the table's field indecies
                    int iMinInclField = m_ipMappings.FindField(Constants.HC_FIELD_MIN_INCLUSIVE);
                    int iMinField = m_ipMappings.FindField(Constants.HC_FIELD_MIN_VALUE);
                    int iMaxField = m_ipMappings.FindField(Constants.HC_FIELD_MAX_VALUE);
                    int iMaxInclField = m_ipMappings.FindField(Constants.HC_FIELD_MAX_INCLUSIVE);
                    int iMappingField = m_ipMappings.FindField(Constants.HC_FIELD_MAPPING);
                    int iMappingIDField = m_ipMappings.FindField(Constants.HC_FIELD_MAPPING_ID);

                    //Store their values
                    ipRow.set_Value(iMinInclField, MA.bMinInclusive);
                    ipRow.set_Value(iMinField, MA.dMin);
                    ipRow.set_Value(iMaxField, MA.dMax);
                    ipRow.set_Value(iMaxInclField, MA.bMaxInclusive);
                    ipRow.set_Value(iMappingField, MA.dMapping);
                    // The mapping ID ties the row back to its list when the table is read again.
                    ipRow.set_Value(iMappingIDField, MA.iID);

                    ipRow.Store();
                }
            }
        }

        #endregion //Committing Edits

        #region UI Population

        /// <summary>
        /// Rebuilds the rule names in sorted-key order, so combo index i is
        /// m_RoundingRulesList.Values[i]. After Clear the selection is -1, so setting the requested
        /// index raises SelectedIndexChanged and reloads the interval grid. The caller's index must
        /// be in range whenever at least one rule exists.
        /// </summary>
        private void PopulateRoundingRulesComboBox(int iIndexToSelect)
        {
            m_comboBoxRoundingRule.Items.Clear();

            //Go through the RoundingRulesList and populate the items
            for (int i = 0; i < m_RoundingRulesList.Count; i++)
            {
                //Store the RRA
                tagRoundingRuleAbstraction RRA = m_RoundingRulesList.Values[i];

                m_comboBoxRoundingRule.Items.Add(RRA.sName);
            }

            //If there is at least one item in the combobox, select the requested one
            if (m_RoundingRulesList.Count > 0)
            {
                m_comboBoxRoundingRule.SelectedIndex = iIndexToSelect;
            }

            UpdateRoundingRulesControls();
        }

        /// <summary>
        /// Lists a fixed set of units as display strings. comboBoxUnits_SelectedIndexChanged
        /// converts the chosen string back to the enum, and UpdateIntervalsControls finds the
        /// rule's units by the same string, so both conversions must agree.
        /// </summary>
        private void PopulateUnitsComboBox()
        {
            m_comboBoxUnits.Items.Clear();

            m_comboBoxUnits.Items.Add(StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsMetres));
            m_comboBoxUnits.Items.Add(StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsFathoms));
            m_comboBoxUnits.Items.Add(StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsFeet));
            m_comboBoxUnits.Items.Add(StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsCelsius));
            m_comboBoxUnits.Items.Add(StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsFahrenheit));
            m_comboBoxUnits.Items.Add(StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsKelvin));
            m_comboBoxUnits.Items.Add(StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsMilliliterPerkilogram));
            m_comboBoxUnits.Items.Add(StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsAmpere));
            m_comboBoxUnits.Items.Add(StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsVolt));
            m_comboBoxUnits.Items.Add(StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsMilliampere));
            m_comboBoxUnits.Items.Add(StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsMillivolt));
            m_comboBoxUnits.Items.Add(StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsKilogramPercubicmetre));
            m_comboBoxUnits.Items.Add(StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsGramPercubiccentimetre));
            m_comboBoxUnits.Items.Add(StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsSiemenPermetre));
            m_comboBoxUnits.Items.Add(StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsEntireUnit));
            m_comboBoxUnits.Items.Add(StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsHighvoltage));
            m_comboBoxUnits.Items.Add(StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsLowvoltage));
            m_comboBoxUnits.Items.Add(StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsPracticalSalinityUnit));
        }

        /// <summary>
        /// Adds names in key order, so a combo index equals the matching index into
        /// m_ConversionsList.Keys.
        /// </summary>
        private void PopulateConversionComboBox()
        {
            m_comboBoxConversion.Items.Clear();

            //Go through the ConversionsList and populate the items
            for (int i = 0; i < m_ConversionsList.Count; i++)
            {
                string sName = m_ConversionsList.Values[i];

                m_comboBoxConversion.Items.Add(sName);
            }
        }

        /// <summary>
        /// Refills the interval grid from the current rule in list order, so grid row i stays
        /// interval i, then refreshes the interval controls with row 0 active.
        /// </summary>
        private void PopulateIntervalsGrid()
        {
            //Get the rows for the old intervals and dump them from the
            //data source
            DeleteDataSourceRows(m_IntervalSource);

            //Get the current rounding rule and create row for the interval
            tagRoundingRuleAbstraction RRA = null;

            //If there is a current rounding rule, iterate through its intervals
            //and load them to the data source
            if (GetCurrentRoundingRule(ref RRA))
            {
                for (int i = 0; i < RRA.Intervals.Count; i++)
                {
                    tagIntervalAbstraction IA = RRA.Intervals[i];

                    // Element order must match the data source columns: min inclusive, min, max,
                    // max inclusive, precision.
                    object[] oRow = {   IA.bMinInclusive,
                                  IA.dMin,
                                  IA.dMax,
                                  IA.bMaxInclusive,
                                  IA.dPrecision
                              };

                    m_IntervalSource.Rows.Add(oRow);
                }
            }

            UpdateIntervalsControls(0);
        }

        /// <summary>
        /// Shows the current interval's primary mapping rows and its preserve-zero flags. The
        /// interval's primary ID must have a list in m_MappingsList; intervals read from the table
        /// and intervals added in the dialog both get one.
        /// </summary>
        private void PopulatePrimaryGrid()
        {
            //Get the rows for the existing mappings and dump them from the
            //data source
            DeleteDataSourceRows(m_PrimarySource);

            //Get the current rounding rule and current interval
            tagIntervalAbstraction IA = null;

            //If there is a current interval, load its primary mappings
            if (GetCurrentInterval(ref IA))
            {
                int iMappingIndex = m_MappingsList.IndexOfKey(IA.iPrimaryID);

                List<tagMappingAbstraction> Mappings = m_MappingsList.Values[iMappingIndex];

                //Iterate through the current mappings of the selected interval
                //and create row for the mappings
                for (int i = 0; i < Mappings.Count; i++)
                {
                    tagMappingAbstraction MA = Mappings[i];

                    object[] oRow = {   MA.bMinInclusive,
                                  MA.dMin,
                                  MA.dMax,
                                  MA.bMaxInclusive,
                                  MA.dMapping
                              };

                    m_PrimarySource.Rows.Add(oRow);
                }

                //Set the preserver zeros
                m_checkBoxPreserveLeading.Checked = IA.bPreserveLeadingZero;

                // Setting Checked in code raises no Click, so these flags are written back to the
                // interval only when the user clicks a box.
                m_checkBoxPreserveTrailing.Checked = IA.bPreserveTrailingZero;
            }

            UpdatePrimaryControls(0);
        }

        /// <summary>
        /// Shows secondary mapping rows only when the current interval has a secondary ID;
        /// otherwise the grid stays empty after the clear.
        /// </summary>
        private void PopulateSecondaryGrid()
        {
            //Get the rows for the existing mappings and dump them from the
            //data source
            DeleteDataSourceRows(m_SecondarySource);

            //Get the current rounding rule and current interval
            tagIntervalAbstraction IA = null;

            //If there is a current interval with secondary mappings, load them
            if (GetCurrentInterval(ref IA) && IA.iSecondaryID != -1)
            {
                int iMappingIndex = m_MappingsList.IndexOfKey(IA.iSecondaryID);

                List<tagMappingAbstraction> Mappings = m_MappingsList.Values[iMappingIndex];

                //Iterate through the current mappings of the selected interval
                //and create row for the mappings
                for (int i = 0; i < Mappings.Count; i++)
                {
                    tagMappingAbstraction MA = Mappings[i];

                    object[] oRow = {   MA.bMinInclusive,
                                  MA.dMin,
                                  MA.dMax,
                                  MA.bMaxInclusive,
                                  MA.dMapping
                              };

                    m_SecondarySource.Rows.Add(oRow);
                }
            }

            UpdateSecondaryControls(0);
        }

        #endregion //UI Population

        #region UI Control Updates

        /// <summary>
        /// Clears leftover text when nothing is selected, and enables rule deletion only while a
        /// rule is selected.
        /// </summary>
        private void UpdateRoundingRulesControls()
        {
            //Set the text of the combobox to an empty string if no current item is selected
            if (m_comboBoxRoundingRule.SelectedIndex == -1)
            {
                m_comboBoxRoundingRule.Text = "";
            }

            m_comboBoxRoundingRule.Enabled = m_comboBoxRoundingRule.Items.Count > 0;

            m_buttonDeleteRoundingRule.Enabled = (m_comboBoxRoundingRule.SelectedIndex != -1);
        }

        /// <summary>
        /// Refreshes the interval panel for the current rule and then works downward. The units
        /// combo shows the rule's units, and the requested row is clamped, made active and
        /// highlighted. Both mapping grids are then reloaded for that row. Example: with 3
        /// intervals and iActiveRow 5, row 2 becomes active.
        /// </summary>
        private void UpdateIntervalsControls(int iActiveRow)
        {
            m_groupBoxInterval.Enabled = (m_comboBoxRoundingRule.SelectedIndex != -1);

            //Get the current rounding rule and current interval
            tagRoundingRuleAbstraction RRA = null;

            //Only update the interval controls if there is a current rounding rule
            if (GetCurrentRoundingRule(ref RRA))
            {
                //Set the combobox and selected index
                string sUnitsString = StaticUtilities.EnumToString.NauticalUnitsToString(RRA.eUnits);

                // IndexOf returns -1 when the rule's units are not one of the listed strings,
                // which leaves the combo without a selection. A new index raises
                // comboBoxUnits_SelectedIndexChanged, which converts the shown string back into
                // the rule's units.
                int iUnitIndex = m_comboBoxUnits.Items.IndexOf(sUnitsString);

                m_comboBoxUnits.SelectedIndex = iUnitIndex;

                m_buttonDeleteInterval.Enabled = (m_IntervalGrid.Rows.Count > 0);

                //Clear back colors from all rows
                for (int i = 0; i < m_IntervalGrid.Rows.Count; i++)
                {
                    m_IntervalGrid.Rows[i].Appearance.ResetBackColor();
                }

                if (m_IntervalGrid.Rows.Count > 0) //The grid has rows, populate the primary grid
                {
                    //Make sure the row is within bounds before we set it
                    if (iActiveRow > m_IntervalGrid.Rows.Count - 1)
                    {
                        iActiveRow = m_IntervalGrid.Rows.Count - 1;
                    }

                    UltraGridRow pGridRow = m_IntervalGrid.Rows[iActiveRow];
                    m_IntervalGrid.ActiveRow = pGridRow;
                    pGridRow.Appearance.BackColor = Color.FromArgb(c_iRowHColor[0], c_iRowHColor[1], c_iRowHColor[2], c_iRowHColor[3]);
                }
            }

            PopulatePrimaryGrid();
            PopulateSecondaryGrid();
        }

        /// <summary>
        /// Enables the primary panel only while an interval row is active, then clamps and
        /// highlights the requested mapping row. It then refreshes the secondary panel without
        /// moving that panel's current row.
        /// </summary>
        private void UpdatePrimaryControls(int iActiveRow)
        {
            UltraGridRow activeRoundingRuleRow = m_IntervalGrid.ActiveRow;

            m_groupBoxPrimaryMapping.Enabled = (activeRoundingRuleRow != null);

            m_buttonPrimaryDelete.Enabled = (m_PrimaryGrid.Rows.Count > 0);

            //The rest does not apply, so return
            if (activeRoundingRuleRow == null)
            {
                return;
            }

            //Clear back colors from all rows
            for (int i = 0; i < m_PrimaryGrid.Rows.Count; i++)
            {
                m_PrimaryGrid.Rows[i].Appearance.ResetBackColor();
            }

            if (m_PrimaryGrid.Rows.Count > 0)
            {
                //Make sure the row is within bounds before we set it
                if (iActiveRow > m_PrimaryGrid.Rows.Count - 1)
                {
                    iActiveRow = m_PrimaryGrid.Rows.Count - 1;
                }


                UltraGridRow pGridMappingRow = m_PrimaryGrid.Rows[iActiveRow];
                m_PrimaryGrid.ActiveRow = pGridMappingRow;
                pGridMappingRow.Appearance.BackColor = Color.FromArgb(c_iRowHColor[0], c_iRowHColor[1], c_iRowHColor[2], c_iRowHColor[3]);
            }

            //Pass this control down, this one is most important
            int iRow = 0;

            // The secondary grid's own active row is passed on, so refreshing the primary side
            // keeps the secondary selection where it was.
            if (m_SecondaryGrid.ActiveRow != null)
            {
                iRow = m_SecondaryGrid.ActiveRow.Index;
            }

            UpdateSecondaryControls(iRow);
        }

        /// <summary>
        /// The secondary panel needs a current interval, an active primary mapping row and at least
        /// one conversion; without all three it is disabled and reset. When enabled, the check box
        /// mirrors whether the interval has a secondary ID. The conversion combo, the add button
        /// and the grid are enabled only while that box is checked.
        /// </summary>
        private void UpdateSecondaryControls(int iActiveRow)
        {
            //Get the active interval and mapping
            tagIntervalAbstraction IA = null;
            tagMappingAbstraction MA = null;

            //If there is no current interval or mapping or no conversions, disable controls and clear text boxes
            if (!GetCurrentInterval(ref IA) || !GetCurrentPrimaryMapping(ref MA) || m_ConversionsList.Count == 0)
            {
                //Disable controls and clear data
                m_comboBoxConversion.SelectedIndex = -1;
                m_checkBoxApplyDifferentUnits.Checked = false;
                m_groupBoxSecondaryMapping.Enabled = false;

                return;
            }

            //There is an interval, we need to populate this combobox and enable
            //the other controls in this group
            m_groupBoxSecondaryMapping.Enabled = true;

            //Get the index of the conversion
            int iIndex = m_ConversionsList.IndexOfKey(IA.iPrimary2SecondaryConvID);

            //Set the index of the combobox
            m_comboBoxConversion.SelectedIndex = iIndex;

            // The conversion combo was set from IndexOfKey, which gives -1 for conversion ID -1
            // and so clears the selection. The change raises
            // comboBoxConversion_SelectedIndexChanged, which stores the same ID back on the
            // interval.
            m_checkBoxApplyDifferentUnits.Enabled = true;

            //Set the check box
            m_checkBoxApplyDifferentUnits.Checked = (IA.iSecondaryID != -1);

            //Copy the state of the check box
            bool bCheckBoxState = m_checkBoxApplyDifferentUnits.Checked;

            //Use the state of the checkbox to determine whether to disable some 
            //controls
            m_comboBoxConversion.Enabled = bCheckBoxState;
            m_labelConversion.Enabled = bCheckBoxState;
            m_buttonSecondaryAdd.Enabled = bCheckBoxState;
            m_SecondaryGrid.Enabled = bCheckBoxState;
            // Deletion depends only on the grid having rows, not on the check box.
            m_buttonSecondaryDelete.Enabled = (m_SecondaryGrid.Rows.Count > 0);

            //Clear back colors from all rows
            for (int i = 0; i < m_SecondaryGrid.Rows.Count; i++)
            {
                m_SecondaryGrid.Rows[i].Appearance.ResetBackColor();
            }

            if (m_SecondaryGrid.Rows.Count > 0) //The grid has rows, highlight the active one
            {
                //Make sure the row is within bounds before we set it
                if (iActiveRow > m_SecondaryGrid.Rows.Count - 1)
                {
                    iActiveRow = m_SecondaryGrid.Rows.Count - 1;
                }

                UltraGridRow pGridRow = m_SecondaryGrid.Rows[iActiveRow];
                m_SecondaryGrid.ActiveRow = pGridRow;
                pGridRow.Appearance.BackColor = Color.FromArgb(c_iRowHColor[0], c_iRowHColor[1], c_iRowHColor[2], c_iRowHColor[3]);
            }
        }

        #endregion //UI Control Updates

        #region Utility Methods

        /// <summary>
        /// Builds the bracket notation used in validation messages. Example: inclusive min 0 and
        /// exclusive max 10 give '[0 , 10)'. The numbers are formatted with the current culture.
        /// </summary>
        private string ConstructIntervalName(tagIntervalAbstraction IA)
        {
            string sName = "";

            if (IA.bMinInclusive)
            {
                sName += "[";
            }
            else
            {
                sName += "(";
            }

            sName += IA.dMin.ToString();
            sName += " , ";
            sName += IA.dMax.ToString();

            if (IA.bMaxInclusive)
            {
                sName += "]";
            }
            else
            {
                sName += ")";
            }

            return sName;
        }

        /// <summary>
        /// Highest rule key seen by any call. It persists between calls and is never lowered, so a
        /// key that a call has already seen is not handed out again, even after that rule is
        /// deleted.
        /// </summary>
        private int m_iRRMax = -1;

        /// <summary>
        /// Returns one more than the larger of the stored maximum and every current key. Example:
        /// keys 2 and 5 give 6; if rule 5 is then deleted and no rule 6 was added, the next call
        /// still returns 6 rather than 3.
        /// </summary>
        private int FindNewRoundingRuleID()
        {
            //Search the list of rounding rules for the max ID
            for (int i = 0; i < m_RoundingRulesList.Count; i++)
            {
                if (m_iRRMax < m_RoundingRulesList.Keys[i])
                {
                    m_iRRMax = m_RoundingRulesList.Keys[i];
                }
            }

            return m_iRRMax + 1;
        }

        /// <summary>
        /// Highest mapping key seen by any call, following the same never-lowered rule as m_iRRMax.
        /// Primary and secondary IDs both draw on it, because both live in m_MappingsList.
        /// </summary>
        private int m_iMMax = -1;

        /// <summary>
        /// New primary and secondary IDs both come from here, so neither can clash with a list key
        /// present at the time of the call. Example: keys 0, 1 and 4 give 5.
        /// </summary>
        private int FindNewMappingID()
        {
            //Search the list of mappings for the max ID
            for (int i = 0; i < m_MappingsList.Count; i++)
            {
                if (m_iMMax < m_MappingsList.Keys[i])
                {
                    m_iMMax = m_MappingsList.Keys[i];
                }
            }

            return m_iMMax + 1;
        }

        /// <summary>
        /// Linear search by source OID; intervals added in the dialog carry -1 and never match a
        /// table row.
        /// </summary>
        private bool IsOIDInIntervals(int iOID, List<tagIntervalAbstraction> Intervals)
        {
            //Go through the intervals and return true if the OID is found
            for (int i = 0; i < Intervals.Count; i++)
            {
                if (Intervals[i].iSourceRowOID == iOID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same linear OID search over a mapping list; mappings with OID -1 never match.
        /// </summary>
        private bool IsOIDInMappings(int iOID, List<tagMappingAbstraction> Mappings)
        {
            //Go through the mappings and return true if the OID is found
            for (int i = 0; i < Mappings.Count; i++)
            {
                if (Mappings[i].iSourceRowOID == iOID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes rows from the front, one at a time, until the data source is empty.
        /// </summary>
        private void DeleteDataSourceRows(UltraDataSource DataSource)
        {
            while (DataSource.Rows.Count > 0)
            {
                DataSource.Rows.RemoveAt(0);
            }
        }

        /// <summary>
        /// Drops the current interval's secondary list and resets its secondary and conversion IDs
        /// to -1, so the interval reads as having no secondary mapping. Nothing happens when the
        /// interval has no secondary ID.
        /// </summary>
        private void DeleteCurrentSecondaryMappings()
        {
            //Remove the mappings from the secondary table
            List<tagMappingAbstraction> Mappings = null;

            if (GetCurrentSecondaryMappings(ref Mappings))
            {
                //Get the interval, remove the secondary mapping from the list and set the interval secondary mapping
                //id to -1.
                tagIntervalAbstraction IA = null;
                GetCurrentInterval(ref IA);

                int iIndex = m_MappingsList.IndexOfKey(IA.iSecondaryID);

                if (iIndex != -1)
                {
                    m_MappingsList.RemoveAt(iIndex);
                }

                IA.iSecondaryID = -1;
                IA.iPrimary2SecondaryConvID = -1;

                UpdateCurrentInterval(IA);
            }
        }

        #endregion //Utility Methods

        #region Current Values

        /// <summary>
        /// Maps the combo selection to a rule by index, which depends on the combo listing rules in
        /// sorted-key order. Returns false when there are no items or no selection; with no
        /// selection it first refreshes the interval controls.
        /// </summary>
        private bool GetCurrentRoundingRule(ref tagRoundingRuleAbstraction RRA)
        {
            //If there are no rounding rules ready to be selected, bail 
            if (m_comboBoxRoundingRule.Items.Count == 0)
            {
                return false;
            }

            //Get the index of the selected item
            int iSelectedItem = m_comboBoxRoundingRule.SelectedIndex;

            //If there is no selected item index, set everything to empty
            //then update the interval controls then bail
            if (iSelectedItem == -1)
            {
                UpdateIntervalsControls(0);
                return false;
            }

            RRA = m_RoundingRulesList.Values[iSelectedItem];

            return true;
        }

        /// <summary>
        /// Picks the interval by the interval grid's active row index, which depends on the grid
        /// showing the rule's intervals in list order. With no active row, the primary panel is
        /// refreshed before false is returned.
        /// </summary>
        private bool GetCurrentInterval(ref tagIntervalAbstraction IA)
        {
            //Get the current rounding rule and update the other controls
            tagRoundingRuleAbstraction RRA = null;

            //If there is no active rounding rule, bail
            if (!GetCurrentRoundingRule(ref RRA))
            {
                return false;
            }

            //Get the active row
            UltraGridRow oActiveRow = m_IntervalGrid.ActiveRow;

            //If there is no active row, set everything to empty
            //then update the primary controls then bail
            if (oActiveRow == null)
            {
                UpdatePrimaryControls(0);
                return false;
            }

            //Get the active row's index and get the interval
            int iInterval = oActiveRow.Index;

            IA = RRA.Intervals[iInterval];

            return true;
        }

        /// <summary>
        /// Returns the current interval's primary list; when there is no current interval, it
        /// refreshes the primary panel and returns false.
        /// </summary>
        private bool GetCurrentPrimaryMappings(ref List<tagMappingAbstraction> Mappings)
        {
            //Get the current rounding rule and update the other controls
            tagIntervalAbstraction IA = null;

            //If there is no active interval, bail
            if (!GetCurrentInterval(ref IA))
            {
                //Set everything to empty, update the primary controls and return false
                UpdatePrimaryControls(0);

                return false;
            }

            //Apparently the interval had a mapping otherwise this method would have bailed when
            //it called GetCurrentIntervals
            int iMapIndex = m_MappingsList.IndexOfKey(IA.iPrimaryID);

            Mappings = m_MappingsList.Values[iMapIndex];

            return true;
        }

        /// <summary>
        /// Returns false when there is no interval or the interval has no secondary ID; otherwise
        /// returns the list stored under that ID.
        /// </summary>
        private bool GetCurrentSecondaryMappings(ref List<tagMappingAbstraction> Mappings)
        {
            //Get the current rounding rule and update the other controls
            tagIntervalAbstraction IA = null;

            //If there is no active interval, return, otherwise
            //see if there is a secondary mapping, if so get it
            if (!GetCurrentInterval(ref IA))
            {
                return false;
            }
            else //we have a current interval
            {
                if (IA.iSecondaryID == -1)
                {
                    return false;
                }

                int iMapIndex = m_MappingsList.IndexOfKey(IA.iSecondaryID);

                Mappings = m_MappingsList.Values[iMapIndex];

                return true;
            }
        }

        /// <summary>
        /// Picks the mapping at the primary grid's active row, which works because
        /// PopulatePrimaryGrid adds grid row i from list entry i. Returns false when there is no
        /// list, the list is empty, or no row is active.
        /// </summary>
        private bool GetCurrentPrimaryMapping(ref tagMappingAbstraction MA)
        {
            //Get the current mappings and update the other controls
            List<tagMappingAbstraction> Mappings = null;

            //If there is no current mappings or the effective size of the list is zero return false
            if (!GetCurrentPrimaryMappings(ref Mappings))
            {
                return false;
            }

            if (Mappings.Count == 0)
            {
                return false;
            }

            //Get the active row
            UltraGridRow oActiveRow = m_PrimaryGrid.ActiveRow;

            //If there is no active row, return false
            if (oActiveRow == null)
            {
                return false;
            }

            //Get the active row's index and get the Mapping
            int iMapping = oActiveRow.Index;

            MA = Mappings[iMapping];

            return true;
        }

        /// <summary>
        /// Secondary counterpart of GetCurrentPrimaryMapping, indexed by the secondary grid's
        /// active row.
        /// </summary>
        private bool GetCurrentSecondaryMapping(ref tagMappingAbstraction MA)
        {
            //Get the current mappings and update the other controls
            List<tagMappingAbstraction> Mappings = null;

            //If there is no current mappings or the effective size of the list is zero return false
            if (!GetCurrentSecondaryMappings(ref Mappings))
            {
                return false;
            }

            if (Mappings.Count == 0)
            {
                return false;
            }

            //Get the active row
            UltraGridRow oActiveRow = m_SecondaryGrid.ActiveRow;

            //If there is no active row, return false
            if (oActiveRow == null)
            {
                return false;
            }

            //Get the active row's index and get the Mapping
            int iMapping = oActiveRow.Index;

            MA = Mappings[iMapping];

            return true;
        }

        /// <summary>
        /// Stores the interval in the current rule at the interval grid's active row. Both a
        /// current rule and an active row are used directly, so both must exist.
        /// </summary>
        private void UpdateCurrentInterval(tagIntervalAbstraction IA)
        {
            //Get the current rounding rule and update the other controls
            tagRoundingRuleAbstraction RRA = null;

            //Get the active rounding rule
            GetCurrentRoundingRule(ref RRA);

            //Apparently the rounding rule had an interval, so re-set the interval and return
            RRA.Intervals[m_IntervalGrid.ActiveRow.Index] = IA;
        }

        /// <summary>
        /// Stores the mapping in the current primary list at the primary grid's active row; expects
        /// both the list and the active row to exist.
        /// </summary>
        private void UpdateCurrentPrimaryMapping(tagMappingAbstraction MA)
        {
            //Get the current mappings list and update the other controls
            List<tagMappingAbstraction> Mappings = null;

            GetCurrentPrimaryMappings(ref Mappings);

            //Apparently the list had a current mapping, so re-set the mapping and return
            Mappings[m_PrimaryGrid.ActiveRow.Index] = MA;
        }

        /// <summary>
        /// Same write-back for the secondary list, at the secondary grid's active row.
        /// </summary>
        private void UpdateCurrentSecondaryMapping(tagMappingAbstraction MA)
        {
            //Get the current mappings list and update the other controls
            List<tagMappingAbstraction> Mappings = null;

            GetCurrentSecondaryMappings(ref Mappings);

            //Apparently the list had a current mapping, so re-set the mapping and return
            Mappings[m_SecondaryGrid.ActiveRow.Index] = MA;
        }

        #endregion //Current Values

        #region Gdb Gets

        /// <summary>
        /// Looks up a conversion row by its ID and returns that conversion's 'from' units. The
        /// select asks for at most one ID and reads only the ID field; GetRow then fetches the full
        /// row. When no row matches, metres is returned.
        /// </summary>
        private pltsNauticalUnits GetFromUnits(int ID)
        {
            //Construct a query filter for this ID
            IQueryFilter ipFilter = new QueryFilterClass();
            ipFilter.SubFields = Constants.HC_FIELD_CONVERSION_ID;
            ipFilter.WhereClause = (Constants.HC_FIELD_CONVERSION_ID + " = " + ID.ToString());

            //Search the table for the requested record
            ISelectionSet ipSet = m_ipConversions.Select(ipFilter, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionOnlyOne, m_ipWorkspace);

            //If we did not get a record, return the default units
            if (ipSet.Count == 0)
            {
                return pltsNauticalUnits.pltsMetres;
            }

            //Otherwise we got one
            IEnumIDs ipEnumIDs = ipSet.IDs;

            // Only the first ID is read, since the select was limited to one.
            int iOID = ipEnumIDs.Next();

            IRow ipRow = m_ipConversions.GetRow(iOID);

            return (pltsNauticalUnits)m_ipPLTSUtils.Row_FindValueLONG(ipRow, Constants.HC_FIELD_FROM_UNITS, false);
        }

        #endregion //Gdb Gets

        #region Event Handling

        /// <summary>
        /// Order matters here. The rule table must be read before the mapping table, as
        /// InitializeRoundingRulesFromTable explains. The units and conversion combos must be
        /// filled before the rule combo, because selecting a rule leads into
        /// UpdateIntervalsControls and UpdateSecondaryControls, which look up and select items in
        /// those two combos. The explicit updates afterwards also cover the case with no rules,
        /// where no selection event fires.
        /// </summary>
        private void RoundingRuleDefinitionDialog_Load(object sender, System.EventArgs e)
        {
            //Initialize
            InitializeRoundingRulesFromTable();
            InitializeMappingsFromTable();
            InitilaizeConversionsFromTable();

            //Populate the combo boxes
            PopulateConversionComboBox();
            PopulateUnitsComboBox();
            PopulateRoundingRulesComboBox(0);

            //Update the UI
            UpdateRoundingRulesControls();
            UpdateIntervalsControls(0);
            UpdatePrimaryControls(0);
            UpdateSecondaryControls(0);
        }

        /// <summary>
        /// Fires when the user picks a rule and when PopulateRoundingRulesComboBox sets the index;
        /// either way, the interval grid and everything below it reload.
        /// </summary>
        private void comboBoxRoundingRule_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //Populate the intervals grid
            PopulateIntervalsGrid();
        }

        /// <summary>
        /// Stores the chosen conversion's ID on the current interval, or -1 when the selection is
        /// cleared. The combo index becomes an ID through Keys, which works because the combo lists
        /// names in key order.
        /// </summary>
        private void comboBoxConversion_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //Get the current rounding rule and update the controls
            tagIntervalAbstraction IA = null;

            if (!GetCurrentInterval(ref IA))
            {
                return;
            }

            int iOID = -1;

            if (m_comboBoxConversion.SelectedIndex != -1)
            {
                iOID = m_ConversionsList.Keys[m_comboBoxConversion.SelectedIndex];
            }

            IA.iPrimary2SecondaryConvID = iOID;

            UpdateCurrentInterval(IA);
        }

        /// <summary>
        /// Converts the shown unit string back to the enum and stores it on the current rule;
        /// nothing happens when no rule or no unit is selected.
        /// </summary>
        private void comboBoxUnits_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int iIndex = m_comboBoxUnits.SelectedIndex;

            //Update the current rounding statement and return if invalid
            tagRoundingRuleAbstraction RRA = null;

            if (!GetCurrentRoundingRule(ref RRA) || iIndex == -1)
            {
                return;
            }

            //Get the new value, convert it to string and convert it to an enum
            string sEnumString = Convert.ToString(m_comboBoxUnits.Items[iIndex]);

            RRA.eUnits = StaticUtilities.StringToEnum.StringToNauticalUnits(sEnumString);
        }

        /// <summary>
        /// Creates an empty rule in metres. Its name must be non-empty and must not equal an
        /// existing name exactly (the comparison is case-sensitive). Its ID is above every existing
        /// key, so it sorts last and its combo index is Count - 1. Example: with rules 1 and 3, the
        /// new rule gets ID 4 at index 2.
        /// </summary>
        private void buttonCreate_Click(object sender, System.EventArgs e)
        {
            //Make sure that there is a name
            if (m_textBoxNew.Text == "")
            {
                MessageBox.Show(this, Resources.RoundingRuleDefinitionDlg_NameError, Resources.RoundingRuleDefinitionCommandName, 
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return;
            }

            tagRoundingRuleAbstraction RRA = null;

            //Make sure there is no duplication
            bool bIsAlreadyPresent = false;

            for (int i = 0; i < m_RoundingRulesList.Count; i++)
            {
                RRA = m_RoundingRulesList.Values[i];

                // The loop continues after a match; only the flag matters.
                if (RRA.sName == m_textBoxNew.Text)
                {
                    bIsAlreadyPresent = true;

                }
            }

            //If the name was already there, inform the user and bail
            if (bIsAlreadyPresent)
            {
                MessageBox.Show(this, Resources.RoundingRuleDefinitionDlg_NameDuplicate, Resources.RoundingRuleDefinitionCommandName,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                return;
            }

            //Initialize the RRA
            RRA = new tagRoundingRuleAbstraction();
            RRA.Intervals = new List<tagIntervalAbstraction>();

            RRA.iID = FindNewRoundingRuleID();
            RRA.eUnits = pltsNauticalUnits.pltsMetres;
            RRA.sName = m_textBoxNew.Text;

            m_RoundingRulesList.Add(RRA.iID, RRA);

            //Set the new index
            int iNewIndex = m_RoundingRulesList.Count - 1;

            //Update the UI
            PopulateRoundingRulesComboBox(iNewIndex);
        }

        /// <summary>
        /// Removes the selected rule and every mapping list its intervals refer to;
        /// SortedList.Remove ignores absent keys, so a secondary ID of -1 does no harm. The
        /// selection then moves to the previous rule, or to the first one when the deleted rule was
        /// first.
        /// </summary>
        private void buttonDeleteRoundingRule_Click(object sender, System.EventArgs e)
        {
            //Update the rounding rule, store it if none were found, bail
            tagRoundingRuleAbstraction RRA = null;

            if (!GetCurrentRoundingRule(ref RRA))
            {
                return;
            }

            //Zero the current mappings
            for (int l = 0; l < RRA.Intervals.Count; l++)
            {
                tagIntervalAbstraction IA = RRA.Intervals[l];

                m_MappingsList.Remove(IA.iPrimaryID);

                m_MappingsList.Remove(IA.iSecondaryID);
            }
            
            //Remove the stored RRA from the sorted list
            int iIndex = m_comboBoxRoundingRule.SelectedIndex;
            // The combo index doubles as the sorted-list index.
            m_RoundingRulesList.RemoveAt(iIndex);

            //Decrement the index
            iIndex--;

            //Set the index
            //Update the UI
            //If the index is less than zero, set it to zero
            if (iIndex < 0)
            {
                iIndex = 0;
            }

            PopulateRoundingRulesComboBox(iIndex);

            //This would also populate the downstream controls,
            //but just to be safe and show that they are important to
            //update
            PopulateIntervalsGrid();
        }

        /// <summary>
        /// Inserts a new interval just below the active row, or at the top when no row is active.
        /// It has no source row, no secondary mapping, and a fresh primary ID with an empty list,
        /// so validation rejects it until a primary mapping row is added. Example: with row 1
        /// active, the new interval goes to index 2 and becomes active.
        /// </summary>
        private void buttonAddInterval_Click(object sender, System.EventArgs e)
        {
            //Update the rounding rule, store it if none were found, bail
            tagRoundingRuleAbstraction RRA = null;

            // The result is not checked; the button sits in the interval group, which
            // UpdateIntervalsControls disables when no rule is selected.
            GetCurrentRoundingRule(ref RRA);

            //Compute the new row
            int iActiveRow = 0;
            
            UltraGridRow pCurGridRow = m_IntervalGrid.ActiveRow;
            if (pCurGridRow != null)
            {
                iActiveRow = pCurGridRow.Index + 1;
            }

            //Insert the interval
            tagIntervalAbstraction IA = new tagIntervalAbstraction();

            IA.iSourceRowOID = -1;

            IA.iPrimaryID = FindNewMappingID();
            IA.iSecondaryID = -1; 
            IA.iPrimary2SecondaryConvID = -1;

            RRA.Intervals.Insert(iActiveRow, IA);

            //Add the newly created mapping to the mapping list
            m_MappingsList.Add(IA.iPrimaryID, new List<tagMappingAbstraction>());

            //Set the index
            //Update the UI
            PopulateIntervalsGrid();

            UpdateIntervalsControls(iActiveRow);
        }

        /// <summary>
        /// Removes the active interval together with its primary and secondary mapping lists, then
        /// activates the row above it, or row 0. ActiveRow is read directly, so an interval row
        /// must be active whenever a rule exists.
        /// </summary>
        private void buttonDeleteInterval_Click(object sender, System.EventArgs e)
        {
            int iActiveRow = -1;

            //Update the rounding rule, store it if none were found, bail
            tagRoundingRuleAbstraction RRA = null;

            if (GetCurrentRoundingRule(ref RRA))
            {
                //Get the active row
                iActiveRow = m_IntervalGrid.ActiveRow.Index;

                //Remove the associated mappings from the list
                tagIntervalAbstraction IA = RRA.Intervals[iActiveRow];

                m_MappingsList.Remove(IA.iPrimaryID);
                m_MappingsList.Remove(IA.iSecondaryID);

                //Remove the row at the active row
                RRA.Intervals.RemoveAt(iActiveRow);

                //Update the UI
                iActiveRow--;

                //Set the index
                //Update the UI
                //If the index is less than zero, set it to zero
                if (iActiveRow < 0)
                {
                    iActiveRow = 0;
                }

                PopulateIntervalsGrid();

                UpdateIntervalsControls(iActiveRow);
            }
        }

        /// <summary>
        /// Inserts an empty mapping below the active primary row, or at the top, tagged with the
        /// interval's primary ID and OID -1 so that the commit creates a row for it.
        /// </summary>
        private void buttonPrimaryAdd_Click(object sender, System.EventArgs e)
        {
            //Update the mapping, store it if none were found, bail
            List<tagMappingAbstraction> Mappings = null;

            GetCurrentPrimaryMappings(ref Mappings);

            //Compute the new row
            int iActiveRow = 0;

            UltraGridRow pCurGridRow = m_PrimaryGrid.ActiveRow;
            if (pCurGridRow != null)
            {
                iActiveRow = pCurGridRow.Index + 1;
            }

            //Insert the Mappingset
            tagMappingAbstraction MA = new tagMappingAbstraction();

            tagIntervalAbstraction IA = null;

            GetCurrentInterval(ref IA);

            MA.iSourceRowOID = -1;

            MA.iID = IA.iPrimaryID;

            Mappings.Insert(iActiveRow, MA);

            //Set the index
            //Update the UI
            PopulatePrimaryGrid();

            UpdatePrimaryControls(iActiveRow);
        }

        /// <summary>
        /// Removes the active primary mapping. If that leaves the list empty, the secondary
        /// mappings are dropped too, in line with UpdateSecondaryControls, which enables the
        /// secondary panel only while a primary mapping row is active. The selection moves to the
        /// row above, or to row 0.
        /// </summary>
        private void buttonPrimaryDelete_Click(object sender, System.EventArgs e)
        {
            int iActiveRow = -1;

            //Update the rounding rule, store it if none were found, bail
            List<tagMappingAbstraction> Mappings = null;

            if (GetCurrentPrimaryMappings(ref Mappings))
            {
                //Get the active row
                if (m_PrimaryGrid.ActiveRow != null)
                {
                    iActiveRow = m_PrimaryGrid.ActiveRow.Index;

                    //Remove the row at the active row
                    Mappings.RemoveAt(iActiveRow);
                }

                //Delete the current secondary mapping
                if (Mappings.Count == 0)
                {
                    //Remove the secondary mapping
                    DeleteCurrentSecondaryMappings();
                    PopulateSecondaryGrid();
                }

                //Update the UI
                iActiveRow--;

                //Set the index
                //Update the UI
                //If the index is less than zero, set it to zero
                if (iActiveRow < 0)
                {
                    iActiveRow = 0;
                }
            }

            PopulatePrimaryGrid();

            UpdatePrimaryControls(iActiveRow);
        }

        /// <summary>
        /// Inserts an empty secondary mapping below the active secondary row, tagged with the
        /// interval's secondary ID. The add button is enabled only while the apply check box is
        /// checked, which is exactly when that ID exists.
        /// </summary>
        private void buttonSecondaryAdd_Click(object sender, System.EventArgs e)
        {
            //Update the mapping, store it if none were found, bail
            List<tagMappingAbstraction> Mappings = null;

            GetCurrentSecondaryMappings(ref Mappings);

            //Compute the new row
            int iActiveRow = 0;

            UltraGridRow pCurGridRow = m_SecondaryGrid.ActiveRow;
            if (pCurGridRow != null)
            {
                iActiveRow = pCurGridRow.Index + 1;
            }

            //Insert the Mappingset
            tagMappingAbstraction MA = new tagMappingAbstraction();

            tagIntervalAbstraction IA = null;

            GetCurrentInterval(ref IA);

            MA.iID = IA.iSecondaryID;
            MA.iSourceRowOID = -1;

            Mappings.Insert(iActiveRow, MA);

            //Update the UI
            PopulateSecondaryGrid();

            UpdateSecondaryControls(iActiveRow);
        }

        /// <summary>
        /// Removes the active secondary mapping and activates the row above it, or row 0. The
        /// secondary list itself stays even when it becomes empty, and validation then rejects the
        /// interval.
        /// </summary>
        private void buttonSecondaryDelete_Click(object sender, System.EventArgs e)
        {
            int iActiveRow = -1;

            //Update the rounding rule, store it if none were found, bail
            List<tagMappingAbstraction> Mappings = null;

            if (GetCurrentSecondaryMappings(ref Mappings))
            {
                //Get the active row
                if (m_SecondaryGrid.ActiveRow != null)
                {
                    iActiveRow = m_SecondaryGrid.ActiveRow.Index;

                    //Remove the row at the active row
                    Mappings.RemoveAt(iActiveRow);
                }

                //Update the UI
                iActiveRow--;

                //Set the index
                //Update the UI
                //If the index is less than zero, set it to zero
                if (iActiveRow < 0)
                {
                    iActiveRow = 0;
                }
            }

            PopulateSecondaryGrid();

            UpdateSecondaryControls(iActiveRow);
        }

        /// <summary>
        /// Validation runs before any write, and nothing is committed if it fails. The dialog
        /// closes only after a successful commit; an exception during validation or commit shows
        /// the save-failed message and leaves the dialog open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs ea)
        {
            try
            {
                if (!IsValid())
                {
                    //If validation fails, then return
                    return;
                }

                //Commit if necessary, then close
                if (!Commit())
                {
                    return;
                }
                this.Close();                               
            }
            catch (Exception)
            {
                MessageBox.Show(NativeWindow.FromHandle(this.Handle), Resources.RoundingRuleDefinitionDlg_SaveFailed, 
                    Resources.RoundingRuleDefinitionCommandName,
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Wraps both table updates in one edit session and one edit operation, started without
        /// undo/redo. If the session cannot start, the user is warned, any session that did start
        /// is stopped without saving, and false keeps the dialog open. Rule rows are written before
        /// mapping rows, and StopEditing(true) saves both.
        /// </summary>
        private bool Commit()
        {
            IWorkspaceEdit ipEdit = m_ipWorkspace as IWorkspaceEdit;

            try
            {
                ipEdit.StartEditing(false);
                ipEdit.StartEditOperation();
            }
            catch (Exception)
            {
                MessageBox.Show(this, Resources.NoCKBAccess, Resources.UnitConversionDefinitionCommandName,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);

                // StartEditing may have succeeded before StartEditOperation failed, so a running
                // session is closed here without saving.
                if (ipEdit.IsBeingEdited())
                {
                    ipEdit.StopEditing(false);
                }

                return false;
            }

            //Commit the interval edits
            CommitRoundingRuleChanges();

            //Commit the mappings edits
            CommitMappingsChanges();

            ipEdit.StopEditOperation();
            ipEdit.StopEditing(true);

            return true;
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Writes the check box state to the current interval; the box lives in the primary panel,
        /// which is enabled only while an interval row is active.
        /// </summary>
        private void checkBoxPreserveLeading_Click(object sender, System.EventArgs e)
        {
            //Get the current interval
            tagIntervalAbstraction IA = null;

            GetCurrentInterval(ref IA);

            //Set the value
            IA.bPreserveLeadingZero = m_checkBoxPreserveLeading.Checked;

            //Update the Interval
            UpdateCurrentInterval(IA);
        }

        /// <summary>
        /// Same write-back for the trailing-zero flag.
        /// </summary>
        private void checkBoxPreserveTrailing_Click(object sender, System.EventArgs e)
        {
            //Get the current interval
            tagIntervalAbstraction IA = null;

            GetCurrentInterval(ref IA);

            //Set the value
            IA.bPreserveTrailingZero = m_checkBoxPreserveTrailing.Checked;

            //Update the Interval
            UpdateCurrentInterval(IA);
        }

        /// <summary>
        /// Click fires after the box has toggled, so Checked holds the new state. Checking creates
        /// an empty secondary list with a fresh mapping ID, links it to the current interval and
        /// defaults to the first conversion. Keys[0] exists because the secondary panel is disabled
        /// when there are no conversions. Unchecking drops the list and resets the IDs, and the
        /// grid reloads in both cases.
        /// </summary>
        private void checkBoxApplyDifferentUnits_Click(object sender, System.EventArgs e)
        {
            //If the check box is checked, create a mapping and set add it to the mappingslist
            if (m_checkBoxApplyDifferentUnits.Checked)
            {
                tagMappingAbstraction MA = new tagMappingAbstraction();
                tagIntervalAbstraction IA = null;

                GetCurrentInterval(ref IA);

                // MA only supplies the new ID; the mapping object itself is not stored anywhere.
                MA.iID = FindNewMappingID();

                //Add the newly created mapping to the mapping list
                m_MappingsList.Add(MA.iID, new List<tagMappingAbstraction>());

                //Update the current interval
                IA.iSecondaryID = MA.iID;

                //Add a default conversion to atleast have something to show
                //in the UI
                IA.iPrimary2SecondaryConvID = m_ConversionsList.Keys[0];

                UpdateCurrentInterval(IA);
            }
            else
            {
                DeleteCurrentSecondaryMappings();
            }

            PopulateSecondaryGrid();
        }

        /// <summary>
        /// Activating a row refreshes the interval panel and reloads both mapping grids for that
        /// interval.
        /// </summary>
        private void IntervalGrid_AfterRowActivate(object sender, System.EventArgs e)
        {
            //Make sure the active row is not null
            int iActiveRow = 0;

            UltraGridRow pCurGridRow = m_IntervalGrid.ActiveRow;
            if (pCurGridRow != null)
            {
                iActiveRow = pCurGridRow.Index;
            }

            UpdateIntervalsControls(iActiveRow);
        }

        /// <summary>
        /// Activating a primary row re-highlights it and refreshes the secondary panel, which
        /// depends on an active primary mapping.
        /// </summary>
        private void PrimaryGrid_AfterRowActivate(object sender, System.EventArgs e)
        {
            //Make sure the active row is not null
            int iActiveRow = 0;

            UltraGridRow pCurGridRow = m_PrimaryGrid.ActiveRow;
            if (pCurGridRow != null)
            {
                iActiveRow = pCurGridRow.Index;
            }

            UpdatePrimaryControls(iActiveRow);
        }

        /// <summary>
        /// Activating a secondary row only re-highlights it.
        /// </summary>
        private void SecondaryGrid_AfterRowActivate(object sender, System.EventArgs e)
        {
            //Make sure the active row is not null
            int iActiveRow = 0;

            UltraGridRow pCurGridRow = m_SecondaryGrid.ActiveRow;
            if (pCurGridRow != null)
            {
                iActiveRow = pCurGridRow.Index;
            }

            UpdateSecondaryControls(iActiveRow);
        }

        /// <summary>
        /// Rejects precision values with more than five digits after the culture's decimal
        /// separator. IndexOf + 1 gives the position just after the separator, so 0 means there is
        /// no separator and no check applies. Example with '.': '0.123456' gives 2, and 8 - 2 = 6
        /// digits, so the edit is cancelled; '0.25' passes.
        /// </summary>
        private void IntervalGrid_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            //Only handle precision cell updates here
            if (e.Cell.Column.Index == c_iGridPrecisionIndex)
            {
                //Make sure there is no more than 5 decimal places
                //Get new value.
                string sNewValue = e.NewValue.ToString();
                string sDecPointString = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

                //Get length after decimal point  
                int iNewLength = sNewValue.IndexOf(sDecPointString) + 1;  //+1 is to ignore '.' character   

                //Note: iNewLength = 0 means no decimal point '.' character, so take care of it
                if (iNewLength > 0 && sNewValue.Length - iNewLength > 5)
                {
                    // Cancelling keeps the cell's previous value.
                    e.Cancel = true;

                    MessageBox.Show(this, Resources.RoundingRuleDefinitionDlg_PrecisionError, Resources.RoundingRuleDefinitionCommandName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Copies every cell of the edited row back into the current interval, keeping the old
        /// value for any cell left empty.
        /// </summary>
        private void IntervalGrid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            tagIntervalAbstraction IA = null;
            GetCurrentInterval(ref IA);

            int iRow = m_IntervalGrid.ActiveRow.Index;

            UltraDataRow oRowValue = m_IntervalSource.Rows[iRow];

            //Update the values
            IA.bMinInclusive = CellValueOr<bool>(oRowValue.GetCellValue(c_iGridMinInclusiveIndex), IA.bMinInclusive);
            IA.dMin = CellValueOr<double>(oRowValue.GetCellValue(c_iGridMinIndex), IA.dMin);
            IA.dMax = CellValueOr<double>(oRowValue.GetCellValue(c_iGridMaxIndex), IA.dMax);
            IA.bMaxInclusive = CellValueOr<bool>(oRowValue.GetCellValue(c_iGridMaxInclusiveIndex), IA.bMaxInclusive);
            IA.dPrecision = CellValueOr<double>(oRowValue.GetCellValue(c_iGridPrecisionIndex), IA.dPrecision);

            UpdateCurrentInterval(IA);
        }

        /// <summary>
        /// Returns the cell value, or the current value when the cell is empty.
        /// </summary>
        private static T CellValueOr<T>(object oValue, T current)
        {
            // Empty cells arrive as null or DBNull. Other values are unboxed with a direct cast,
            // which needs the exact type; this works because the data source columns are typed
            // bool and double.
            if (oValue == null || Convert.IsDBNull(oValue))
            {
                return current;
            }

            return (T)oValue;
        }

        /// <summary>
        /// Same copy-back for the active primary mapping, where the fifth column is the mapping
        /// value.
        /// </summary>
        private void PrimaryGrid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            tagMappingAbstraction MA = null;
            GetCurrentPrimaryMapping(ref MA);

            int iRow = m_PrimaryGrid.ActiveRow.Index;

            UltraDataRow oRowValue = m_PrimarySource.Rows[iRow];

            //Update the values
            MA.bMinInclusive = CellValueOr<bool>(oRowValue.GetCellValue(c_iGridMinInclusiveIndex), MA.bMinInclusive);
            MA.dMin = CellValueOr<double>(oRowValue.GetCellValue(c_iGridMinIndex), MA.dMin);
            MA.dMax = CellValueOr<double>(oRowValue.GetCellValue(c_iGridMaxIndex), MA.dMax);
            MA.bMaxInclusive = CellValueOr<bool>(oRowValue.GetCellValue(c_iGridMaxInclusiveIndex), MA.bMaxInclusive);
            MA.dMapping = CellValueOr<double>(oRowValue.GetCellValue(c_iGridMappingIndex), MA.dMapping);

            UpdateCurrentPrimaryMapping(MA);
        }

        /// <summary>
        /// Same copy-back for the active secondary mapping.
        /// </summary>
        private void SecondaryGrid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            tagMappingAbstraction MA = null;
            GetCurrentSecondaryMapping(ref MA);

            int iRow = m_SecondaryGrid.ActiveRow.Index;

            UltraDataRow oRowValue = m_SecondarySource.Rows[iRow];

            //Update the values
            MA.bMinInclusive = CellValueOr<bool>(oRowValue.GetCellValue(c_iGridMinInclusiveIndex), MA.bMinInclusive);
            MA.dMin = CellValueOr<double>(oRowValue.GetCellValue(c_iGridMinIndex), MA.dMin);
            MA.dMax = CellValueOr<double>(oRowValue.GetCellValue(c_iGridMaxIndex), MA.dMax);
            MA.bMaxInclusive = CellValueOr<bool>(oRowValue.GetCellValue(c_iGridMaxInclusiveIndex), MA.bMaxInclusive);
            MA.dMapping = CellValueOr<double>(oRowValue.GetCellValue(c_iGridMappingIndex), MA.dMapping);

            UpdateCurrentSecondaryMapping(MA);
        }

        #endregion //Event Handling

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes m_components when disposing, then calls the base Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && m_components != null)
            {
                m_components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Each of the three grids is bound to its own data source with five
        /// columns typed bool, double, double, bool and double; the c_iGrid constants and the row
        /// arrays in the Populate methods depend on that order. Texts and positions come from the
        /// form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RoundingRuleDefinitionDialog));
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn16 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MinInclusive");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn17 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Min");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn18 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Max");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn19 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MaxInclusive");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn20 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Precision");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn1 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("MinInclusive");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn2 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Min");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn3 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Max");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn4 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("MaxInclusive");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn5 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Precision");
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn21 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MinInclusive");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn22 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Min");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn23 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Max");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn24 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MaxInclusive");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn25 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Mapping");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn6 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("MinInclusive");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn7 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Min");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn8 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Max");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn9 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("MaxInclusive");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn10 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Mapping");
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand3 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Band 0", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn26 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MinInclusive");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn27 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Min");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn28 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Max");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn29 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("MaxInclusive");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn30 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Mapping");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn11 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("MinInclusive");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn12 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Min");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn13 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Max");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn14 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("MaxInclusive");
            Infragistics.Win.UltraWinDataSource.UltraDataColumn ultraDataColumn15 = new Infragistics.Win.UltraWinDataSource.UltraDataColumn("Mapping");
            this.m_splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.m_groupBoxRoundingRules = new System.Windows.Forms.GroupBox();
            this.m_buttonDeleteRoundingRule = new System.Windows.Forms.Button();
            this.m_buttonCreate = new System.Windows.Forms.Button();
            this.m_textBoxNew = new System.Windows.Forms.TextBox();
            this.m_labelNew = new System.Windows.Forms.Label();
            this.m_comboBoxRoundingRule = new System.Windows.Forms.ComboBox();
            this.m_groupBoxInterval = new System.Windows.Forms.GroupBox();
            this.m_labelUnits = new System.Windows.Forms.Label();
            this.m_IntervalGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.m_IntervalSource = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.m_comboBoxUnits = new System.Windows.Forms.ComboBox();
            this.m_buttonDeleteInterval = new System.Windows.Forms.Button();
            this.m_buttonAddInterval = new System.Windows.Forms.Button();
            this.m_buttonOK = new System.Windows.Forms.Button();
            this.m_buttonCancel = new System.Windows.Forms.Button();
            this.m_splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.m_groupBoxPrimaryMapping = new System.Windows.Forms.GroupBox();
            this.m_PrimaryGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.m_PrimarySource = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.m_checkBoxPreserveTrailing = new System.Windows.Forms.CheckBox();
            this.m_checkBoxPreserveLeading = new System.Windows.Forms.CheckBox();
            this.m_buttonPrimaryDelete = new System.Windows.Forms.Button();
            this.m_buttonPrimaryAdd = new System.Windows.Forms.Button();
            this.m_groupBoxSecondaryMapping = new System.Windows.Forms.GroupBox();
            this.m_SecondaryGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.m_SecondarySource = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.m_comboBoxConversion = new System.Windows.Forms.ComboBox();
            this.m_labelConversion = new System.Windows.Forms.Label();
            this.m_buttonSecondaryDelete = new System.Windows.Forms.Button();
            this.m_buttonSecondaryAdd = new System.Windows.Forms.Button();
            this.m_checkBoxApplyDifferentUnits = new System.Windows.Forms.CheckBox();
            this.m_splitContainer1.Panel1.SuspendLayout();
            this.m_splitContainer1.Panel2.SuspendLayout();
            this.m_splitContainer1.SuspendLayout();
            this.m_splitContainer3.Panel1.SuspendLayout();
            this.m_splitContainer3.Panel2.SuspendLayout();
            this.m_splitContainer3.SuspendLayout();
            this.m_groupBoxRoundingRules.SuspendLayout();
            this.m_groupBoxInterval.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_IntervalGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_IntervalSource)).BeginInit();
            this.m_splitContainer2.Panel1.SuspendLayout();
            this.m_splitContainer2.Panel2.SuspendLayout();
            this.m_splitContainer2.SuspendLayout();
            this.m_groupBoxPrimaryMapping.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PrimaryGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PrimarySource)).BeginInit();
            this.m_groupBoxSecondaryMapping.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_SecondaryGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_SecondarySource)).BeginInit();
            this.SuspendLayout();
            // 
            // m_splitContainer1
            // 
            resources.ApplyResources(this.m_splitContainer1, "m_splitContainer1");
            this.m_splitContainer1.Name = "m_splitContainer1";
            // 
            // m_splitContainer1.Panel1
            // 
            this.m_splitContainer1.Panel1.Controls.Add(this.m_splitContainer3);
            resources.ApplyResources(this.m_splitContainer1.Panel1, "m_splitContainer1.Panel1");
            // 
            // m_splitContainer1.Panel2
            // 
            this.m_splitContainer1.Panel2.Controls.Add(this.m_buttonOK);
            this.m_splitContainer1.Panel2.Controls.Add(this.m_buttonCancel);
            this.m_splitContainer1.Panel2.Controls.Add(this.m_splitContainer2);
            resources.ApplyResources(this.m_splitContainer1.Panel2, "m_splitContainer1.Panel2");
            // 
            // m_splitContainer3
            // 
            resources.ApplyResources(this.m_splitContainer3, "m_splitContainer3");
            this.m_splitContainer3.Name = "m_splitContainer3";
            this.m_splitContainer3.Panel1.Controls.Add(this.m_groupBoxRoundingRules);
            this.m_splitContainer3.Panel2.Controls.Add(this.m_groupBoxInterval);
            // 
            // m_groupBoxRoundingRules
            // 
            resources.ApplyResources(this.m_groupBoxRoundingRules, "m_groupBoxRoundingRules");
            this.m_groupBoxRoundingRules.Controls.Add(this.m_buttonDeleteRoundingRule);
            this.m_groupBoxRoundingRules.Controls.Add(this.m_buttonCreate);
            this.m_groupBoxRoundingRules.Controls.Add(this.m_textBoxNew);
            this.m_groupBoxRoundingRules.Controls.Add(this.m_labelNew);
            this.m_groupBoxRoundingRules.Controls.Add(this.m_comboBoxRoundingRule);
            this.m_groupBoxRoundingRules.Name = "m_groupBoxRoundingRules";
            this.m_groupBoxRoundingRules.TabStop = false;
            // 
            // m_buttonDeleteRoundingRule
            // 
            resources.ApplyResources(this.m_buttonDeleteRoundingRule, "m_buttonDeleteRoundingRule");
            this.m_buttonDeleteRoundingRule.Name = "m_buttonDeleteRoundingRule";
            this.m_buttonDeleteRoundingRule.UseVisualStyleBackColor = true;
            this.m_buttonDeleteRoundingRule.Click += new System.EventHandler(this.buttonDeleteRoundingRule_Click);
            // 
            // m_buttonCreate
            // 
            resources.ApplyResources(this.m_buttonCreate, "m_buttonCreate");
            this.m_buttonCreate.Name = "m_buttonCreate";
            this.m_buttonCreate.UseVisualStyleBackColor = true;
            this.m_buttonCreate.Click += new System.EventHandler(this.buttonCreate_Click);
            // 
            // m_textBoxNew
            // 
            resources.ApplyResources(this.m_textBoxNew, "m_textBoxNew");
            this.m_textBoxNew.Name = "m_textBoxNew";
            // 
            // m_labelNew
            // 
            resources.ApplyResources(this.m_labelNew, "m_labelNew");
            this.m_labelNew.Name = "m_labelNew";
            // 
            // m_comboBoxRoundingRule
            // 
            resources.ApplyResources(this.m_comboBoxRoundingRule, "m_comboBoxRoundingRule");
            this.m_comboBoxRoundingRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comboBoxRoundingRule.FormattingEnabled = true;
            this.m_comboBoxRoundingRule.Name = "m_comboBoxRoundingRule";
            this.m_comboBoxRoundingRule.SelectedIndexChanged += new System.EventHandler(this.comboBoxRoundingRule_SelectedIndexChanged);
            // 
            // m_groupBoxInterval
            // 
            resources.ApplyResources(this.m_groupBoxInterval, "m_groupBoxInterval");
            this.m_groupBoxInterval.Controls.Add(this.m_labelUnits);
            this.m_groupBoxInterval.Controls.Add(this.m_IntervalGrid);
            this.m_groupBoxInterval.Controls.Add(this.m_comboBoxUnits);
            this.m_groupBoxInterval.Controls.Add(this.m_buttonDeleteInterval);
            this.m_groupBoxInterval.Controls.Add(this.m_buttonAddInterval);
            this.m_groupBoxInterval.Name = "m_groupBoxInterval";
            this.m_groupBoxInterval.TabStop = false;
            // 
            // m_labelUnits
            // 
            resources.ApplyResources(this.m_labelUnits, "m_labelUnits");
            this.m_labelUnits.Name = "m_labelUnits";
            // 
            // m_IntervalGrid
            // 
            resources.ApplyResources(this.m_IntervalGrid, "m_IntervalGrid");
            this.m_IntervalGrid.DataSource = this.m_IntervalSource;
            this.m_IntervalGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            resources.ApplyResources(ultraGridColumn16.Header, "ultraGridColumn16.Header");
            ultraGridColumn16.Header.VisiblePosition = 0;
            ultraGridColumn16.Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            ultraGridColumn16.Width = 31;
            ultraGridColumn16.ForceApplyResources = "Header";
            ultraGridColumn17.Header.VisiblePosition = 1;
            ultraGridColumn17.Width = 62;
            ultraGridColumn18.Header.VisiblePosition = 2;
            ultraGridColumn18.Width = 70;
            resources.ApplyResources(ultraGridColumn19.Header, "ultraGridColumn19.Header");
            ultraGridColumn19.Header.VisiblePosition = 3;
            ultraGridColumn19.Width = 29;
            ultraGridColumn19.ForceApplyResources = "Header";
            ultraGridColumn20.Header.VisiblePosition = 4;
            ultraGridColumn20.Width = 71;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn16,
            ultraGridColumn17,
            ultraGridColumn18,
            ultraGridColumn19,
            ultraGridColumn20});
            this.m_IntervalGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.m_IntervalGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.m_IntervalGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.m_IntervalGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.m_IntervalGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.m_IntervalGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.m_IntervalGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.m_IntervalGrid.DisplayLayout.Override.TipStyleScroll = Infragistics.Win.UltraWinGrid.TipStyle.Hide;
            this.m_IntervalGrid.Name = "m_IntervalGrid";
            // 
            // m_IntervalSource
            // 
            ultraDataColumn1.DataType = typeof(bool);
            ultraDataColumn2.DataType = typeof(double);
            ultraDataColumn3.DataType = typeof(double);
            ultraDataColumn4.DataType = typeof(bool);
            ultraDataColumn5.DataType = typeof(double);
            this.m_IntervalSource.Band.Columns.AddRange(new object[] {
            ultraDataColumn1,
            ultraDataColumn2,
            ultraDataColumn3,
            ultraDataColumn4,
            ultraDataColumn5});
            // 
            // m_comboBoxUnits
            // 
            resources.ApplyResources(this.m_comboBoxUnits, "m_comboBoxUnits");
            this.m_comboBoxUnits.FormattingEnabled = true;
            this.m_comboBoxUnits.Name = "m_comboBoxUnits";
            this.m_comboBoxUnits.SelectedIndexChanged += new System.EventHandler(this.comboBoxUnits_SelectedIndexChanged);
            // 
            // m_buttonDeleteInterval
            // 
            resources.ApplyResources(this.m_buttonDeleteInterval, "m_buttonDeleteInterval");
            this.m_buttonDeleteInterval.Name = "m_buttonDeleteInterval";
            this.m_buttonDeleteInterval.UseVisualStyleBackColor = true;
            this.m_buttonDeleteInterval.Click += new System.EventHandler(this.buttonDeleteInterval_Click);
            // 
            // m_buttonAddInterval
            // 
            resources.ApplyResources(this.m_buttonAddInterval, "m_buttonAddInterval");
            this.m_buttonAddInterval.Name = "m_buttonAddInterval";
            this.m_buttonAddInterval.UseVisualStyleBackColor = true;
            this.m_buttonAddInterval.Click += new System.EventHandler(this.buttonAddInterval_Click);
            // 
            // m_buttonOK
            // 
            resources.ApplyResources(this.m_buttonOK, "m_buttonOK");
            this.m_buttonOK.Name = "m_buttonOK";
            this.m_buttonOK.UseVisualStyleBackColor = true;
            this.m_buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // m_buttonCancel
            // 
            resources.ApplyResources(this.m_buttonCancel, "m_buttonCancel");
            this.m_buttonCancel.Name = "m_buttonCancel";
            this.m_buttonCancel.UseVisualStyleBackColor = true;
            this.m_buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // m_splitContainer2
            // 
            resources.ApplyResources(this.m_splitContainer2, "m_splitContainer2");
            this.m_splitContainer2.Name = "m_splitContainer2";
            this.m_splitContainer2.Panel1.Controls.Add(this.m_groupBoxPrimaryMapping);
            this.m_splitContainer2.Panel2.Controls.Add(this.m_groupBoxSecondaryMapping);
            // 
            // m_groupBoxPrimaryMapping
            // 
            resources.ApplyResources(this.m_groupBoxPrimaryMapping, "m_groupBoxPrimaryMapping");
            this.m_groupBoxPrimaryMapping.Controls.Add(this.m_PrimaryGrid);
            this.m_groupBoxPrimaryMapping.Controls.Add(this.m_checkBoxPreserveTrailing);
            this.m_groupBoxPrimaryMapping.Controls.Add(this.m_checkBoxPreserveLeading);
            this.m_groupBoxPrimaryMapping.Controls.Add(this.m_buttonPrimaryDelete);
            this.m_groupBoxPrimaryMapping.Controls.Add(this.m_buttonPrimaryAdd);
            this.m_groupBoxPrimaryMapping.Name = "m_groupBoxPrimaryMapping";
            this.m_groupBoxPrimaryMapping.TabStop = false;
            // 
            // m_PrimaryGrid
            // 
            resources.ApplyResources(this.m_PrimaryGrid, "m_PrimaryGrid");
            this.m_PrimaryGrid.DataSource = this.m_PrimarySource;
            this.m_PrimaryGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            resources.ApplyResources(ultraGridColumn21.Header, "ultraGridColumn21.Header");
            ultraGridColumn21.Header.VisiblePosition = 0;
            ultraGridColumn21.Width = 18;
            ultraGridColumn21.ForceApplyResources = "Header";
            ultraGridColumn22.Header.VisiblePosition = 1;
            ultraGridColumn22.Width = 68;
            ultraGridColumn23.Header.VisiblePosition = 2;
            ultraGridColumn23.Width = 72;
            resources.ApplyResources(ultraGridColumn24.Header, "ultraGridColumn24.Header");
            ultraGridColumn24.Header.VisiblePosition = 3;
            ultraGridColumn24.Width = 33;
            ultraGridColumn24.ForceApplyResources = "Header";
            ultraGridColumn25.Header.VisiblePosition = 4;
            ultraGridColumn25.Width = 71;
            ultraGridBand2.Columns.AddRange(new object[] {
            ultraGridColumn21,
            ultraGridColumn22,
            ultraGridColumn23,
            ultraGridColumn24,
            ultraGridColumn25});
            this.m_PrimaryGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
            this.m_PrimaryGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.m_PrimaryGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.m_PrimaryGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.m_PrimaryGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.m_PrimaryGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.m_PrimaryGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.m_PrimaryGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.m_PrimaryGrid.DisplayLayout.Override.TipStyleScroll = Infragistics.Win.UltraWinGrid.TipStyle.Hide;
            this.m_PrimaryGrid.Name = "m_PrimaryGrid";
            // 
            // m_PrimarySource
            // 
            ultraDataColumn6.DataType = typeof(bool);
            ultraDataColumn7.DataType = typeof(double);
            ultraDataColumn8.DataType = typeof(double);
            ultraDataColumn9.DataType = typeof(bool);
            ultraDataColumn10.DataType = typeof(double);
            this.m_PrimarySource.Band.Columns.AddRange(new object[] {
            ultraDataColumn6,
            ultraDataColumn7,
            ultraDataColumn8,
            ultraDataColumn9,
            ultraDataColumn10});
            // 
            // m_checkBoxPreserveTrailing
            // 
            resources.ApplyResources(this.m_checkBoxPreserveTrailing, "m_checkBoxPreserveTrailing");
            this.m_checkBoxPreserveTrailing.Name = "m_checkBoxPreserveTrailing";
            this.m_checkBoxPreserveTrailing.UseVisualStyleBackColor = true;
            this.m_checkBoxPreserveTrailing.Click += new System.EventHandler(this.checkBoxPreserveTrailing_Click);
            // 
            // m_checkBoxPreserveLeading
            // 
            resources.ApplyResources(this.m_checkBoxPreserveLeading, "m_checkBoxPreserveLeading");
            this.m_checkBoxPreserveLeading.Name = "m_checkBoxPreserveLeading";
            this.m_checkBoxPreserveLeading.UseVisualStyleBackColor = true;
            this.m_checkBoxPreserveLeading.Click += new System.EventHandler(this.checkBoxPreserveLeading_Click);
            // 
            // m_buttonPrimaryDelete
            // 
            resources.ApplyResources(this.m_buttonPrimaryDelete, "m_buttonPrimaryDelete");
            this.m_buttonPrimaryDelete.Name = "m_buttonPrimaryDelete";
            this.m_buttonPrimaryDelete.UseVisualStyleBackColor = true;
            this.m_buttonPrimaryDelete.Click += new System.EventHandler(this.buttonPrimaryDelete_Click);
            // 
            // m_buttonPrimaryAdd
            // 
            resources.ApplyResources(this.m_buttonPrimaryAdd, "m_buttonPrimaryAdd");
            this.m_buttonPrimaryAdd.Name = "m_buttonPrimaryAdd";
            this.m_buttonPrimaryAdd.UseVisualStyleBackColor = true;
            this.m_buttonPrimaryAdd.Click += new System.EventHandler(this.buttonPrimaryAdd_Click);
            // 
            // m_groupBoxSecondaryMapping
            // 
            resources.ApplyResources(this.m_groupBoxSecondaryMapping, "m_groupBoxSecondaryMapping");
            this.m_groupBoxSecondaryMapping.Controls.Add(this.m_SecondaryGrid);
            this.m_groupBoxSecondaryMapping.Controls.Add(this.m_comboBoxConversion);
            this.m_groupBoxSecondaryMapping.Controls.Add(this.m_labelConversion);
            this.m_groupBoxSecondaryMapping.Controls.Add(this.m_buttonSecondaryDelete);
            this.m_groupBoxSecondaryMapping.Controls.Add(this.m_buttonSecondaryAdd);
            this.m_groupBoxSecondaryMapping.Controls.Add(this.m_checkBoxApplyDifferentUnits);
            this.m_groupBoxSecondaryMapping.Name = "m_groupBoxSecondaryMapping";
            this.m_groupBoxSecondaryMapping.TabStop = false;
            // 
            // m_SecondaryGrid
            // 
            resources.ApplyResources(this.m_SecondaryGrid, "m_SecondaryGrid");
            this.m_SecondaryGrid.DataSource = this.m_SecondarySource;
            this.m_SecondaryGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            resources.ApplyResources(ultraGridColumn26.Header, "ultraGridColumn26.Header");
            ultraGridColumn26.Header.VisiblePosition = 0;
            ultraGridColumn26.Width = 22;
            ultraGridColumn26.ForceApplyResources = "Header";
            ultraGridColumn27.Header.VisiblePosition = 1;
            ultraGridColumn27.Width = 69;
            ultraGridColumn28.Header.VisiblePosition = 2;
            ultraGridColumn28.Width = 69;
            resources.ApplyResources(ultraGridColumn29.Header, "ultraGridColumn29.Header");
            ultraGridColumn29.Header.VisiblePosition = 3;
            ultraGridColumn29.Width = 32;
            ultraGridColumn29.ForceApplyResources = "Header";
            ultraGridColumn30.Header.VisiblePosition = 4;
            ultraGridColumn30.Width = 70;
            ultraGridBand3.Columns.AddRange(new object[] {
            ultraGridColumn26,
            ultraGridColumn27,
            ultraGridColumn28,
            ultraGridColumn29,
            ultraGridColumn30});
            this.m_SecondaryGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand3);
            this.m_SecondaryGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.m_SecondaryGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.m_SecondaryGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.m_SecondaryGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.False;
            this.m_SecondaryGrid.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.m_SecondaryGrid.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.m_SecondaryGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.m_SecondaryGrid.DisplayLayout.Override.TipStyleScroll = Infragistics.Win.UltraWinGrid.TipStyle.Hide;
            this.m_SecondaryGrid.Name = "m_SecondaryGrid";
            // 
            // m_SecondarySource
            // 
            ultraDataColumn11.DataType = typeof(bool);
            ultraDataColumn12.DataType = typeof(double);
            ultraDataColumn13.DataType = typeof(double);
            ultraDataColumn14.DataType = typeof(bool);
            ultraDataColumn15.DataType = typeof(double);
            this.m_SecondarySource.Band.Columns.AddRange(new object[] {
            ultraDataColumn11,
            ultraDataColumn12,
            ultraDataColumn13,
            ultraDataColumn14,
            ultraDataColumn15});
            // 
            // m_comboBoxConversion
            // 
            resources.ApplyResources(this.m_comboBoxConversion, "m_comboBoxConversion");
            this.m_comboBoxConversion.FormattingEnabled = true;
            this.m_comboBoxConversion.Name = "m_comboBoxConversion";
            this.m_comboBoxConversion.SelectedIndexChanged += new System.EventHandler(this.comboBoxConversion_SelectedIndexChanged);
            // 
            // m_labelConversion
            // 
            resources.ApplyResources(this.m_labelConversion, "m_labelConversion");
            this.m_labelConversion.Name = "m_labelConversion";
            // 
            // m_buttonSecondaryDelete
            // 
            resources.ApplyResources(this.m_buttonSecondaryDelete, "m_buttonSecondaryDelete");
            this.m_buttonSecondaryDelete.Name = "m_buttonSecondaryDelete";
            this.m_buttonSecondaryDelete.UseVisualStyleBackColor = true;
            this.m_buttonSecondaryDelete.Click += new System.EventHandler(this.buttonSecondaryDelete_Click);
            // 
            // m_buttonSecondaryAdd
            // 
            resources.ApplyResources(this.m_buttonSecondaryAdd, "m_buttonSecondaryAdd");
            this.m_buttonSecondaryAdd.Name = "m_buttonSecondaryAdd";
            this.m_buttonSecondaryAdd.UseVisualStyleBackColor = true;
            this.m_buttonSecondaryAdd.Click += new System.EventHandler(this.buttonSecondaryAdd_Click);
            // 
            // m_checkBoxApplyDifferentUnits
            // 
            resources.ApplyResources(this.m_checkBoxApplyDifferentUnits, "m_checkBoxApplyDifferentUnits");
            this.m_checkBoxApplyDifferentUnits.Name = "m_checkBoxApplyDifferentUnits";
            this.m_checkBoxApplyDifferentUnits.UseVisualStyleBackColor = true;
            this.m_checkBoxApplyDifferentUnits.Click += new System.EventHandler(this.checkBoxApplyDifferentUnits_Click);
            // 
            // RoundingRuleDefinitionDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_splitContainer1);
            this.DialogText = "Rounding Rule Definition";
            this.Name = "RoundingRuleDefinitionDialog";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.RoundingRuleDefinitionDialog_Load);
            this.m_splitContainer1.Panel1.ResumeLayout(false);
            this.m_splitContainer1.Panel2.ResumeLayout(false);
            this.m_splitContainer1.ResumeLayout(false);
            this.m_splitContainer3.Panel1.ResumeLayout(false);
            this.m_splitContainer3.Panel2.ResumeLayout(false);
            this.m_splitContainer3.ResumeLayout(false);
            this.m_groupBoxRoundingRules.ResumeLayout(false);
            this.m_groupBoxRoundingRules.PerformLayout();
            this.m_groupBoxInterval.ResumeLayout(false);
            this.m_groupBoxInterval.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_IntervalGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_IntervalSource)).EndInit();
            this.m_splitContainer2.Panel1.ResumeLayout(false);
            this.m_splitContainer2.Panel2.ResumeLayout(false);
            this.m_splitContainer2.ResumeLayout(false);
            this.m_groupBoxPrimaryMapping.ResumeLayout(false);
            this.m_groupBoxPrimaryMapping.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PrimaryGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PrimarySource)).EndInit();
            this.m_groupBoxSecondaryMapping.ResumeLayout(false);
            this.m_groupBoxSecondaryMapping.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_SecondaryGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_SecondarySource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion //Windows Form Designer generated code
    }
}
