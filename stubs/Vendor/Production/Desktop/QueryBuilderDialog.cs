// Stand-in for the vendor framework's query builder dialog: the user writes a where clause for a table (the fields of
// the table listed to pick from); OK keeps the clause once the table accepts it.
using System;
using System.Drawing;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Desktop
{
    public class QueryBuilderDialog : IQueryBuilderDialog
    {
        public string WhereClause { get; set; }

        public bool WasCanceled { get; private set; }

        public void SelectRows(ITable ipTable, IntPtr hWndParent)
        {
            WasCanceled = true;
            using (Form oForm = new Form())
            {
                oForm.Text = "Query Builder";
                oForm.StartPosition = FormStartPosition.CenterParent;
                oForm.Size = new Size(420, 320);
                ListBox oFields = new ListBox { Dock = DockStyle.Top, Height = 140 };
                for (int i = 0; i < ipTable.Fields.FieldCount; i++)
                    oFields.Items.Add(ipTable.Fields.get_Field(i).Name);
                TextBox oClause = new TextBox { Dock = DockStyle.Fill, Multiline = true, Text = WhereClause ?? "" };
                oFields.DoubleClick += (s, e) => { if (oFields.SelectedItem != null) oClause.SelectedText = oFields.SelectedItem.ToString(); };
                FlowLayoutPanel oButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
                Button oCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                Button oOK = new Button { Text = "OK" };
                oOK.Click += (s, e) =>
                {
                    try
                    {
                        IQueryFilter ipFilter = new QueryFilterClass { WhereClause = oClause.Text };
                        ipTable.RowCount(ipFilter);
                        oForm.DialogResult = DialogResult.OK;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(oForm, ex.Message, oForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                };
                oButtons.Controls.Add(oCancel);
                oButtons.Controls.Add(oOK);
                oForm.Controls.Add(oClause);
                oForm.Controls.Add(oFields);
                oForm.Controls.Add(oButtons);
                oForm.AcceptButton = oOK;
                oForm.CancelButton = oCancel;
                DialogResult eResult = hWndParent == IntPtr.Zero ? oForm.ShowDialog() : oForm.ShowDialog(NativeWindow.FromHandle(hWndParent));
                if (eResult == DialogResult.OK)
                {
                    WhereClause = oClause.Text;
                    WasCanceled = false;
                }
            }
        }
    }
}
