// Stand-in for the control suite's group box: a WinForms group box.
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraGroupBox : GroupBox
    {
        public bool SupportThemes { get; set; }
    }
}
