/*
 * Makes a DataGridView text cell whose editor is a NauticalButtonTextboxEditingControl and whose
 * button click is re-raised as the cell's own ButtonClick event. InitializeEditingControl copies
 * the cell value into the editor and subscribes to its click; DetachEditingControl unsubscribes.
 * After subscribers run, the value is written back into the editor.
 */
using System;
using System.Windows.Forms;
using ESRI.Production.Nautical.Properties;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical.Controls
{
    [Guid("0A39F4D2-4D26-43BD-8495-5077CD00FA34")]
    public class NauticalButtonTextboxCell : DataGridViewTextBoxCell
    {
        /// <summary>
        /// Keeps ctl_ButtonClick from being subscribed more than once while one editor stays
        /// attached; DetachEditingControl clears it so the next edit subscribes again.
        /// </summary>
        private bool bInitialized;
        public event EventHandler ButtonClick;
        public NauticalButtonTextboxCell()
            : base()
        {
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

            NauticalButtonTextboxEditingControl ctl = this.DataGridView.EditingControl as NauticalButtonTextboxEditingControl;
            ctl.Text = base.Value as string;

            if (!bInitialized)
            {
                ctl.ButtonClick += new EventHandler(ctl_ButtonClick);
                bInitialized = true;
            }            
        }

        public override void DetachEditingControl()
        {
            // The grid can be null by detach time, so the lookup is guarded before unsubscribing.
            NauticalButtonTextboxEditingControl ctl = this.DataGridView == null ? null : this.DataGridView.EditingControl as NauticalButtonTextboxEditingControl;
            if (ctl != null)
            {
                // A fresh delegate still removes the earlier one, because delegates compare equal
                // by target and method.
                ctl.ButtonClick -= new EventHandler(ctl_ButtonClick);
            }
            bInitialized = false;
            base.DetachEditingControl();
        }

        void ctl_ButtonClick(object sender, EventArgs e)
        {
            if (ButtonClick != null)
            {
                ButtonClick(this, e);
                // Pushes any value a handler stored into the editor text, so a handler setting
                // "a.000" shows "a.000"; null shows "".
                this.Value = base.Value == null ? "" : base.Value.ToString();
            }
        }

        public object Value
        {
            set
            {
                base.Value = value;
                (this.DataGridView.EditingControl as NauticalButtonTextboxEditingControl).Text = value.ToString();
            }
        }

        public override Type EditType
        {
            get
            {
                return typeof(NauticalButtonTextboxEditingControl);
            }
        }

        public override Type ValueType
        {
            get
            {
                return typeof(string);
            }
        }

        public override object DefaultNewRowValue
        {
            get
            {
                return "";
            }
        }
    }
}
