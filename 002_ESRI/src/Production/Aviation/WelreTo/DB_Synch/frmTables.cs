/*
 * Builds a checklist dialog in code. Initialize fills it with datasets, each shown by name and
 * checked by default. OK collects the checked ones into SelectedDatasets, and Cancel sets
 * SelectedDatasets to null. The constructor adds no items, so Initialize must run before the
 * dialog is shown.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aviation.WelreTo.DB_Synch
{
    /// <summary>
    /// Lets the user check the datasets to compare. SelectedDatasets is null when cancelled.
    /// </summary>
    public class frmTables : Form
    {
        private CheckedListBox m_list;

        public frmTables()
        {
            m_list = new CheckedListBox();
            Button okButton = new Button();
            Button cancelButton = new Button();
            Panel buttons = new Panel();
            m_list.Dock = DockStyle.Fill;
            m_list.CheckOnClick = true;
            okButton.Text = "OK";
            okButton.SetBounds(8, 6, 75, 23);
            okButton.Click += (sender, e) =>
            {
                // A new list is made on each OK. With nothing checked it is empty, not null.
                SelectedDatasets = new List<IDataset>();
                foreach (object item in m_list.CheckedItems)
                    SelectedDatasets.Add((IDataset)((ObjectComboBoxItem)item).CustomObject);
                DialogResult = DialogResult.OK;
                Close();
            };
            cancelButton.Text = "Cancel";
            cancelButton.SetBounds(90, 6, 75, 23);
            cancelButton.Click += (sender, e) => { SelectedDatasets = null; DialogResult = DialogResult.Cancel; Close(); };
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 35;
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);
            // The Fill list is added before the Bottom panel, so the panel claims its strip first
            // and the list fills the rest without sitting behind the buttons.
            Controls.Add(m_list);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 320);
            Text = Properties.Resources.DB_Synch;
        }

        /// <summary>The datasets checked, or null.</summary>
        public List<IDataset> SelectedDatasets { get; private set; }

        /// <summary>Lists the datasets, all checked.</summary>
        public void Initialize(List<IDataset> datasets)
        {
            // Clearing first makes a repeated call replace the list rather than append to it.
            m_list.Items.Clear();
            // The true argument adds each item already checked.
            foreach (IDataset ipDataset in datasets)
                m_list.Items.Add(new ObjectComboBoxItem(ipDataset.Name, ipDataset), true);
        }
    }
}
