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
            Size = new Size(459, 44);
            // The buttons keep to the right of the panel, where a wizard has them, as it is resized.
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Size = new Size(75, 23);
                buttons[i].Location = new Point(Width - (buttons.Length - i) * 83, 10);
                buttons[i].Anchor = AnchorStyles.Top | AnchorStyles.Right;
                Controls.Add(buttons[i]);
            }
        }
    }
}
