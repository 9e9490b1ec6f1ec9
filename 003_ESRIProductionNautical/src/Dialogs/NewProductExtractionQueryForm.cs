/*
 * Lets the user pick a set of distinct scale bands in a three-column grid. Each row holds a row
 * number, a lower bound chosen from a dropdown, and a read-only upper bound one less than the next
 * band. The constructor loads the band values into the dropdown column. Add, Remove and the
 * in-cell edit handlers keep each row's dropdown free of values already picked in other rows. OK
 * copies every row's lower bound into the set exposed by M_CSCLs, and Cancel rebuilds the grid
 * from that set as it was last accepted. The edit handlers depend on order: the cell and its old
 * value are recorded before SelectedValueChanged or KeyDown use them, and CellEndEdit unhooks the
 * handler.
 */
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Nautical.Engine;
using ESRI.Production.Nautical.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.Dialogs
{
    public class NewProductExtractionQueryForm : Form
    {
        /// <summary>
        /// Lower-bound value the edited cell held before the current change; SelectedValueChanged
        /// gives it back to the other rows' dropdowns.
        /// </summary>
        private int m_iPreviousValue = -1;
        private INauticalEntryProperties m_ipNauticalEntryProps;
        private IBandCollection m_ipBandColl;
        /// <summary>
        /// Rounded band values; its Count caps how many rows AddRowLogic allows.
        /// </summary>
        private List<int> m_listScaleBandOptions;

        // Used in DataGridView Cell/Editing events
        private int m_iEditRow;
        private int m_iEditCol;
        private ComboBox m_oReferenceOfEditingCombo;

        /// <summary>
        /// Chosen lower bounds, filled by OK and replayed by Cancel, so it holds the last accepted
        /// selection.
        /// </summary>
        private ISet m_ipMCSCLPairs;
        /// <summary>
        /// True between CellBeginEdit and CellEndEdit; KeyDown only reads the edited value while
        /// this is set.
        /// </summary>
        private bool m_bIsEditingCell;

        /// <summary>
        /// Column of the lower-bound dropdown; the upper bound is always the next column and the
        /// row number is column 0.
        /// </summary>
        private const int SCALEBAND_CELL_INDEX = 1;

        private System.ComponentModel.IContainer components;
        private Button buttonOK;
        private Button buttonCancel;
        private DataGridView dataGridView1;
        private Button buttonAdd;
        private Button buttonRemove;
        private GroupBox gbCompScaleRanges;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private BindingSource newProductExtractionQueryFormBindingSource;
        private DataGridViewTextBoxColumn indexColumn;
        private DataGridViewComboBoxColumn lowerBoundColumn;
        private DataGridViewTextBoxColumn upperBoundColumn;

        public NewProductExtractionQueryForm(INauticalEntryProperties ipNauticalEntryProps)
        {
            InitializeComponent();

            // Typed as Int32 so the boxed cell values match the int casts and the int items
            // removed from dropdowns.
            this.dataGridView1.Columns[1].ValueType = typeof(System.Int32);
            this.dataGridView1.Columns[1].DefaultCellStyle.Format = "N0";
            
            m_ipNauticalEntryProps = ipNauticalEntryProps;
            m_listScaleBandOptions = new List<int>();

            m_ipMCSCLPairs = new SetClass();

            // Items added to the column are the full list each new row's cell starts with, which
            // AddRowLogic then narrows.
            DataGridViewComboBoxColumn dgvcbColumn = this.dataGridView1.Columns[1] as DataGridViewComboBoxColumn;

            m_ipBandColl = m_ipNauticalEntryProps.ScaleBands;
            for (int i = 0; i < m_ipBandColl.Count; i++)
            {
                // Bands are rounded to whole numbers, e.g. 24999.6 becomes 25000, so they can be
                // compared as ints.
                int iCurValueInt = (int)Math.Round(m_ipBandColl.get_Item(i));
                m_listScaleBandOptions.Add(iCurValueInt);
                dgvcbColumn.Items.Add(iCurValueInt);
            }

            // We need to sort the ComboBox drop downs. The AdvScaleBandCollection returns the band after ascending sorting
            m_listScaleBandOptions.Sort();
        }

        /// <summary>
        /// Holds values only after OK has been clicked; it starts empty.
        /// </summary>
        public ISet M_CSCLs
        {
            get
            {
                return m_ipMCSCLPairs;
            }
        }

        #region Form Events
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Cleared first so rows removed since the last OK do not stay in the set.
            m_ipMCSCLPairs.RemoveAll();

            for (int iRow = 0; iRow < dataGridView1.Rows.Count; iRow++)
            {
                m_ipMCSCLPairs.Add(dataGridView1.Rows[iRow].Cells[SCALEBAND_CELL_INDEX].Value);
            }

            this.Close();
        }
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // if cancel is clicked then we need to reset the values back to the original set

            dataGridView1.Rows.Clear();            

            // Replays the stored values in the set's own order, adding one row per value.
            m_ipMCSCLPairs.Reset();
            object oCur = m_ipMCSCLPairs.Next();

            while (oCur != null)
            {
                int iRow = AddRowLogic();
                // AddRowLogic gave the new row the first free band; if that differs from the
                // stored value, the earlier rows must have the stored value taken out of their
                // lists and the freed one put back.
                int iFreed = (int)dataGridView1.Rows[iRow].Cells[SCALEBAND_CELL_INDEX].Value;
                int iStored = Convert.ToInt32(oCur);
                (dataGridView1.Rows[iRow].Cells[SCALEBAND_CELL_INDEX] as DataGridViewComboBoxCell).Value = oCur;
                for (int i = 0; i < iRow && iFreed != iStored; i++)
                {
                    DataGridViewComboBoxCell prevCell = dataGridView1.Rows[i].Cells[SCALEBAND_CELL_INDEX] as DataGridViewComboBoxCell;
                    prevCell.Items.Remove(iStored);
                    InsertInSortedList(prevCell.Items, iFreed);
                }
                // One less than the rounded next band, so adjacent ranges do not overlap.
                int iUpper = (int)(Math.Round(m_ipBandColl.GetNextBand(Convert.ToDouble(oCur), false)) - 1);
                dataGridView1.Rows[iRow].Cells[2].Value = iUpper;

                oCur = m_ipMCSCLPairs.Next();
            }

            this.Close();
        }
        #endregion

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            AddRowLogic();
        }

        /// <summary>
        /// This function does the logic of what is allowable to add, and add the row.
        /// </summary>
        /// <returns>int, index of added row, -1 if there is a problem</returns>
        private int AddRowLogic()
        {
            // All bands are in use, so no free value remains for a new row.
            if (this.dataGridView1.Rows.Count == m_listScaleBandOptions.Count)
            {
                MessageBox.Show(Resources.AllScalebandsAddedAlready, Resources.AllScalebandsAddedCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return -1;
            }

            // get the next value in sequence, if no available value notify and return

            int iRow = this.dataGridView1.Rows.Add();
            // Row numbers are 1-based.
            this.dataGridView1.Rows[iRow].Cells[0].Value = iRow + 1;
            DataGridViewComboBoxCell dgvccCell = (dataGridView1.Rows[iRow].Cells[SCALEBAND_CELL_INDEX] as DataGridViewComboBoxCell);
            // Strips every other row's chosen band from the new cell, so its first remaining item
            // is the first band not in use.
            for (int i = 0; i < dataGridView1.Rows.Count - 1; i++)
            {
                dgvccCell.Items.Remove((int)dataGridView1.Rows[i].Cells[SCALEBAND_CELL_INDEX].Value);                
            }

            int iFirstValue = (int)dgvccCell.Items[0];
            dgvccCell.Value = iFirstValue;  // get first item in the available list
            // E.g. if GetNextBand returns 49999.6, rounding gives 50000 and the upper bound is
            // 49999.
            int iUpperValue = (int)(Math.Round(m_ipBandColl.GetNextBand(iFirstValue, false)) - 1);  // it is an inclusive world
            dataGridView1.Rows[iRow].Cells[2].Value = iUpperValue;

            // Make sure to remove that scaleband from every other scaleband's dropdown list
            for (int i = 0; i < dataGridView1.Rows.Count - 1; i++)
            {
                (dataGridView1.Rows[i].Cells[SCALEBAND_CELL_INDEX] as DataGridViewComboBoxCell).Items.Remove(iFirstValue);
            }

            return iRow;
        }

        /// <summary>
        /// Removes every row with a selected cell, then returns each removed band to the remaining
        /// rows' dropdowns in sorted position and renumbers the rows.
        /// </summary>
        private void buttonRemove_Click(object sender, EventArgs e)
        {
            DataGridViewSelectedCellCollection c = this.dataGridView1.SelectedCells;
            List<int> iScaleBandToAdd = new List<int>();
            foreach (DataGridViewCell dgvCell in c)
            {
                // A selected cell in a header has no data row.
                if (dgvCell.RowIndex < 0)
                    continue;

                DataGridViewRow dgvRow = this.dataGridView1.Rows[dgvCell.RowIndex];
                if (dgvRow == null)
                    continue;

                // save the row being removed, cause we need to do some logic after
                iScaleBandToAdd.Add((int) dgvRow.Cells[SCALEBAND_CELL_INDEX].Value);
                // The band value is saved before the row goes, since the cell is unreachable
                // afterwards.
                this.dataGridView1.Rows.Remove(this.dataGridView1.Rows[dgvCell.RowIndex]);
            }

            // since row is removed, add removed scaleband based on its value
            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                for (int j = 0; j < iScaleBandToAdd.Count; j++)
                {
                    InsertInSortedList((dataGridView1.Rows[i].Cells[SCALEBAND_CELL_INDEX] as DataGridViewComboBoxCell).Items, iScaleBandToAdd[j]);
                }
            }

            // update, first column, The # cols
            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                // Renumbers from 1 so there are no gaps after removal.
                dataGridView1[0,i].Value = i+1;
            }
        }

        #region DataGridView Events. For Edit

        /// <summary>
        /// Fires once an editor is shown; only a lower-bound cell gets the handlers hooked and its
        /// current value recorded as the previous one.
        /// </summary>
        private void dataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (dataGridView1.CurrentCell.ColumnIndex == SCALEBAND_CELL_INDEX)
            {
                // need to remove link to any event if they are setup from other editing cells,
                // the below might get called before the CellBeginEdit so we cannot remove in that event.
                m_oReferenceOfEditingCombo = (ComboBox)(e.Control);
                m_oReferenceOfEditingCombo.FormatString = "N0";
                m_oReferenceOfEditingCombo.SelectedValueChanged += new EventHandler(lowerBoundColumn_SelectedValueChanged);
                m_oReferenceOfEditingCombo.KeyDown += new KeyEventHandler(KeyDown);

                m_iPreviousValue = (int)dataGridView1.CurrentCell.Value;
            }
        }

        private void dataGridView1_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Recorded so SelectedValueChanged writes the upper bound into the column to the right
            // of the cell being edited.
            m_iEditRow = e.RowIndex;
            m_iEditCol = e.ColumnIndex;
            m_bIsEditingCell = true;
        }

        //Entering the edit control for the cell non-first and non-last cell, and subscribing to the SelectedValueChanged event
        private void lowerBoundColumn_SelectedValueChanged(object sender, EventArgs e)
        {
            int iLowerSelected = (int)(sender as ComboBox).SelectedItem;
            if (iLowerSelected == m_iPreviousValue)
                return; // we are in the right cell, but the value hasnt changed, no need to do the logic

            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                if (i == dataGridView1.CurrentCell.RowIndex)
                    continue;

                DataGridViewComboBoxCell curComboCell = dataGridView1.Rows[i].Cells[SCALEBAND_CELL_INDEX] as DataGridViewComboBoxCell;
                curComboCell.Items.Remove(iLowerSelected);

                // add the last value (aka original) for the cell being edited
                InsertInSortedList(curComboCell.Items, m_iPreviousValue);
            }

            int iUpperSelected = (int)((Math.Round(m_ipBandColl.GetNextBand(iLowerSelected, false)) - 1));
            dataGridView1[m_iEditCol + 1, m_iEditRow].Value = iUpperSelected;

            // update previous value
            m_iPreviousValue = iLowerSelected;
        }

        /// <summary>
        /// Inserts before the first item larger than iValue, or at the end. E.g. [10, 30] with 20
        /// gives [10, 20, 30]; with 40 gives [10, 30, 40]; on an empty list it inserts at index 0.
        /// An equal item already there is kept, and the new one goes after it.
        /// </summary>
        private void InsertInSortedList(DataGridViewComboBoxCell.ObjectCollection oObjColl, int iValue)
        {
            for (int i = 0; i < oObjColl.Count; i++)
            {
                if ((int)oObjColl[i] > iValue)
                {
                    oObjColl.Insert(i, iValue);
                    return;
                }
            }
            oObjColl.Insert(oObjColl.Count, iValue);
        }

        /// <summary>
        /// Unhooks SelectedValueChanged so a combo editor reused for another cell does not run the
        /// swap logic for this cell.
        /// </summary>
        private void dataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // now we remove the valuechanged event
            if (m_oReferenceOfEditingCombo != null)
                m_oReferenceOfEditingCombo.SelectedValueChanged -= lowerBoundColumn_SelectedValueChanged;
            m_bIsEditingCell = false;
        }

        //In event SelectedValueChanged of DataGridViewComboBoxControl, previous value not available, so we subscribed to Cell edit end event 
        //and need to track values explicitely.
        private void KeyDown(object sender, KeyEventArgs e)
        {
            // The formatted text carries thousand separators from the N0 format, hence
            // AllowThousands when parsing.
            if (m_bIsEditingCell)
            {                
                m_iPreviousValue = Int32.Parse((string)dataGridView1.CurrentCell.GetEditedFormattedValue(dataGridView1.CurrentCell.RowIndex, default(DataGridViewDataErrorContexts)), NumberStyles.AllowThousands);
            }
        }

        #endregion

        /// <summary>
        /// Disposes the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid, buttons and group box, and wires their events. Enter triggers OK, and
        /// Escape triggers Cancel, which also sets DialogResult.Cancel. The row-number and
        /// upper-bound columns are read-only, so the lower-bound column is the only one the user
        /// can edit.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewProductExtractionQueryForm));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.dataGridView1 = new DataGridView();
            this.buttonAdd = new Button();
            this.buttonRemove = new Button();
            this.gbCompScaleRanges = new GroupBox();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            this.newProductExtractionQueryFormBindingSource = new BindingSource(this.components);
            this.indexColumn = new DataGridViewTextBoxColumn();
            this.lowerBoundColumn = new DataGridViewComboBoxColumn();
            this.upperBoundColumn = new DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.gbCompScaleRanges.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.newProductExtractionQueryFormBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
            this.indexColumn,
            this.lowerBoundColumn,
            this.upperBoundColumn});
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridView1.CellBeginEdit += new DataGridViewCellCancelEventHandler(this.dataGridView1_CellBeginEdit);
            this.dataGridView1.CellEndEdit += new DataGridViewCellEventHandler(this.dataGridView1_CellEndEdit);
            this.dataGridView1.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dataGridView1_EditingControlShowing);
            // 
            // buttonAdd
            // 
            this.buttonAdd.ForeColor = SystemColors.ControlText;
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new EventHandler(this.buttonAdd_Click);
            // 
            // buttonRemove
            // 
            this.buttonRemove.ForeColor = SystemColors.ControlText;
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new EventHandler(this.buttonRemove_Click);
            // 
            // gbCompScaleRanges
            // 
            this.gbCompScaleRanges.Controls.Add(this.buttonRemove);
            this.gbCompScaleRanges.Controls.Add(this.dataGridView1);
            this.gbCompScaleRanges.Controls.Add(this.buttonAdd);
            this.gbCompScaleRanges.ForeColor = Color.RoyalBlue;
            resources.ApplyResources(this.gbCompScaleRanges, "gbCompScaleRanges");
            this.gbCompScaleRanges.Name = "gbCompScaleRanges";
            this.gbCompScaleRanges.TabStop = false;
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn3
            // 
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // newProductExtractionQueryFormBindingSource
            // 
            this.newProductExtractionQueryFormBindingSource.DataSource = typeof(NewProductExtractionQueryForm);
            // 
            // indexColumn
            // 
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.ForeColor = Color.Black;
            this.indexColumn.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.indexColumn, "indexColumn");
            this.indexColumn.Name = "indexColumn";
            this.indexColumn.ReadOnly = true;
            this.indexColumn.Resizable = DataGridViewTriState.False;
            // 
            // lowerBoundColumn
            // 
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.ForeColor = Color.Black;
            dataGridViewCellStyle5.Format = "N0";
            dataGridViewCellStyle5.NullValue = null;
            this.lowerBoundColumn.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.lowerBoundColumn, "lowerBoundColumn");
            this.lowerBoundColumn.Name = "lowerBoundColumn";
            this.lowerBoundColumn.Resizable = DataGridViewTriState.False;
            this.lowerBoundColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // upperBoundColumn
            // 
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.ForeColor = Color.Black;
            dataGridViewCellStyle6.Format = "N0";
            dataGridViewCellStyle6.NullValue = null;
            this.upperBoundColumn.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.upperBoundColumn, "upperBoundColumn");
            this.upperBoundColumn.Name = "upperBoundColumn";
            this.upperBoundColumn.ReadOnly = true;
            this.upperBoundColumn.Resizable = DataGridViewTriState.False;
            // 
            // NewProductExtractionQueryForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.gbCompScaleRanges);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewProductExtractionQueryForm";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.gbCompScaleRanges.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.newProductExtractionQueryFormBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
