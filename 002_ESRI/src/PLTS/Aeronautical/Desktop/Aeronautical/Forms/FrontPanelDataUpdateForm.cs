/*
 * Loads the FrontPanelInformation rows of a workspace into a DataTable bound to a grid, then
 * writes back only the cells the user changed. Initialize must run before the form is shown and
 * before SaveChanges, since it sets the ITable and DataTable that SaveChanges reads. The
 * DataTable's row states carry the edits between the two: loading ends with AcceptChanges, so only
 * rows edited in the grid are Modified, and a successful save accepts them again. OK commits the
 * cell being edited and saves; Cancel closes without writing.
 */
using System;
using System.Data;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Forms
{
    /// <summary>
    /// Edits the rows of the FrontPanelInformation table, whose values the front panel update writes on the page
    /// layout: one line a row, one column a field; OK writes the changed values back in one edit operation.
    /// </summary>
    public class FrontPanelDataUpdateForm : Form
    {
        /// <summary>The table edited.</summary>
        public const string TableName = "FrontPanelInformation";

        private readonly DataGridView m_grid = new DataGridView();
        private ITable m_table;
        private DataTable m_data;

        public FrontPanelDataUpdateForm()
        {
            m_grid.Dock = DockStyle.Fill;
            m_grid.AllowUserToAddRows = false;
            m_grid.AllowUserToDeleteRows = false;
            Button okButton = new Button();
            okButton.Text = "OK";
            // OK sets no DialogResult here: its click handler sets it only after a save succeeds,
            // so a failed save keeps the form open.
            okButton.Click += OkButton_Click;
            Button cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 35;
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            Controls.Add(m_grid);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(640, 300);
            Text = "Front Panel Data Update";
        }

        /// <summary>The rows shown, one column a field (OBJECTID read only).</summary>
        public DataTable Data
        {
            get { return m_data; }
        }

        /// <summary>
        /// Reads the table of the workspace; false without a workspace. A workspace without the table throws an
        /// exception whose message begins with "Table", which the command reports as a missing table.
        /// </summary>
        public bool Initialize(IWorkspace ipWorkspace)
        {
            if (ipWorkspace == null)
                return false;
            IFeatureWorkspace ipFeatureWorkspace = (IFeatureWorkspace)ipWorkspace;
            try
            {
                m_table = ipFeatureWorkspace.OpenTable(TableName);
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception.
                throw new InvalidOperationException("Table " + TableName + " was not found in " + ipWorkspace.PathName, ex);
            }
            m_data = new DataTable(TableName);
            IFields ipFields = m_table.Fields;
            for (int i = 0; i < ipFields.FieldCount; i++)
            {
                IField ipField = ipFields.get_Field(i);
                // Geometry and blob fields get no column, so they are neither shown nor written
                // back.
                if (ipField.Type == esriFieldType.esriFieldTypeGeometry || ipField.Type == esriFieldType.esriFieldTypeBlob)
                    continue;
                // Columns are typed object so that any field's value fits, and the column name is
                // the field name, which later finds the field again with FindField.
                DataColumn column = m_data.Columns.Add(ipField.Name, typeof(object));
                // The OID column stays in the table, read only, because SaveChanges reads it to
                // fetch each row; SaveChanges also skips every read-only column.
                column.ReadOnly = ipField.Type == esriFieldType.esriFieldTypeOID || !ipField.Editable;
            }
            ICursor ipCursor = m_table.Search(null, false);
            for (IRow ipRow = ipCursor.NextRow(); ipRow != null; ipRow = ipCursor.NextRow())
            {
                DataRow row = m_data.NewRow();
                foreach (DataColumn column in m_data.Columns)
                    row[column] = ipRow.get_Value(ipRow.Fields.FindField(column.ColumnName)) ?? DBNull.Value;
                m_data.Rows.Add(row);
            }
            // Marks every loaded row Unchanged, so the Modified test in SaveChanges picks only the
            // rows edited afterwards.
            m_data.AcceptChanges();
            m_grid.DataSource = m_data;
            return true;
        }

        /// <summary>Writes the changed rows back in one edit operation; returns the number of rows written.</summary>
        public int SaveChanges()
        {
            if (m_table == null || m_data == null)
                return 0;
            IWorkspaceEdit ipWorkspaceEdit = (IWorkspaceEdit)((IDataset)m_table).Workspace;
            // When an edit session is already open, the save joins it and leaves it open;
            // otherwise it opens one without undo and closes it itself, saving on success and
            // discarding on failure.
            bool bLocalEditing = !ipWorkspaceEdit.IsBeingEdited();
            if (bLocalEditing)
                ipWorkspaceEdit.StartEditing(false);
            ipWorkspaceEdit.StartEditOperation();
            int iWritten = 0;
            try
            {
                foreach (DataRow row in m_data.Rows)
                {
                    // Unchanged rows are skipped, so saving twice without new edits writes nothing
                    // the second time and returns 0.
                    if (row.RowState != DataRowState.Modified)
                        continue;
                    IRow ipRow = m_table.GetRow(Convert.ToInt32(row[m_table.OIDFieldName]));
                    foreach (DataColumn column in m_data.Columns)
                    {
                        // Each cell is compared with its value at load time, so only changed cells
                        // are set; e.g. a row with one edited field gets one set_Value and one
                        // Store, and counts as 1.
                        if (column.ReadOnly || Equals(row[column, DataRowVersion.Original], row[column]))
                            continue;
                        object value = row[column];
                        // An empty string, as a cleared text cell gives, is stored as null.
                        ipRow.set_Value(ipRow.Fields.FindField(column.ColumnName), value is string && ((string)value).Length == 0 ? DBNull.Value : value);
                    }
                    ipRow.Store();
                    iWritten++;
                }
                ipWorkspaceEdit.StopEditOperation();
            }
            catch (Exception)
            {
                // On any failure the whole operation is undone, a session opened here is stopped
                // without saving, and the exception goes on; the DataTable keeps its edits.
                ipWorkspaceEdit.AbortEditOperation();
                if (bLocalEditing)
                    ipWorkspaceEdit.StopEditing(false);
                throw;
            }
            if (bLocalEditing)
                ipWorkspaceEdit.StopEditing(true);
            m_data.AcceptChanges();
            return iWritten;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Commits the cell being typed into; otherwise its value would not yet be in the
                // DataTable and would not be saved.
                m_grid.EndEdit();
                SaveChanges();
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // The error is reported but no DialogResult is set, so the form stays open.
                ESRI.Production.Engine.ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }
    }
}
