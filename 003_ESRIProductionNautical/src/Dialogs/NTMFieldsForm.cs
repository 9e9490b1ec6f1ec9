/*
 * Lets the user choose which columns of the owning NTMForm's grid are shown, then applies that
 * choice to the grid. On load, the dialog lists every grid column from index 1 upward as a
 * checkable item, checked when the column is currently visible. While listing, it also copies each
 * column's current width into NtmForm.m_dictWidth. Select All and Clear All change only the check
 * marks. OK runs CheckFields, which maps each item's text back to a column index and sets Visible,
 * Width and HeaderText on the grid; Cancel closes without touching the grid.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ESRI.Production.Nautical.Properties;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical.Dialogs
{
    [Guid("C9E9B1B9-5B40-4FEE-B0AF-F7A68FFD25EA")]
    public partial class NTMFieldsForm : Form
    {
        /// <summary>
        /// Builds the controls and wires their handlers. NtmForm is still null here, so the caller
        /// must assign it before the form is shown, because the Load handler reads it straight
        /// away.
        /// </summary>
        public NTMFieldsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The owning grid form, shared by every handler. Its grid, column index fields,
        /// extra-column map and width map are read in Load, and the grid and widths are written in
        /// CheckFields.
        /// </summary>
        public NTMForm NtmForm { get; set; }

        /// <summary>
        /// Fills the list from the grid. For each column index, the label is the resource string of
        /// the first fixed column index it equals. Otherwise the label is each extra-column name
        /// mapped to that index. An index that matches neither adds no item. Each item's check
        /// mirrors the column's current Visible value. CheckFields later finds columns by these
        /// exact labels, so the two methods must use the same strings.
        /// </summary>
        private void NTMFieldsForm_Load(object sender, EventArgs e)
        {
            // Hiding the list while items are added keeps it from being drawn part-filled; it is
            // made visible again once the loop ends.
            m_listFields.Visible = false;

            // Starts at 1, so column 0 is never listed and neither this dialog nor CheckFields
            // ever changes its visibility or width.
            for (int i = 1; i < NtmForm.m_gridView.Columns.Count; i++)
            {
                // Stays empty for every fixed-column branch; only the extra-column branch sets it.
                // An empty value sends the width lookup through GetColumnName below.
                string sName = "";

                // ListViewItemCollection.Add returns the new item, so its Checked state is set in
                // the same statement. For example, if the chart column is hidden when the dialog
                // opens, its item starts unchecked.
                if (i == NtmForm.m_iColumnChart)
                    m_listFields.Items.Add(Resources.ChartFieldName).Checked = NtmForm.m_gridView.Columns[NtmForm.m_iColumnChart].Visible;
                else if (i == NtmForm.m_iColumnIDAction)
                    m_listFields.Items.Add(Resources.Action).Checked = NtmForm.m_gridView.Columns[i].Visible;
                else if (i == NtmForm.m_iColumnIDSubject)
                    m_listFields.Items.Add(Resources.Subject).Checked = NtmForm.m_gridView.Columns[i].Visible;
                else if (i == NtmForm.m_iColumnIDNoticeDate)
                    m_listFields.Items.Add(Resources.NoticeDate).Checked = NtmForm.m_gridView.Columns[i].Visible;
                else if (i == NtmForm.m_iColumnIDCompletedFlag)
                    m_listFields.Items.Add(Resources.CompletedFlag).Checked = NtmForm.m_gridView.Columns[i].Visible;
                else if (i == NtmForm.m_iColumnIDEditorName)
                    m_listFields.Items.Add(Resources.EditorName).Checked = NtmForm.m_gridView.Columns[i].Visible;
                else if (i == NtmForm.m_iColumnIDEditDate)
                    m_listFields.Items.Add(Resources.EditDate).Checked = NtmForm.m_gridView.Columns[i].Visible;
                else if (i == NtmForm.m_iColumnIDTargetLayer)
                    m_listFields.Items.Add(Resources.TargetLayerFieldName).Checked = NtmForm.m_gridView.Columns[i].Visible;
                else if (i == NtmForm.m_iColumnIDAngle)
                    m_listFields.Items.Add(Resources.Angle).Checked = NtmForm.m_gridView.Columns[i].Visible;
                else if (i == NtmForm.m_iColumnIDDistance)
                    m_listFields.Items.Add(Resources.Distance).Checked = NtmForm.m_gridView.Columns[i].Visible;
                else if (i == NtmForm.m_iColumnIDBearing)
                    m_listFields.Items.Add(Resources.Bearing).Checked = NtmForm.m_gridView.Columns[i].Visible;
                else if (i == NtmForm.m_iColumnIDRadius)
                    m_listFields.Items.Add(Resources.Radius).Checked = NtmForm.m_gridView.Columns[i].Visible;
                else if (i == NtmForm.m_iColumnIDRadiusUnit)
                    m_listFields.Items.Add(Resources.RadiusUnit).Checked = NtmForm.m_gridView.Columns[i].Visible;
                else if (i == NtmForm.m_iColumnIDWidth)
                    m_listFields.Items.Add(Resources.Width).Checked = NtmForm.m_gridView.Columns[i].Visible;
                else if (i == NtmForm.m_iColumnShift)
                    m_listFields.Items.Add(Resources.Shift).Checked = NtmForm.m_gridView.Columns[i].Visible;
                else if (i == NtmForm.m_iColumnVerified)
                    m_listFields.Items.Add(Resources.Verified).Checked = NtmForm.m_gridView.Columns[i].Visible;
                else if (i == NtmForm.m_iColumnVerName)
                    m_listFields.Items.Add(Resources.VerName).Checked = NtmForm.m_gridView.Columns[i].Visible;
                else if (i == NtmForm.m_iColumnVerDate)
                    m_listFields.Items.Add(Resources.VerDate).Checked = NtmForm.m_gridView.Columns[i].Visible;
                else if (i == NtmForm.m_iColumnIDXY)
                    m_listFields.Items.Add(Resources.XY).Checked = NtmForm.m_gridView.Columns[i].Visible;
                else if (i == NtmForm.m_iColumnComment)
                    m_listFields.Items.Add(Resources.Comment).Checked = NtmForm.m_gridView.Columns[i].Visible;
                else
                {
                    // The extra-column map goes from display name to grid column index, so finding
                    // the name for index i means scanning every key. Each key whose index equals i
                    // adds its own item, and sName ends up holding the last such key.
                    foreach (string sKeyActual in NtmForm.m_dictExtraColumns.Keys)
                    {
                        if (NtmForm.m_dictExtraColumns[sKeyActual] == i)
                        {
                            // The dictionary key itself becomes the item text, which is what lets
                            // CheckFields find this column again through m_dictExtraColumns.
                            m_listFields.Items.Add(sKeyActual).Checked = NtmForm.m_gridView.Columns[i].Visible;
                            sName = sKeyActual;
                        }
                    }
                }

                // Fixed columns get their width key from NtmForm.GetColumnName(i). Only keys
                // already present in m_dictWidth are updated and none are added. The captured
                // widths stay in the map even when the dialog is cancelled. CheckFields indexes
                // m_dictWidth directly for every checked item, so those keys must already exist.
                if (string.IsNullOrEmpty(sName))
                    sName = NtmForm.GetColumnName(i);

                // width
                if (NtmForm.m_dictWidth.Keys.Contains(sName))
                    NtmForm.m_dictWidth[sName] = NtmForm.m_gridView.Columns[i].Width;
            }
            // Shows the list now that every item and check state has been set.
            m_listFields.Visible = true;
        }

        /// <summary>
        /// Applies the check marks to the grid before the form closes. Because the designer sets
        /// this button's DialogResult to OK, ShowDialog callers get OK back.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            CheckFields();

            Close();
        }

        /// <summary>
        /// Closes without calling CheckFields, so no column's Visible, Width or HeaderText changes.
        /// Widths copied into m_dictWidth during Load are kept. The designer sets this button's
        /// DialogResult to Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Only the check boxes change; the grid itself is not updated until OK runs CheckFields.
        /// </summary>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem lvItem in m_listFields.Items)
                lvItem.Checked = true;
        }

        /// <summary>
        /// Unchecks every item; as with Select All, the grid keeps its columns until OK is pressed.
        /// </summary>
        private void btnClearAll_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem lvItem in m_listFields.Items)
                lvItem.Checked = false;
        }

        /// <summary>
        /// Walks the list items in order and matches each item's text against the same resource
        /// strings Load used, testing them in the same order. If two labels were equal, the first
        /// branch would win, and an extra-column name equal to a fixed label would be handled as
        /// that fixed column. An unchecked item only hides its column. A checked item shows the
        /// column, restores its width from m_dictWidth under the label, and resets its header text
        /// to the label. An item matching nothing leaves its column unchanged.
        /// </summary>
        private void CheckFields()
        {
            for (int iField = 0; iField < m_listFields.Items.Count; iField++)
            {

                // Every branch compares against the resource string rather than a stored index. An
                // item's position in the list is not its column index, because column 0 and
                // unmatched indices add no item.
                if (m_listFields.Items[iField].Text == Resources.ChartFieldName)
                {
                    // Hiding leaves the column's Width and HeaderText as they are, so they are
                    // only overwritten when the column is shown again.
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnChart].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnChart].Visible = true;
                        // Width is read from m_dictWidth under the resource label. For example, if
                        // Load stored 120 under this name, the reshown chart column is given width
                        // 120.
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnChart].Width = NtmForm.m_dictWidth[Resources.ChartFieldName];
                        // The header is rewritten to the label on every show, so any header text
                        // set elsewhere is replaced by the resource string.
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnChart].HeaderText = Resources.ChartFieldName;
                    }
                }
                else if (m_listFields.Items[iField].Text == Resources.Action)
                {
                    // Same pattern as the chart branch, with m_iColumnIDAction as the column index
                    // and Resources.Action as both the width key and the header.
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDAction].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDAction].Visible = true;
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDAction].Width = NtmForm.m_dictWidth[Resources.Action];
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDAction].HeaderText = Resources.Action;
                    }
                }
                else if (m_listFields.Items[iField].Text == Resources.Subject)
                {
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDSubject].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDSubject].Visible = true;
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDSubject].Width = NtmForm.m_dictWidth[Resources.Subject];
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDSubject].HeaderText = Resources.Subject;
                    }
                }
                else if (m_listFields.Items[iField].Text == Resources.NoticeDate)
                {
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDNoticeDate].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDNoticeDate].Visible = true;
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDNoticeDate].Width = NtmForm.m_dictWidth[Resources.NoticeDate];
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDNoticeDate].HeaderText = Resources.NoticeDate;
                    }
                }
                else if (m_listFields.Items[iField].Text == Resources.CompletedFlag)
                {
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDCompletedFlag].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDCompletedFlag].Visible = true;
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDCompletedFlag].Width = NtmForm.m_dictWidth[Resources.CompletedFlag];
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDCompletedFlag].HeaderText = Resources.CompletedFlag;
                    }
                }
                else if (m_listFields.Items[iField].Text == Resources.EditorName)
                {
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDEditorName].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDEditorName].Visible = true;
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDEditorName].Width = NtmForm.m_dictWidth[Resources.EditorName];
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDEditorName].HeaderText = Resources.EditorName;
                    }
                }
                else if (m_listFields.Items[iField].Text == Resources.EditDate)
                {
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDEditDate].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDEditDate].Visible = true;
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDEditDate].Width = NtmForm.m_dictWidth[Resources.EditDate];
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDEditDate].HeaderText = Resources.EditDate;
                    }
                }
                else if (m_listFields.Items[iField].Text == Resources.TargetLayerFieldName)
                {
                    // The list label here is Resources.TargetLayerFieldName, and the column index
                    // comes from m_iColumnIDTargetLayer; the width key and header both use the
                    // label.
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDTargetLayer].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDTargetLayer].Visible = true;
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDTargetLayer].Width = NtmForm.m_dictWidth[Resources.TargetLayerFieldName];
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDTargetLayer].HeaderText = Resources.TargetLayerFieldName;
                    }
                }
                else if (m_listFields.Items[iField].Text == Resources.Angle)
                {
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDAngle].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDAngle].Visible = true;
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDAngle].Width = NtmForm.m_dictWidth[Resources.Angle];
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDAngle].HeaderText = Resources.Angle;
                    }
                }
                else if (m_listFields.Items[iField].Text == Resources.Distance)
                {
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDDistance].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDDistance].Visible = true;
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDDistance].Width = NtmForm.m_dictWidth[Resources.Distance];
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDDistance].HeaderText = Resources.Distance;
                    }
                }
                else if (m_listFields.Items[iField].Text == Resources.Bearing)
                {
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDBearing].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDBearing].Visible = true;
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDBearing].Width = NtmForm.m_dictWidth[Resources.Bearing];
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDBearing].HeaderText = Resources.Bearing;
                    }
                }
                else if (m_listFields.Items[iField].Text == Resources.Radius)
                {
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDRadius].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDRadius].Visible = true;
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDRadius].Width = NtmForm.m_dictWidth[Resources.Radius];
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDRadius].HeaderText = Resources.Radius;
                    }
                }
                else if (m_listFields.Items[iField].Text == Resources.RadiusUnit)
                {
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDRadiusUnit].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDRadiusUnit].Visible = true;
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDRadiusUnit].Width = NtmForm.m_dictWidth[Resources.RadiusUnit];
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDRadiusUnit].HeaderText = Resources.RadiusUnit;
                    }
                }
                else if (m_listFields.Items[iField].Text == Resources.Width)
                {
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDWidth].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDWidth].Visible = true;
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDWidth].Width = NtmForm.m_dictWidth[Resources.Width];
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDWidth].HeaderText = Resources.Width;
                    }
                }
                else if (m_listFields.Items[iField].Text == Resources.Shift)
                {
                    // This branch and the verification branches after it use the m_iColumn… fields
                    // without ID, matching the indices Load compared against for the same labels.
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnShift].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnShift].Visible = true;
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnShift].Width = NtmForm.m_dictWidth[Resources.Shift];
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnShift].HeaderText = Resources.Shift;
                    }
                }
                else if (m_listFields.Items[iField].Text == Resources.Verified)
                {
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnVerified].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnVerified].Visible = true;
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnVerified].Width = NtmForm.m_dictWidth[Resources.Verified];
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnVerified].HeaderText = Resources.Verified;
                    }
                }
                else if (m_listFields.Items[iField].Text == Resources.VerName)
                {
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnVerName].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnVerName].Visible = true;
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnVerName].Width = NtmForm.m_dictWidth[Resources.VerName];
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnVerName].HeaderText = Resources.VerName;
                    }
                }
                else if (m_listFields.Items[iField].Text == Resources.VerDate)
                {
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnVerDate].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnVerDate].Visible = true;
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnVerDate].Width = NtmForm.m_dictWidth[Resources.VerDate];
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnVerDate].HeaderText = Resources.VerDate;
                    }
                }
                else if (m_listFields.Items[iField].Text == Resources.XY)
                {
                    // The XY item shows or hides m_iColumnIDXY and, when shown, takes its width
                    // from m_dictWidth under Resources.XY.
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDXY].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDXY].Visible = true;
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDXY].Width = NtmForm.m_dictWidth[Resources.XY];
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnIDXY].HeaderText = Resources.XY;
                    }
                }
                else if (m_listFields.Items[iField].Text == Resources.Comment)
                {
                    // Last fixed label tested; any item text not matched so far falls through to
                    // the extra-column check below.
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnComment].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnComment].Visible = true;
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnComment].Width = NtmForm.m_dictWidth[Resources.Comment];
                        NtmForm.m_gridView.Columns[NtmForm.m_iColumnComment].HeaderText = Resources.Comment;
                    }
                }
                else if (NtmForm.m_dictExtraColumns.Keys.Contains(m_listFields.Items[iField].Text))
                {
                    // For extra columns, the item text is the key in m_dictExtraColumns that gives
                    // the grid index. It is also the m_dictWidth key and the new header text, so
                    // one name drives all three lookups.
                    if (!m_listFields.Items[iField].Checked)
                        NtmForm.m_gridView.Columns[NtmForm.m_dictExtraColumns[m_listFields.Items[iField].Text]].Visible = false;
                    else
                    {
                        NtmForm.m_gridView.Columns[NtmForm.m_dictExtraColumns[m_listFields.Items[iField].Text]].Visible = true;
                        // Requires m_dictWidth to hold an entry under the extra column's display
                        // name. Load only updates that entry when it already exists, and never
                        // adds one.
                        NtmForm.m_gridView.Columns[NtmForm.m_dictExtraColumns[m_listFields.Items[iField].Text]].Width = NtmForm.m_dictWidth[m_listFields.Items[iField].Text];
                        NtmForm.m_gridView.Columns[NtmForm.m_dictExtraColumns[m_listFields.Items[iField].Text]].HeaderText = m_listFields.Items[iField].Text;
                    }
                }
            }
        }
    }
}
