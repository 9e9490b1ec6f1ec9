// Stand-in for the control suite's drop-down button: a button that shows its popup container's control below it.
using System;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraDropDownButton : UltraButton
    {
        /// <summary>The popup container whose control the button drops down.</summary>
        public UltraPopupControlContainer PopupItemProvider { get; set; }

        public object PopupItemKey { get; set; }

        public bool WrapText { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (PopupItemProvider != null && FindForm() != null)
                PopupItemProvider.Show(this);
        }
    }
}
