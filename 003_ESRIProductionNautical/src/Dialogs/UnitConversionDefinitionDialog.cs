/*
 * Shows the rows of a unit conversion table in an editable grid and writes the edits back in one
 * geodatabase edit session. The caller sets the workspace and the two tables through write-only
 * properties before the dialog loads. On Load the conversion table is copied into the in-memory
 * data source m_Source, which the grid is bound to. Add and Delete change only m_Source; nothing
 * reaches the table until OK, which rejects rows with empty cells and then deletes, updates and
 * creates table rows to match. Each grid row keeps its table OID in a hidden column, with -1
 * marking a row not yet stored, and a hidden conversion ID; m_arrIDs and m_iUCMax track those IDs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Engine;
using ESRI.Production.Nautical.Properties;

using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical.Dialogs
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("135C466B-D5B4-4d61-A26A-911DF15A9960")]
    [ComVisible(true)]
    public partial class UnitConversionDefinitionDialog : BaseDialog
    {
        /// <summary>
        /// The Workspace
        /// </summary>
        public IWorkspace Workspace { set { m_ipWorkspace = value; } }

        /// <summary>
        /// The UnitConversions table
        /// </summary>
        public ITable ConversionsTable { set { m_ipConversionsTable = value; } }

        /// <summary>
        /// The RoundingRuleTable
        /// </summary>
        public ITable RoundingRuleTable { set { m_ipRoundingRulesTable = value; } }

        /// <summary>
        /// Constructor
        /// </summary>
        public UnitConversionDefinitionDialog()
        {
            // Both helpers are used later: the PLTS utility reads field values in RefreshGrid and
            // IsConversionUsed.
            m_ipPLTSUtils = new PLTSUtilsClass();
            m_ipS57Utils = new S57UtilsClass();

            InitializeComponent();
            // Must follow InitializeComponent, because it sets up the From and To unit columns of
            // band 0, which exist only once the designer code has added the band.
            ManualInitializeComponent();

            m_Grid.DataSource = m_Source;
        }

        /// <summary>
        /// Highlight colour for the active row, passed to Color.FromArgb in alpha, red, green, blue
        /// order.
        /// </summary>
        private int[] c_iRowHColor = new int[] {255,255,255,174};
        /// <summary>
        /// Column positions in both the data source band and grid band; they match the order OID,
        /// Name, Factor, FromUnits, ToUnits, ID used when the columns are added and when
        /// RefreshGrid builds each row array.
        /// </summary>
        private const Int32 c_iGridOIDIndex = 0;
        private const Int32 c_iGridNameIndex = 1;
        private const Int32 c_iGridFactorIndex = 2;
        private const Int32 c_iGridFromUIndex = 3;
        private const Int32 c_iGridToUIndex = 4;
        private const Int32 c_iGridIDIndex = 5;
        private const Int32 c_iGridFieldCount = 6;

        // class members
        private IWorkspace m_ipWorkspace;
        /// <summary>
        /// Read in full on Load and rewritten on OK; the workspace set through Workspace must be
        /// the one that holds it, because the edit session is opened on that workspace.
        /// </summary>
        private ITable m_ipConversionsTable;
        /// <summary>
        /// Searched only when a row is deleted, to warn if a rounding rule refers to the
        /// conversion.
        /// </summary>
        private ITable m_ipRoundingRulesTable;
        /// <summary>
        /// Highest conversion ID seen so far; -1 means none. It only grows, so an ID freed by
        /// deleting a row is not handed out again while the dialog is open.
        /// </summary>
        private Int32 m_iUCMax = -1;
        private IPLTSUtils m_ipPLTSUtils;
        private IS57Utils m_ipS57Utils;

        // information about all the IDs we've added to the grid (to prevent duplicates)
        private System.Collections.ArrayList m_arrIDs = new System.Collections.ArrayList();

        /// <summary>
        /// Value list for the nautical units. Our combobox items in the grid need this list.
        /// </summary>
        /// <remarks>If the combobox item is enumerated differently (eg is being enumerated as enumNauticalUnits -or- as enumNauticalUnitsOLD)
        /// it will display the numbers instead of names</remarks>
        private void ManualInitializeComponent()
        {
            ValueList nauticalUnitsValueList = new ValueList();

            nauticalUnitsValueList.ValueListItems.Add(pltsNauticalUnits.pltsNone, ESRI.Production.Nautical.StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsNone));
            nauticalUnitsValueList.ValueListItems.Add(pltsNauticalUnits.pltsMetres, ESRI.Production.Nautical.StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsMetres));
            nauticalUnitsValueList.ValueListItems.Add(pltsNauticalUnits.pltsFathoms, ESRI.Production.Nautical.StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsFathoms));
            nauticalUnitsValueList.ValueListItems.Add(pltsNauticalUnits.pltsFeet, ESRI.Production.Nautical.StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsFeet));
            nauticalUnitsValueList.ValueListItems.Add(pltsNauticalUnits.pltsSeaMiles, ESRI.Production.Nautical.StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsSeaMiles));
            nauticalUnitsValueList.ValueListItems.Add(pltsNauticalUnits.pltsCascades, ESRI.Production.Nautical.StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsCascades));
            nauticalUnitsValueList.ValueListItems.Add(pltsNauticalUnits.pltsUSSurveyFeet, ESRI.Production.Nautical.StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsUSSurveyFeet));
            nauticalUnitsValueList.ValueListItems.Add(pltsNauticalUnits.pltsKelvin, ESRI.Production.Nautical.StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsKelvin));
            nauticalUnitsValueList.ValueListItems.Add(pltsNauticalUnits.pltsL_Metres, ESRI.Production.Nautical.StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsL_Metres));
            nauticalUnitsValueList.ValueListItems.Add(pltsNauticalUnits.pltsL_Fathoms, ESRI.Production.Nautical.StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsL_Fathoms));
            nauticalUnitsValueList.ValueListItems.Add(pltsNauticalUnits.pltsL_Feet, ESRI.Production.Nautical.StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsL_Feet));
            nauticalUnitsValueList.ValueListItems.Add(pltsNauticalUnits.pltsL_SeaMiles, ESRI.Production.Nautical.StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsL_SeaMiles));
            nauticalUnitsValueList.ValueListItems.Add(pltsNauticalUnits.pltsL_Cascades, ESRI.Production.Nautical.StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsL_Cascades));
            nauticalUnitsValueList.ValueListItems.Add(pltsNauticalUnits.pltsL_Degrees, ESRI.Production.Nautical.StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsL_Degrees));
            nauticalUnitsValueList.ValueListItems.Add(pltsNauticalUnits.pltsL_MinutesArc, ESRI.Production.Nautical.StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsL_MinutesArc));
            nauticalUnitsValueList.ValueListItems.Add(pltsNauticalUnits.pltsL_SecondsArc, ESRI.Production.Nautical.StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsL_SecondsArc));
            nauticalUnitsValueList.ValueListItems.Add(pltsNauticalUnits.pltsL_USSurveyFeet, ESRI.Production.Nautical.StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsL_USSurveyFeet));
            nauticalUnitsValueList.ValueListItems.Add(pltsNauticalUnits.pltsL_Cables, ESRI.Production.Nautical.StaticUtilities.EnumToString.NauticalUnitsToString(pltsNauticalUnits.pltsL_Cables));

            this.m_Grid.DisplayLayout.Bands[0].Columns[c_iGridFromUIndex].Style = ColumnStyle.DropDownList;
            this.m_Grid.DisplayLayout.Bands[0].Columns[c_iGridFromUIndex].ValueList = nauticalUnitsValueList;
            this.m_Grid.DisplayLayout.Bands[0].Columns[c_iGridToUIndex].Style = ColumnStyle.DropDownList;
            this.m_Grid.DisplayLayout.Bands[0].Columns[c_iGridToUIndex].ValueList = nauticalUnitsValueList;

            this.m_Grid.AfterRowActivate += new EventHandler(Grid_AfterRowActivate);
            this.m_Grid.BeforeCellUpdate += new BeforeCellUpdateEventHandler(Grid_BeforeCellUpdate);
        }

        /// <summary>
        /// The table properties must be set before the dialog is shown, since loading reads
        /// ConversionsTable at once.
        /// </summary>
        private void UnitConversionDefinitionDialog_Load(object sender, EventArgs e)
        {
            RefreshGrid();
        }

        /// <summary>
        /// Read all rows from the unit conversions table
        /// and visualize on the grid.
        /// </summary>
        private void RefreshGrid()
        {
            // A null filter returns every row; the grid is filled in table order.
            ICursor cursor = m_ipConversionsTable.Search(null, false);
            IRow row = null;
            
            while ((row = cursor.NextRow()) != null)
            {
                int iOID = row.OID;

                string name = m_ipPLTSUtils.Row_FindValueBSTR(row, "NAME", false);
                double factor = m_ipPLTSUtils.Row_FindValueDOUBLE(row, "FACTOR", false);
                // The From and To unit codes are the integer values matched against the value list
                // items, so the drop-down shows their names.
                Int32 iFromUnits = m_ipPLTSUtils.Row_FindValueLONG(row, "FROM_UNITS", true);
                Int32 iToUnits = m_ipPLTSUtils.Row_FindValueLONG(row, "TO_UNITS", true);
                Int32 iID = m_ipPLTSUtils.Row_FindValueLONG(row, "CONVERSION_ID", false);

                // Records every loaded conversion ID so Grid_BeforeCellUpdate can refuse
                // duplicates.
                m_arrIDs.Add(iID);

                m_Source.Rows.Add(new object[] { iOID, name, factor, iFromUnits, iToUnits, iID });
            }
            
            // Finds the highest loaded ID; for example IDs 3, 7 and 5 leave m_iUCMax at 7, and
            // with an empty table it stays -1.
            for (Int32 iRowIndex = 0; iRowIndex < m_Source.Rows.Count; iRowIndex++)
            {
                System.Int32 iID = (Int32)m_Source.Rows[iRowIndex].GetCellValue(c_iGridIDIndex);

                if (m_iUCMax < iID)
                {
                    m_iUCMax = iID;
                }
            }

            m_Grid.Refresh();
            // Highlights the first row, or only disables Delete when the table is empty.
            UpdateControls(0);
        }

        private void UpdateControls(Int32 iActiveRow)
        {
            // Delete needs a row to act on, so it is enabled only while the grid has rows.
            this.m_buttonDeleteConversion.Enabled = (0 < this.m_Grid.Rows.Count);

            // clear background colour in all rows
            for (Int32 iRowIndex = 0; iRowIndex < this.m_Grid.Rows.Count; iRowIndex++)
            {
                // Clears the highlight from every row first so only one row is coloured after each
                // call.
                this.m_Grid.Rows[iRowIndex].Appearance.ResetBackColor();
            }

            if (0 < this.m_Grid.Rows.Count)
            {
                // A negative index comes from deleting the first row (index 0 - 1); it is clamped
                // to the top row.
                if (iActiveRow < 0)
                {
                    iActiveRow = 0;
                }

                Infragistics.Win.UltraWinGrid.UltraGridRow row = m_Grid.Rows[iActiveRow];

                m_Grid.ActiveRow = row;
                row.Appearance.BackColor = System.Drawing.Color.FromArgb(c_iRowHColor[0], c_iRowHColor[1], c_iRowHColor[2], c_iRowHColor[3]);
            }
        }

        /// <summary>
        /// Solely used in dialog closing            
        /// The only null allowed is for the OID column (a new row has not been inserted)
        /// </summary>
        private bool VerifyNoNullValues()
        {
            // The OID column is not checked: stored rows carry their table OID and added rows
            // carry -1, so it is never empty.
            for (Int32 iRowIndex = 0; iRowIndex < m_Source.Rows.Count; iRowIndex++)
            {
                UltraDataRow row = m_Source.Rows[iRowIndex];

                // Convert.DBNull is DBNull.Value, so this catches cells the user never filled in
                // on a newly added row.
                if (row.GetCellValue(c_iGridNameIndex) == System.Convert.DBNull)
                {
                    return false;
                }
                if (row.GetCellValue(c_iGridFactorIndex) == System.Convert.DBNull)
                {
                    return false;
                }
                if (row.GetCellValue(c_iGridFromUIndex) == System.Convert.DBNull)
                {
                    return false;
                }
                if (row.GetCellValue(c_iGridToUIndex) == System.Convert.DBNull)
                {
                    return false;
                }
                if (row.GetCellValue(c_iGridIDIndex) == System.Convert.DBNull)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Set up an Edit session in the workspace. Start an edit operation.
        /// Del any rows in the table which do not exist in the grid.
        /// Add and modify table rows based on the grid values.
        /// Stop and save the Edit Operation.
        /// </summary>
        /// <returns>Return true if success</returns>
        private bool CommitChanges()
        {
            // The workspace must support IWorkspaceEdit; a workspace that does not makes this cast
            // throw, which buttonOK_Click reports as a failed save.
            IWorkspaceEdit workspaceEdit = (IWorkspaceEdit) m_ipWorkspace;
            
            try
            {
                // Editing is started without undo/redo; if the workspace cannot be edited the user
                // is told and no changes are made.
                workspaceEdit.StartEditing(false);
                workspaceEdit.StartEditOperation();
            }
            catch (Exception)
            {
                MessageBox.Show(this, Resources.NoCKBAccess, Resources.UnitConversionDefinitionCommandName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                // Starting the operation can fail after editing has begun, so the session is
                // closed here without saving.
                if (workspaceEdit.IsBeingEdited())
                {
                    workspaceEdit.StopEditing(false);
                }
                return false;
            }

            try
            {
            // Del any rows in the table which do not exist in the grid
            IEnumIDs enumIds = m_ipConversionsTable.Select(null, esriSelectionType.esriSelectionTypeIDSet, esriSelectionOption.esriSelectionOptionNormal, m_ipWorkspace).IDs;

            // Collects every OID in the table; the ID set is taken before any rows are created, so
            // rows added below are not looked at for deletion.
            enumIds.Reset();

            Int32 iOID = -1;

            // IEnumIDs.Next returns -1 once all IDs have been read.
            while ((iOID = enumIds.Next()) != -1)
            {
                IRow row = m_ipConversionsTable.GetRow(iOID);

                // A table row whose OID is in no grid row was deleted in the dialog, so it is
                // removed from the table.
                if (FindMatchingSourceRow(row.OID) == false)
                {
                    row.Delete();
                }
            }

            // Check to add any rows that are not in the table using the grid
            for (Int32 iSourceRowIndex = 0; iSourceRowIndex < m_Source.Rows.Count; iSourceRowIndex++)
            {
                UltraDataRow gridRow = m_Source.Rows[iSourceRowIndex];
                // Holds the table OID for loaded rows and -1 for rows added in the dialog.
                Int32 iGridInternalID = (Int32)gridRow.GetCellValue(c_iGridOIDIndex);
                IRow tableRow = null;

                try
                {
                    // For an OID of -1, or one that no longer exists, GetRow throws and a new
                    // table row is created instead, so added rows are inserted and loaded rows are
                    // updated in place.
                    tableRow = m_ipConversionsTable.GetRow(iGridInternalID);
                }
                catch (Exception)
                {
                    tableRow = m_ipConversionsTable.CreateRow();
                }

                int iNameIndex = m_ipConversionsTable.FindField("NAME");
                int iFactorIndex = m_ipConversionsTable.FindField("FACTOR");
                int iFromUnitIndex = m_ipConversionsTable.FindField("FROM_UNITS");
                int iToUnitIndex = m_ipConversionsTable.FindField("TO_UNITS");
                int iConversionIdIndex = m_ipConversionsTable.FindField("CONVERSION_ID");

                // Every field is rewritten from the grid, whether or not the user changed it.
                tableRow.set_Value(iNameIndex, gridRow.GetCellValue(c_iGridNameIndex));
                tableRow.set_Value(iFactorIndex, gridRow.GetCellValue(c_iGridFactorIndex));
                tableRow.set_Value(iFromUnitIndex, gridRow.GetCellValue(c_iGridFromUIndex));
                tableRow.set_Value(iToUnitIndex, gridRow.GetCellValue(c_iGridToUIndex));
                tableRow.set_Value(iConversionIdIndex, gridRow.GetCellValue(c_iGridIDIndex));

                tableRow.Store();
            }
            }
            catch (Exception)
            {
                // Any failure while deleting or writing rows discards the whole operation and
                // leaves the table as it was; the exception is rethrown to buttonOK_Click.
                workspaceEdit.AbortEditOperation();
                workspaceEdit.StopEditing(false);
                throw;
            }

            workspaceEdit.StopEditOperation();
            // Saves the edits; only reached when every delete and store succeeded.
            workspaceEdit.StopEditing(true);
            return true;
        }

        /// <summary>
        /// Find the next unused ID used for a Conversion
        /// </summary>
        /// <returns>Returns the next unused unit conversion id</returns>
        private Int32 FindNewUnitConversionID()
        {
            // go through the entire list again to get the current max id
            for (Int32 iRowIndex = 0; iRowIndex < m_Source.Rows.Count; iRowIndex++)
            {
                // Rescans because the user may have typed an ID larger than any loaded; for
                // example, with m_iUCMax 7 and a typed ID of 12 the result is 13.
                System.Int32 iID = (Int32)m_Source.Rows[iRowIndex].GetCellValue(c_iGridIDIndex);

                if (m_iUCMax < iID)
                {
                    m_iUCMax = iID;
                }
            }

            return (m_iUCMax + 1);
        }

        /// <summary>
        /// Given an OID, tells if the OID belongs to a row in the grid.
        /// </summary>
        /// <param name="iOID">OID of the table row</param>
        /// <returns>Return true if OID if found</returns>
        private bool FindMatchingSourceRow(int iOID)
        {
            // Linear scan of all grid rows for each table row; added rows hold -1 and so match no
            // table OID.
            for (Int32 iRowIndex = 0; iRowIndex < m_Source.Rows.Count; iRowIndex++)
            {
                UltraDataRow row = m_Source.Rows[iRowIndex];

                if (iOID == (Int32)row.GetCellValue(c_iGridOIDIndex))
                {
                    return true;
                }
            }
            return false;
        }

        #region "OnClickEvent Handlers"
        /// <summary>
        /// Add a row to the grid. Allow the user to edit the entire row.
        /// </summary>
        private void buttonAddConversion_Click(object sender, EventArgs e)
        {
            // The new row goes just below the active row, for example at list index 3 when the
            // active row is at 2, or at the top when none is active.
            Int32 iRow = 0;

            if (this.m_Grid.ActiveRow != null)
            {
                iRow = this.m_Grid.ActiveRow.ListIndex + 1;
            }

            Int32 iID = FindNewUnitConversionID();

            UltraDataRow row = m_Source.Rows.Insert(iRow);

            // Only the ID and OID are filled; the other cells stay empty until the user edits
            // them, and OK refuses to save while any are empty.
            row.SetCellValue(c_iGridIDIndex, iID);
            // -1 tells CommitChanges the row has no table row yet.
            row.SetCellValue(c_iGridOIDIndex, -1);

            this.m_Grid.Refresh();
            UpdateControls(iRow);

        }

        /// <summary>
        /// Del a row from the grid
        /// </summary>
        private void buttonDeleteConversion_Click(object sender, EventArgs e)
        {
            if (this.m_Grid.ActiveRow != null)
            {
                Infragistics.Win.UltraWinGrid.UltraGridRow row = this.m_Grid.ActiveRow;
                // The visible index is kept to pick the row to highlight after deletion; the list
                // index below finds the matching data source row.
                Int32 iIndex = row.Index;
                System.Int32 iConversionID = (System.Int32)m_Source.Rows[row.ListIndex][c_iGridIDIndex];

                // Rounding rules are looked up by conversion ID; the user can still delete a
                // conversion in use by choosing OK.
                if (IsConversionUsed(iConversionID))
                {
                    DialogResult result = MessageBox.Show(this, Resources.UnitConversionDlg_ConversionInUse,
                                                          Resources.UnitConversionDefinitionCommandCaption,
                                                          MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);

                    if (DialogResult.Cancel == result)
                    {
                        // the use selected cancel we should return
                        return;
                    }
                }

                // Deletes without the grid's own confirmation prompt and pushes the change into
                // m_Source; the table row is removed only when OK commits.
                row.Delete(false);
                row.Update();

                // Highlights the row above the deleted one; after deleting the first row, -1 is
                // clamped to 0 by UpdateControls.
                UpdateControls(iIndex - 1);
            }
        }

        /// <summary>
        /// Verify there are no null values. Commit updates to the table. Close
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs ea)
        {
            try
            {
                // Checked before any edit session is opened, so a row with an empty cell leaves
                // the table untouched and the dialog open.
                if (VerifyNoNullValues() == false)
                {
                    MessageBox.Show(this, Resources.UnitConversionDlg_NoNullValues,
                                    Resources.UnitConversionDefinitionCommandName,
                                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    return;
                }

                // A false result means the workspace could not be edited; the message was already
                // shown, so the dialog stays open.
                if (CommitChanges() == false)
                {
                    return;
                }

                this.Close();
            }
            catch (Exception)
            {
                // Exceptions from CommitChanges, rethrown after the edit was aborted, end up here
                // and leave the dialog open.
                MessageBox.Show(NativeWindow.FromHandle(this.Handle), Resources.UnitConversionDlg_SaveFailed,
                                Resources.UnitConversionDefinitionCommandName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Close without saving
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Edits made in the grid live only in m_Source, so closing here leaves the table
            // unchanged.
            this.Close();
        }

        /// <summary>
        /// Respond to a new active row.
        /// </summary>
        private void Grid_AfterRowActivate(object sender, EventArgs e)
        {
            Int32 iIndex = 0;

            UltraGridRow row = this.m_Grid.ActiveRow;
            if (row != null)
            {
                // With no active row the highlight falls back to the first row.
                iIndex = row.Index;
            }

            UpdateControls(iIndex);
        }

        private void Grid_BeforeCellUpdate(Object sender, BeforeCellUpdateEventArgs e)
        {
            UltraGridCell Cell = e.Cell;
            // Only edits to the conversion ID column are checked; the key matches the column name
            // set in the designer.
            if (Cell.Column.Key == "ID")
            {
                // A negative ID only shows a message and returns without changing m_arrIDs.
                if (System.Convert.ToInt32(e.NewValue) < 0)
                {
                    MessageBox.Show(this, Resources.UnitConversionDlg_NoNegativeIDs, Resources.UnitConversionDefinitionCommandName);
                    return;
                }
                else if (m_arrIDs.IndexOf(e.NewValue) == -1)
                {
                    // A new, unused ID replaces the cell's old ID in m_arrIDs so the old value can
                    // be used again by another row.
                    m_arrIDs.Remove(Cell.Value);
                    m_arrIDs.Add(e.NewValue);
                }
                else
                {
                    // An ID already held by a row cancels the edit, keeping the cell's old value.
                    e.Cancel = true;
                    MessageBox.Show(this, e.NewValue.ToString() + Resources.UnitConversionDlg_NoDuplicateIDs, Resources.UnitConversionDefinitionCommandName);
                }
            }
        }

        #endregion

        /// <summary>
        /// Is the UnitConversion ID used in a rounding rule?
        /// </summary>
        /// <param name="iConversionID">The Unit Conversion ID we need to
        /// search for in the rounding rules table.</param>
        /// <returns>TRUE if any rounding rules use the iConversionID as the
        /// PRIMU_2_SECU_CONVERSION_ID</returns>
        private bool IsConversionUsed(Int32 iConversionID)
        {
            // Scans the whole rounding rule table and stops at the first rule that refers to the
            // ID.
            ICursor rowCursor = m_ipRoundingRulesTable.Search(null, false);
            IRow row = null;

            while ((row = rowCursor.NextRow()) != null)
            {
                object objectID = m_ipPLTSUtils.Row_FindValueLONG(row, "PRIMU_2_SECU_CONVERSION_ID", true);
                // The lookup is called so that a null field comes back as DBNull; such rules use
                // no conversion and are skipped.
                if (!(objectID is System.DBNull))
                {
                    if ((System.Int32)objectID == iConversionID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
