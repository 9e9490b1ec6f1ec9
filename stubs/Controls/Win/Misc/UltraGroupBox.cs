// Stand-in for the control suite's group box: a WinForms group box.
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public class UltraGroupBox : GroupBox, System.ComponentModel.ISupportInitialize
    {
        /// <summary>The designer brackets the settings with BeginInit/EndInit; nothing is deferred here.</summary>
        public void BeginInit() { }
        public void EndInit() { }

        public bool SupportThemes { get; set; }
    }
}
