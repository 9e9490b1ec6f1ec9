/*
 * Adds a banner above the page area with the active page's title in bold and its subtitle indented
 * below it. RefreshBanner copies them in, and the base sheet calls it after every successful page
 * change.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.Controls
{
    /// <summary>
    /// A wizard sheet with a banner above the pages showing the active page's title and subtitle.
    /// </summary>
    public class BannerWizardSheet : BaseWizardSheet
    {
        private readonly Panel m_oBanner = new Panel();
        private readonly Label m_oTitleLabel = new Label();
        private readonly Label m_oSubtitleLabel = new Label();

        public BannerWizardSheet()
        {
            m_oBanner.Dock = DockStyle.Top;
            // These 58 pixels count toward the sheet's size, because the base FitSheet adds the
            // height of every top- or bottom-docked control to the page height.
            m_oBanner.Height = 58;
            m_oBanner.BackColor = SystemColors.Window;
            m_oTitleLabel.Font = new Font(Font, FontStyle.Bold);
            m_oTitleLabel.Location = new Point(12, 8);
            m_oTitleLabel.AutoSize = true;
            m_oSubtitleLabel.Location = new Point(24, 28);
            m_oSubtitleLabel.AutoSize = true;
            m_oBanner.Controls.Add(m_oTitleLabel);
            m_oBanner.Controls.Add(m_oSubtitleLabel);
            Controls.Add(m_oBanner);
            // Bringing the pane to the front makes it dock last, so its Fill takes only the space
            // the banner and the buttons leave.
            Pane.BringToFront();
            ButtonPanel.Dock = DockStyle.Bottom;
        }

        public override void RefreshBanner()
        {
            WizardPage oPage = ActivePage;
            m_oTitleLabel.Text = oPage == null ? "" : oPage.Title;
            m_oSubtitleLabel.Text = oPage == null ? "" : oPage.Subtitle;
        }
    }
}
