// Stand-in for the control suite's text editor: a WinForms text box.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraTextEditor : TextBox, System.ComponentModel.ISupportInitialize
    {
        /// <summary>The designer brackets the settings with BeginInit/EndInit; nothing is deferred here.</summary>
        public void BeginInit() { }
        public void EndInit() { }

    }
}
