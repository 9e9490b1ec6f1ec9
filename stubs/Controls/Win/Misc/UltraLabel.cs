// Stand-in for the control suite's label: a WinForms label.
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraLabel : Label
    {
    }
}
