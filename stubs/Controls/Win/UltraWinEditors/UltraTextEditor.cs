// Stand-in for the control suite's text editor: a WinForms text box.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraTextEditor : TextBox
    {
    }
}
