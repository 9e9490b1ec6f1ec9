using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PBB.Engine;

namespace PBB.Desktop
{
    public partial class PBBOptionsForm : Form
    {
        public PBBData Data { get; private set; }
        public PBBPersistedProperties Properties { get; private set; }

        /// <summary>
        /// Fills the controls from the saved properties. Remark rows all start checked and are then
        /// re-marked from the saved index lists.
        /// </summary>
        public PBBOptionsForm(PBBData data, PBBPersistedProperties properties)
        {
            InitializeComponent();
            // Subscribed before any SetItemCheckState call, so the row setup below also passes
            // through this handler.
            lstMinimaRemarks.ItemCheck += lstMinimaRemarks_ItemCheck;

            Data = data;
            Properties = properties;

            // A height override of zero or less means no override, which is also the value OK
            // stores when the box is unchecked.
            chkSizeOverride.Checked = Properties.HeightOverride <= 0 ? false : true;
            if (chkSizeOverride.Checked)
            {
                txtHeightOverride.Text = Properties.HeightOverride.ToString();
            }

            // If there is an existing missed approach split, then apply it.
            if (properties.MissedApproachSplit > 0)
            {
                // MissedApproachSplit counts the characters kept in the block; a saved split past
                // the end of MissedApproach keeps the whole text.
                txtPBBMissedApproach.Text = data.MissedApproach.Substring(0, Math.Min(properties.MissedApproachSplit, data.MissedApproach.Length));
            }
            else
            {
                txtPBBMissedApproach.Text = Data.MissedApproach;
            }

            txtPlanViewMissedApproach.Text = Data.MissedApproachOverflow;

            foreach (string remark in Data.Remarks)
            {
                lstMinimaRemarks.Items.Add(remark);
            }
            // Checked means the remark is shown in the block, Indeterminate means it moves to the
            // plan view, and Unchecked means it is hidden.
            for (int i = 0; i < lstMinimaRemarks.Items.Count; i++)
            {
                lstMinimaRemarks.SetItemCheckState(i, CheckState.Checked);
            }

            if (Properties.PlanViewRowIndices != null)
            {
                foreach (int i in Properties.PlanViewRowIndices)
                {
                    lstMinimaRemarks.SetItemCheckState(i, CheckState.Indeterminate);
                }
            }

            if (Properties.HiddenRowIndices != null)
            {
                foreach (int i in Properties.HiddenRowIndices)
                {
                    // The handler turns a change away from Checked into Indeterminate. The first
                    // call may only reach Indeterminate, and the second reaches Unchecked.
                    lstMinimaRemarks.SetItemCheckState(i, CheckState.Unchecked);
                    lstMinimaRemarks.SetItemCheckState(i, CheckState.Unchecked);
                }
            }
        }

        private void btnMoveToPBB_Click(object sender, EventArgs e)
        {
            // Only a leading part of the plan view text may move, so the block text followed by
            // the plan view text keeps the original order.
            string selectedText = txtPlanViewMissedApproach.SelectedText;
            if (string.IsNullOrEmpty(selectedText))
            {
                MessageBox.Show("Please select some text.");
                return;
            }

            // The text selection must start at the beginning of the textbox.
            if (!txtPlanViewMissedApproach.Text.StartsWith(selectedText))
            {
                MessageBox.Show("Text selection must start at beginning of text.");
                return;
            }

            int selectLength = txtPlanViewMissedApproach.SelectionLength;

            // Remove the selected text from the Plan View panel textbox
            txtPlanViewMissedApproach.Text = txtPlanViewMissedApproach.Text.Remove(0, selectLength);

            // Add the selected text to the end of the PBB panel textbox
            txtPBBMissedApproach.Text = txtPBBMissedApproach.Text + selectedText;
        }

        private void btnMoveToPlanView_Click(object sender, EventArgs e)
        {
            // Only a trailing part of the block text may move, for the same reason.
            string selectedText = txtPBBMissedApproach.SelectedText;
            if (string.IsNullOrEmpty(selectedText))
            {
                MessageBox.Show("Please select some text.");
                return;
            }

            // The text selection must end at the end of the textbox.
            if (!txtPBBMissedApproach.Text.EndsWith(selectedText))
            {
                MessageBox.Show("Text selection must be at the end of text.");
                return;
            }

            int selectLength = txtPBBMissedApproach.SelectionLength;

            // Add the selected text to the beginning of the Plan View panel textbox
            txtPlanViewMissedApproach.Text = selectedText + txtPlanViewMissedApproach.Text;

            // Remove the selected text from the PBB panel textbox
            int removeStart = txtPBBMissedApproach.Text.Length - selectLength;
            txtPBBMissedApproach.Text = txtPBBMissedApproach.Text.Remove(removeStart, selectLength);
        }

        private void chkSizeOverride_CheckedChanged(object sender, EventArgs e)
        {
            txtHeightOverride.Enabled = chkSizeOverride.Checked;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (chkSizeOverride.Checked)
            {
                // double.TryParse uses the current culture and rejects text that is not a number.
                double heightOverride;
                if (!double.TryParse(txtHeightOverride.Text, out heightOverride))
                {
                    MessageBox.Show("Please enter a number for the height override.");
                    DialogResult = DialogResult.None;
                    return;
                }
                Properties.HeightOverride = heightOverride;
            }
            else
            {
                Properties.HeightOverride = 0;
            }

            // This is where we do some stuff to treat the missed approach correctly
            if (!string.IsNullOrEmpty(txtPlanViewMissedApproach.Text))
            {
                // This is where the plan view text starts in the full text. For "ABCDEF" with
                // "DEF" in the plan view it is 3, and the block keeps "ABC".
                Properties.MissedApproachSplit = Data.MissedApproach.IndexOf(txtPlanViewMissedApproach.Text);
            }
            else
            {
                Properties.MissedApproachSplit = -1;
            }

            // Create the missed approach overflow note. This is the 'Note:  Missed approach segment..." row.
            Data.CreateOverflowNote(Properties.MissedApproachSplit);

            List<int> hiddenRowIndices = new List<int>();
            List<int> planviewRowIndices = new List<int>();
            for (int i = 0; i < lstMinimaRemarks.Items.Count; i++)
            {
                if (lstMinimaRemarks.GetItemCheckState(i) == CheckState.Indeterminate)
                {
                    planviewRowIndices.Add(i);
                }
                if (lstMinimaRemarks.GetItemCheckState(i) == CheckState.Unchecked)
                {
                    hiddenRowIndices.Add(i);
                }
            }
            Properties.HiddenRowIndices = hiddenRowIndices.ToArray();
            Properties.PlanViewRowIndices = planviewRowIndices.ToArray();

            // This reads the index list stored just above.
            Data.CreateOverflowRemarks(Properties.PlanViewRowIndices);

            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void lstMinimaRemarks_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Only a change from Checked is redirected, so clicking a checked row gives
            // Indeterminate instead of Unchecked.
            if (e.CurrentValue == CheckState.Checked)
            {
                e.NewValue = CheckState.Indeterminate;
            }
        }
    }
}
