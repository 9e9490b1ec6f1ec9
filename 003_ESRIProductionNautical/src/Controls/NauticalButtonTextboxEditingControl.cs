/*
 * Edits a grid cell through a borderless text box, with a 24-pixel "..." button docked to its
 * right. The text box holds both Text and the formatted value the grid reads. Typing sets the
 * changed flag and marks the grid's current cell dirty. The button does nothing itself but raise
 * ButtonClick for the owner.
 */
using System;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.Controls
{
    /// <summary>
    /// The editing control of a NauticalButtonTextboxCell: a text box with a browse button beside
    /// it; the button raises ButtonClick.
    /// </summary>
    public class NauticalButtonTextboxEditingControl : UserControl, IDataGridViewEditingControl
    {
        private readonly TextBox m_oTextBox = new TextBox();
        private readonly Button m_oButton = new Button();
        private DataGridView m_oDataGridView;
        private int m_iRowIndex;
        private bool m_bValueChanged;

        public event EventHandler ButtonClick;

        public NauticalButtonTextboxEditingControl()
        {
            m_oButton.Text = "...";
            m_oButton.Width = 24;
            m_oButton.Dock = DockStyle.Right;
            m_oTextBox.Dock = DockStyle.Fill;
            m_oTextBox.BorderStyle = BorderStyle.None;
            Controls.Add(m_oTextBox);
            // The button is added last, so it sits at the back of the z-order. Docking lays that
            // out first, so the Fill text box takes what the right-docked button leaves.
            Controls.Add(m_oButton);
            m_oButton.Click += delegate(object sender, EventArgs e)
            {
                if (ButtonClick != null)
                {
                    ButtonClick(this, e);
                }
            };
            m_oTextBox.TextChanged += delegate
            {
                m_bValueChanged = true;
                // The grid is null until it hosts the control, so typing before then only sets the
                // flag.
                if (m_oDataGridView != null)
                {
                    m_oDataGridView.NotifyCurrentCellDirty(true);
                }
            };
        }

        public override string Text
        {
            get { return m_oTextBox.Text; }
            set { m_oTextBox.Text = value; }
        }

        public DataGridView EditingControlDataGridView
        {
            get { return m_oDataGridView; }
            set { m_oDataGridView = value; }
        }

        public object EditingControlFormattedValue
        {
            get { return m_oTextBox.Text; }
            // A value that is not a string sets null, which leaves the text box empty.
            set { m_oTextBox.Text = value as string; }
        }

        public int EditingControlRowIndex
        {
            get { return m_iRowIndex; }
            set { m_iRowIndex = value; }
        }

        public bool EditingControlValueChanged
        {
            get { return m_bValueChanged; }
            set { m_bValueChanged = value; }
        }

        public Cursor EditingPanelCursor
        {
            get { return Cursors.IBeam; }
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
        }

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            // Keys the grid claims, such as those that move between cells, stay with the grid, and
            // all others go to the text box.
            return !dataGridViewWantsInputKey;
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return m_oTextBox.Text;
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            if (selectAll)
            {
                m_oTextBox.SelectAll();
            }
        }
    }
}
