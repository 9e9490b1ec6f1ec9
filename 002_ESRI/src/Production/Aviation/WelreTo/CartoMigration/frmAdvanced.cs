using System.Windows.Forms;

namespace ESRI.Production.Aviation.WelreTo.CartoMigration
{
    /// <summary>
    /// The advanced options of the carto feature migration: how the shapes of boundary and
    /// airspace areas are taken when source and target differ (treat both equally, keep the
    /// target's, or take the source's).
    /// </summary>
    public class frmAdvanced : Form
    {
        public RadioButton m_radioTreatEqually;
        public RadioButton m_radioTarget;
        public RadioButton m_radioSource;

        public frmAdvanced()
        {
            GroupBox group = new GroupBox();
            m_radioTreatEqually = new RadioButton();
            m_radioTarget = new RadioButton();
            m_radioSource = new RadioButton();
            Button okButton = new Button();
            group.Text = "Shapes of areas";
            group.SetBounds(12, 12, 260, 100);
            m_radioTreatEqually.Text = "Treat source and target equally";
            m_radioTreatEqually.SetBounds(10, 20, 240, 22);
            m_radioTreatEqually.Checked = true;
            m_radioTarget.Text = "Keep the target shapes";
            m_radioTarget.SetBounds(10, 45, 240, 22);
            m_radioSource.Text = "Take the source shapes";
            m_radioSource.SetBounds(10, 70, 240, 22);
            group.Controls.AddRange(new Control[] { m_radioTreatEqually, m_radioTarget, m_radioSource });
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.SetBounds(197, 122, 75, 23);
            Controls.Add(group);
            Controls.Add(okButton);
            AcceptButton = okButton;
            CancelButton = okButton;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(285, 157);
            Text = "Advanced";
        }
    }
}
