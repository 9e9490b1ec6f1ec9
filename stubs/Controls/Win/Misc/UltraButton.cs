// Stand-in for the control suite's button: a WinForms button with the suite's style settings kept.
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraButton : Button
    {
        public UltraButton()
        {
            Appearance = new Infragistics.Win.Appearance();
        }

        public new Infragistics.Win.Appearance Appearance { get; set; }
        public UIElementButtonStyle ButtonStyle { get; set; }
        public DefaultableBoolean UseOsThemes { get; set; }
        public System.Drawing.Color ImageTransparentColor { get; set; }
    }
}
