/*
 * A read-only dialog with one list row per ProcessInfo entry, filled by Initialize from rows read
 * elsewhere and closed by its single button.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace ESRI.Production.Aviation.WelreTo.Forms
{
    /// <summary>
    /// Shows the registered processes of the ProcessInfo table with the class each one runs: its
    /// name, class name and CLSID, and whether that class can be created here.
    /// </summary>
    public class ManageProcessFeatureClassMap : Form
    {
        /// <summary>
        /// Columns are process name, class name, class ID, and Yes or No for IsValid.
        /// </summary>
        private readonly ListView m_processes = new ListView();

        public ManageProcessFeatureClassMap()
        {
            m_processes.View = View.Details;
            m_processes.FullRowSelect = true;
            m_processes.Dock = DockStyle.Fill;
            m_processes.Columns.Add("Process", 180);
            m_processes.Columns.Add("Class", 220);
            m_processes.Columns.Add("CLSID", 250);
            m_processes.Columns.Add("Valid", 50);
            Button closeButton = new Button();
            closeButton.Text = "Close";
            // With DialogResult set, a click closes the form when it is shown modally.
            closeButton.DialogResult = DialogResult.OK;
            closeButton.Dock = DockStyle.Bottom;
            Controls.Add(m_processes);
            Controls.Add(closeButton);
            // Enter and Esc both trigger the Close button.
            AcceptButton = closeButton;
            CancelButton = closeButton;
            Text = "Process Classes";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(720, 300);
        }

        public void Initialize(Dictionary<int, ProcessInfoRow> ipProcessInfoDictionary)
        {
            // Clearing first lets Initialize be called again without duplicating rows. Rows appear
            // in the dictionary's enumeration order.
            m_processes.Items.Clear();
            foreach (ProcessInfoRow oRow in ipProcessInfoDictionary.Values)
            {
                ListViewItem item = new ListViewItem(oRow.Name);
                item.SubItems.Add(oRow.ClassName);
                item.SubItems.Add(oRow.Class_ID);
                item.SubItems.Add(oRow.IsValid ? "Yes" : "No");
                m_processes.Items.Add(item);
            }
        }
    }
}
