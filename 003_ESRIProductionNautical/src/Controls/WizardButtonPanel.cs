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
            Size = new Size(459, 44);
            foreach (Button oButton in new Button[] { BackButton, NextButton, FinishButton, CancelButton })
            {
                oButton.Size = new Size(75, 23);
                Controls.Add(oButton);
            }
        }

        /// <summary>
        /// The buttons keep to the right of the panel, where a wizard has them, whatever size the panel
        /// and the font give them.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int iRight = Width;
            foreach (Button oButton in new Button[] { CancelButton, FinishButton, NextButton, BackButton })
            {
                iRight -= oButton.Width + 8;
                oButton.Location = new Point(iRight, (Height - oButton.Height) / 2);
            }
        }
    }
}
