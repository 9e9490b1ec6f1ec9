using System.Drawing;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.Controls
{
    /// <summary>
    /// The Back, Next, Finish and Cancel buttons at the foot of a wizard sheet.
    /// </summary>
    public class WizardButtonPanel : UserControl
    {
        internal readonly Button BackButton = new Button();
        internal readonly Button NextButton = new Button();
        internal readonly Button FinishButton = new Button();
        internal readonly Button CancelButton = new Button();

        public WizardButtonPanel()
        {
            BackButton.Text = "< Back";
            NextButton.Text = "Next >";
            FinishButton.Text = "Finish";
            CancelButton.Text = "Cancel";
            Button[] buttons = new Button[] { BackButton, NextButton, FinishButton, CancelButton };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Size = new Size(75, 23);
                buttons[i].Location = new Point(8 + i * 83, 10);
                Controls.Add(buttons[i]);
            }
            Size = new Size(459, 44);
        }
    }
}
