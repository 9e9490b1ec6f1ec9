using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo.RasOverflowBox
{
    /// <summary>
    /// Edits the rows of the RASPanelLUT table (the restricted airspace entries that the overflow
    /// box tabulates) in a grid, and saves them back to the production database.
    /// </summary>
    public class frmRASInput : Form
    {
        /// <summary>The table edited.</summary>
        public const string RASTableName = "RASPanelLUT";
        private const string ObjectIdColumn = "OBJECTID";

        private DataGridView m_grid;
        private Button m_saveButton;
        private Button m_closeButton;
        private ITable m_ipTable;
        private DataTable m_rows;

        public frmRASInput()
        {
            m_grid = new DataGridView();
            m_saveButton = new Button();
            m_closeButton = new Button();
            Panel buttons = new Panel();
            m_grid.Dock = DockStyle.Fill;
            m_grid.AllowUserToAddRows = true;
            m_grid.AllowUserToDeleteRows = true;
            m_saveButton.Text = "Save";
            m_saveButton.SetBounds(8, 6, 75, 23);
            m_saveButton.Click += SaveButton_Click;
            m_closeButton.Text = "Close";
            m_closeButton.DialogResult = DialogResult.Cancel;
            m_closeButton.SetBounds(90, 6, 75, 23);
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 35;
            buttons.Controls.Add(m_saveButton);
            buttons.Controls.Add(m_closeButton);
            Controls.Add(m_grid);
            Controls.Add(buttons);
            CancelButton = m_closeButton;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(640, 360);
            Text = Properties.Resources.RestrictedAirspace;
        }

        /// <summary>
        /// The rows shown in the grid, one column a field.
        /// </summary>
        public DataTable Rows
        {
            get { return m_rows; }
        }

        /// <summary>
        /// Loads the rows of RASPanelLUT into the grid; false when the table is missing.
        /// </summary>
        public bool PopulateForm()
        {
            try
            {
                m_ipTable = ((IFeatureWorkspace)AeroReferenceUtilities.ProductionDatabase.Workspace).OpenTable(RASTableName);
            }
            catch (Exception)
            {
                m_ipTable = null;
            }
            if (m_ipTable == null)
            {
                MessageBox.Show(string.Format(Properties.Resources.TableNameNotFound, RASTableName), Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            m_rows = new DataTable(RASTableName);
            IFields ipFields = m_ipTable.Fields;
            m_rows.Columns.Add(ObjectIdColumn, typeof(int)).ReadOnly = true;
            for (int i = 0; i < ipFields.FieldCount; i++)
            {
                IField ipField = ipFields.get_Field(i);
                if (ipField.Editable && ipField.Type != esriFieldType.esriFieldTypeOID && ipField.Type != esriFieldType.esriFieldTypeGeometry)
                    m_rows.Columns.Add(ipField.Name, typeof(string));
            }
            ICursor ipCursor = m_ipTable.Search(null, false);
            for (IRow ipRow = ipCursor.NextRow(); ipRow != null; ipRow = ipCursor.NextRow())
            {
                DataRow row = m_rows.NewRow();
                row[ObjectIdColumn] = ipRow.OID;
                foreach (DataColumn column in m_rows.Columns)
                {
                    if (column.ColumnName == ObjectIdColumn)
                        continue;
                    object oValue = ipRow.get_Value(ipFields.FindField(column.ColumnName));
                    row[column] = (oValue == null || oValue is DBNull) ? (object)DBNull.Value : Convert.ToString(oValue);
                }
                m_rows.Rows.Add(row);
            }
            m_rows.AcceptChanges();
            m_grid.DataSource = m_rows;
            return true;
        }

        /// <summary>
        /// Writes the grid back: changed rows are updated, new rows inserted, removed rows deleted.
        /// </summary>
        public void SaveRows()
        {
            m_grid.EndEdit();
            EditSessionHelper esHelper = new EditSessionHelper((IWorkspaceEdit)((IDataset)m_ipTable).Workspace);
            esHelper.StartEditing(true);
            bool bSaved = false;
            try
            {
                foreach (DataRow row in m_rows.Rows)
                {
                    if (row.RowState == DataRowState.Deleted)
                    {
                        m_ipTable.GetRow(Convert.ToInt32(row[ObjectIdColumn, DataRowVersion.Original])).Delete();
                        continue;
                    }
                    IRow ipRow;
                    if (row.RowState == DataRowState.Added)
                        ipRow = m_ipTable.CreateRow();
                    else if (row.RowState == DataRowState.Modified)
                        ipRow = m_ipTable.GetRow(Convert.ToInt32(row[ObjectIdColumn]));
                    else
                        continue;
                    foreach (DataColumn column in m_rows.Columns)
                    {
                        if (column.ColumnName == ObjectIdColumn)
                            continue;
                        int iField = ipRow.Fields.FindField(column.ColumnName);
                        object oValue = row[column];
                        ipRow.set_Value(iField, (oValue is DBNull || Convert.ToString(oValue).Length == 0) ? DBNull.Value : ConvertValue(ipRow.Fields.get_Field(iField), oValue));
                    }
                    ipRow.Store();
                    if (row.RowState == DataRowState.Added)
                    {
                        // The object ID column is read-only to the user; the new row's ID is written here.
                        m_rows.Columns[ObjectIdColumn].ReadOnly = false;
                        row[ObjectIdColumn] = ipRow.OID;
                        m_rows.Columns[ObjectIdColumn].ReadOnly = true;
                    }
                }
                bSaved = true;
            }
            finally
            {
                esHelper.StopEditing(bSaved);
            }
            m_rows.AcceptChanges();
        }

        private static object ConvertValue(IField ipField, object oValue)
        {
            switch (ipField.Type)
            {
                case esriFieldType.esriFieldTypeInteger:
                case esriFieldType.esriFieldTypeSmallInteger:
                    return Convert.ToInt32(oValue);
                case esriFieldType.esriFieldTypeDouble:
                case esriFieldType.esriFieldTypeSingle:
                    return Convert.ToDouble(oValue);
                case esriFieldType.esriFieldTypeDate:
                    return Convert.ToDateTime(oValue);
                default:
                    return Convert.ToString(oValue);
            }
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            try
            {
                SaveRows();
                MessageBox.Show(Properties.Resources.SaveComplete, Text);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
    }
}
