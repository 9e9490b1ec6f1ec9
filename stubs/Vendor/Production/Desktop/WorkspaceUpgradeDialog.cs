// Stand-in for the vendor framework's workspace upgrade dialog: asks whether to create or upgrade the production
// schema of a workspace, with the configuration keyword to use (an enterprise workspace may name one).
using System.Drawing;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Desktop
{
    public class WorkspaceUpgradeDialog : Form
    {
        private readonly Label m_oMessage = new Label { Dock = DockStyle.Top, Height = 60 };
        private readonly TextBox m_oKeyword = new TextBox { Dock = DockStyle.Top };
        private readonly Label m_oKeywordLabel = new Label { Dock = DockStyle.Top, Height = 20, Text = "Configuration keyword:" };

        public WorkspaceUpgradeDialog()
        {
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(400, 200);
            FlowLayoutPanel oButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            Button oCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button oOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
            oButtons.Controls.Add(oCancel);
            oButtons.Controls.Add(oOK);
            Controls.Add(m_oKeyword);
            Controls.Add(m_oKeywordLabel);
            Controls.Add(m_oMessage);
            Controls.Add(oButtons);
            AcceptButton = oOK;
            CancelButton = oCancel;
        }

        /// <summary>The dialog's caption and message; the keyword is asked only where it applies (an enterprise workspace).</summary>
        public void Initialize(IWorkspace ipWorkspace, string sCaption, string sMessage, bool bUpgrade)
        {
            Text = sCaption;
            m_oMessage.Text = sMessage;
            bool bKeyword = ipWorkspace != null && ipWorkspace.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace;
            m_oKeyword.Visible = bKeyword;
            m_oKeywordLabel.Visible = bKeyword;
        }

        /// <summary>The configuration keyword entered ("" for the default).</summary>
        public string ConfigurationKeyword
        {
            get { return m_oKeyword.Text; }
        }
    }
}
