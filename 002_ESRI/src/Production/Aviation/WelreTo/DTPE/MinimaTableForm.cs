/*
 * Shows a modal dialog for editing a minima table's settings: which aircraft categories A to E are
 * included, the order of approach rows, and a secondary-minimum caption. The constructor first
 * lets PopulateData derive defaults from the table rows, then SetState lays the saved
 * MinimaTableProperties over them, and btnOk_Click writes the controls back into that same
 * properties object. Setting chkOverride.Checked, in code or by the user, runs
 * chkOverride_CheckedChanged, which resets every category box. So the order in which SetState
 * touches that box decides which category boxes stay checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ESRI.Production.Engine;

namespace ESRI.Production.Aviation.WelreTo.DTPE
{
    public partial class MinimaTableForm : Form
    {
        public MinimaTableForm(MinimaTableData oData, MinimaTableProperties oProperties)
        {
            try
            {
                InitializeComponent();

                // Defaults an empty caption to the table title. SetState later copies it into the
                // text box, which raises TextChanged and enables OK.
                if (string.IsNullOrEmpty(oProperties.SecondaryMinimum)) oProperties.SecondaryMinimum = oData.TitleText;

                PopulateData(oData);

                // Must be assigned before SetState, which reads MinimaProperties throughout.
                MinimaProperties = oProperties;

                SetState(oData);
            }
            catch (Exception ex)
            {
                // Construction errors are reported, not rethrown, so the form can still open
                // partly set up.
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        private void SetState(MinimaTableData oData)
        {
            try
            {
                if (MinimaProperties.Categories != null)
                {
                    chkA.Checked = MinimaProperties.Categories.Contains('A');
                    // Clears B to E and the override box so only saved categories end up checked.
                    chkB.Checked = chkC.Checked = chkD.Checked = chkE.Checked = chkOverride.Checked = false;
                    //if there was an override, ensure enablings and checkings are correct.
                    if (oData.Copter && MinimaProperties.CopterOverride)
                    {
                        chkB.Enabled = chkC.Enabled = chkD.Enabled = chkE.Enabled = true;
                    }
                    // Saved B to E choices apply only to fixed-wing tables or copter tables with
                    // CopterOverride set. Otherwise the override box is checked, and its handler
                    // locks the table to category A.
                    if (!oData.Copter || MinimaProperties.CopterOverride)
                    {
                        chkB.Checked = MinimaProperties.Categories.Contains('B');
                        chkC.Checked = MinimaProperties.Categories.Contains('C');
                        chkD.Checked = MinimaProperties.Categories.Contains('D');
                        chkE.Checked = MinimaProperties.Categories.Contains('E');
                    }
                    else
                    {
                        chkOverride.Checked = true;
                        chkOverride.Enabled = true;
                    }
                }

                txtSecondaryMin.Text = MinimaProperties.SecondaryMinimum;

                if (MinimaProperties.Order != null)
                {
                    // A saved order replaces the row-derived list only when the table accepts it,
                    // so a stale order leaves the list as PopulateData built it.
                    if (oData.ValidateOrder(MinimaProperties.Order))
                    {
                        lstApproaches.Items.Clear();
                        foreach (string sMin in MinimaProperties.Order)
                        {
                            lstApproaches.Items.Add(sMin);
                        }
                    }
                }

                if (MinimaProperties.CopterOverride)
                {
                    chkOverride.Checked = false;
                }
                else
                {
                    // Checking the box here fires its handler and locks a copter table to A only.
                    if (chkOverride.Checked == false && oData.Copter)
                        chkOverride.Checked = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        private void PopulateData(MinimaTableData oData)
        {
            try
            {
                // Rewinds the row cursor so NextRow starts from the first row.
                oData.Reset();
                var oRow = oData.NextRow();

                string sCategories = "";
                bool bCopterRow = false;
                while (oRow != null)
                {
                    if (oRow.Copter)
                    {
                        chkA.Enabled = false;
                        // Each row overwrites chkOverride.Enabled, so the last row read decides
                        // whether it ends enabled.
                        chkOverride.Enabled = true;

                        chkA.Checked = true;

                        chkB.Enabled = chkB.Checked = false;
                        chkC.Enabled = chkC.Checked = false;
                        chkD.Enabled = chkD.Checked = false;
                        chkE.Enabled = chkE.Checked = false;

                        bCopterRow = true;
                    }
                    else
                    {
                        chkOverride.Enabled = false;
                    }

                    if (oRow.Secondary)
                    {
                        grpMinimum.Enabled = true;
                        txtSecondaryMin.Enabled = true;
                        // A secondary row keeps OK disabled until the caption box gets text.
                        btnOk.Enabled = false;
                    }
                    else
                    {
                        lstApproaches.Items.Add(oRow.ApproachText);
                    }

                    // Empty-cell letters from all rows are joined. For example, rows with "D" and
                    // "E" give "DE".
                    if (!string.IsNullOrEmpty(oRow.EmptyCells))
                        sCategories += oRow.EmptyCells;

                    oRow = oData.NextRow();
                }

                // A letter found in any row's empty cells disables and unchecks that box. With
                // "DE", D and E are locked off, and A to C stay enabled and checked. This also
                // re-enables A after a copter row disabled it.
                chkA.Enabled = !sCategories.Contains('A');
                chkA.Checked = !sCategories.Contains('A');

                // On copter tables, B to E keep the disabled, unchecked state set inside the loop.
                if (!bCopterRow)
                {
                    chkB.Enabled = !sCategories.Contains('B');
                    chkB.Checked = !sCategories.Contains('B');

                    chkC.Enabled = !sCategories.Contains('C');
                    chkC.Checked = !sCategories.Contains('C');

                    chkD.Enabled = !sCategories.Contains('D');
                    chkD.Checked = !sCategories.Contains('D');

                    chkE.Enabled = !sCategories.Contains('E');
                    chkE.Checked = !sCategories.Contains('E');
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        private void btnUp_Click(object sender, EventArgs e)
        {
            try
            {
                var iIndex = lstApproaches.SelectedIndex;

                // An index of -1 (no selection) or 0 (already first) is ignored.
                if (iIndex < 1 || iIndex > lstApproaches.Items.Count)
                    return;

                var oSelectedItem = lstApproaches.Items[iIndex];

                lstApproaches.Items.RemoveAt(iIndex);
                // Moving item 2 of 4 removes it, then inserts it at 1.
                lstApproaches.Items.Insert(iIndex - 1, oSelectedItem);

                // Reselecting the item lets repeated clicks keep moving it.
                lstApproaches.SelectedItem = oSelectedItem;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        private void btnDown_Click(object sender, EventArgs e)
        {
            try
            {
                var iIndex = lstApproaches.SelectedIndex;

                // Ignores no selection and the last item. With 3 items, only indices 0 and 1 move.
                if (iIndex < 0 || iIndex > lstApproaches.Items.Count - 2)
                    return;

                var oSelectedItem = lstApproaches.Items[iIndex];
                lstApproaches.Items.RemoveAt(iIndex);
                lstApproaches.Items.Insert(iIndex + 1, oSelectedItem);

                lstApproaches.SelectedItem = oSelectedItem;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                MinimaProperties.SecondaryMinimum = txtSecondaryMin.Text;

                var oItems = new List<string>();
                foreach (string sItem in lstApproaches.Items)
                {
                    oItems.Add(sItem);
                }
                // Stores the approaches in their current list order.
                MinimaProperties.Order = oItems.ToArray();

                // Builds the letters in fixed A to E order. Checking A and C yields ['A','C'].
                string sCategories = "";
                sCategories += chkA.Checked ? "A" : "";
                sCategories += chkB.Checked ? "B" : "";
                sCategories += chkC.Checked ? "C" : "";
                sCategories += chkD.Checked ? "D" : "";
                sCategories += chkE.Checked ? "E" : "";

                MinimaProperties.Categories = sCategories.ToCharArray();

                // The stored flag is the inverse of the box. A checked box, meaning A only, saves
                // CopterOverride false.
                MinimaProperties.CopterOverride = !chkOverride.Checked;

                // Setting DialogResult closes the modal dialog and returns OK to the caller.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                 // Fields written before the failure keep their new values even though Cancel is
                 // returned.
                 DialogResult = DialogResult.Cancel;
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        private void btnCancel_Click(object oSender, EventArgs e)
        {
            // Leaves MinimaProperties as the constructor left it, including any defaulted caption.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Only the constructor assigns it. Callers read it after the dialog closes to get the
        /// edited settings.
        /// </summary>
        public MinimaTableProperties MinimaProperties { get; private set; }

        private void txtSecondaryMin_TextChanged(object oSender, EventArgs e)
        {
            // Only enables OK. Clearing the box later leaves OK enabled.
            if (!string.IsNullOrEmpty(txtSecondaryMin.Text))
            {
                btnOk.Enabled = true;
            }
        }

        private void chkOverride_CheckedChanged(object oSender, EventArgs e)
        {
            try
            {
                if (chkOverride.Checked)
                {
                    // Checked locks the table to category A only, with B to E disabled and
                    // cleared.
                    chkA.Enabled = false;
                    chkA.Checked = true;

                    chkB.Enabled = chkB.Checked = false;
                    chkC.Enabled = chkC.Checked = false;
                    chkD.Enabled = chkD.Checked = false;
                    chkE.Enabled = chkE.Checked = false;
                }
                else
                {
                    // Unchecked enables all five boxes, but only A starts checked, so B to E must
                    // be picked again.
                    chkA.Enabled = chkA.Checked = true;

                    chkB.Enabled = true;
                    chkB.Checked = false;
                    chkC.Enabled = true;
                    chkC.Checked = false;
                    chkD.Enabled = true;
                    chkD.Checked = false;
                    chkE.Enabled = true;
                    chkE.Checked = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            
        }
    }
}
