using System;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aviation.WelreTo.Forms
{
    /// <summary>
    /// Edits a where clause on a table: lists the table's fields, and checks the clause on the
    /// table before it is accepted. Query is the accepted clause.
    /// </summary>
    public class QueryForm : Form
    {
        private ListBox m_fields;
        private TextBox m_query;
        private ITable m_ipTable;

        public QueryForm()
        {
            m_fields = new ListBox();
            m_query = new TextBox();
            Button okButton = new Button();
            Button cancelButton = new Button();
            m_fields.SetBounds(12, 12, 360, 120);
            m_fields.DoubleClick += (sender, e) =>
            {
                if (m_fields.SelectedItem != null)
                    m_query.SelectedText = m_fields.SelectedItem.ToString() + " ";
            };
            m_query.Multiline = true;
            m_query.SetBounds(12, 140, 360, 60);
            okButton.Text = "OK";
            okButton.SetBounds(216, 210, 75, 23);
            okButton.Click += OkButton_Click;
            cancelButton.Text = "Cancel";
            // Cancel closes without any check. Query still returns the text as edited, so callers
            // must test DialogResult.
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.SetBounds(297, 210, 75, 23);
            Controls.AddRange(new Control[] { m_fields, m_query, okButton, cancelButton });
            CancelButton = cancelButton;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(384, 245);
            Text = "Query";
        }

        /// <summary>The where clause.</summary>
        public string Query
        {
            get { return m_query.Text; }
            set { m_query.Text = value; }
        }

        /// <summary>
        /// Must be called before OK is pressed, because the check uses m_ipTable.
        /// </summary>
        public void Initialize(ITable ipTable, string sQuery)
        {
            m_ipTable = ipTable;
            m_fields.Items.Clear();
            for (int i = 0; i < ipTable.Fields.FieldCount; i++)
                m_fields.Items.Add(ipTable.Fields.get_Field(i).Name);
            Query = sQuery;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The clause is checked by counting the rows it selects on the table, so a large
                // table makes OK slow. An empty clause counts every row and passes.
                IQueryFilter ipFilter = new QueryFilterClass();
                ipFilter.WhereClause = Query;
                m_ipTable.RowCount(ipFilter);
            }
            catch (Exception ex)
            {
                // The error is shown and the dialog stays open, so a clause that fails the check
                // is never accepted.
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
