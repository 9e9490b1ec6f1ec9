using System;
using System.Windows.Forms;
using ESRI.Production.Aeronautical.Desktop.Controls;
using ESRI.Production.Engine;
using Infragistics.Win.UltraWinTree;

namespace ESRI.Production.Aeronautical.Desktop.Forms
{
    /// <summary>
    /// Base of the aeronautical product dialogs: the chart tree on the left, the dialog's own
    /// options on the right, and the OK and Close buttons below. OK runs createButton_Click.
    /// </summary>
    public class AeroProductBaseDialog : BaseDialog
    {
        protected SplitContainer MainSplitContainer;
        protected SplitContainer LeftSplitContainer;
        protected SplitContainer RightSplitContainer;
        protected AeronauticalTreeViewUserControl aeronauticalTreeViewUserControl;
        protected Button OKButton;
        protected Button CloseButton;
        private Panel m_buttonPanel;

        public AeroProductBaseDialog()
        {
            MainSplitContainer = new SplitContainer();
            LeftSplitContainer = new SplitContainer();
            RightSplitContainer = new SplitContainer();
            aeronauticalTreeViewUserControl = new AeronauticalTreeViewUserControl();
            OKButton = new Button();
            CloseButton = new Button();
            m_buttonPanel = new Panel();

            MainSplitContainer.SuspendLayout();
            LeftSplitContainer.SuspendLayout();
            RightSplitContainer.SuspendLayout();
            SuspendLayout();

            // As the dialogs' Designer code sizes them (frmChartSelector: the main split 434 high at 398, the left
            // one 507 wide at 283): the buttons below the rest (Panel2 keeps its height), the chart tree beside
            // the options, which fill RightSplitContainer.
            MainSplitContainer.Dock = DockStyle.Fill;
            MainSplitContainer.Orientation = Orientation.Horizontal;
            MainSplitContainer.FixedPanel = FixedPanel.Panel2;
            MainSplitContainer.IsSplitterFixed = true;
            MainSplitContainer.Size = new System.Drawing.Size(600, 420);
            MainSplitContainer.SplitterDistance = 381;
            MainSplitContainer.Panel1.Controls.Add(LeftSplitContainer);
            MainSplitContainer.Panel2.Controls.Add(m_buttonPanel);
            LeftSplitContainer.Dock = DockStyle.Fill;
            LeftSplitContainer.Size = new System.Drawing.Size(600, 381);
            LeftSplitContainer.SplitterDistance = 250;
            LeftSplitContainer.Panel1.Controls.Add(aeronauticalTreeViewUserControl);
            LeftSplitContainer.Panel2.Controls.Add(RightSplitContainer);
            RightSplitContainer.Dock = DockStyle.Fill;
            RightSplitContainer.Orientation = Orientation.Horizontal;
            RightSplitContainer.Size = new System.Drawing.Size(346, 381);
            RightSplitContainer.SplitterDistance = 190;
            // The options go in Panel2; a dialog that uses Panel1 shows it.
            RightSplitContainer.Panel1Collapsed = true;
            aeronauticalTreeViewUserControl.Dock = DockStyle.Fill;
            aeronauticalTreeViewUserControl.AfterLayerCheckChanged += aeronauticalTreeViewUserControl1_AfterLayerCheckChanged;

            OKButton.Text = "OK";
            OKButton.Enabled = false;
            OKButton.SetBounds(8, 6, 75, 23);
            OKButton.Click += createButton_Click;
            CloseButton.Text = "Close";
            CloseButton.SetBounds(90, 6, 75, 23);
            CloseButton.Click += closeButton_Click;
            m_buttonPanel.Dock = DockStyle.Fill;
            m_buttonPanel.Controls.Add(OKButton);
            m_buttonPanel.Controls.Add(CloseButton);

            Controls.Add(MainSplitContainer);
            ClientSize = new System.Drawing.Size(600, 420);

            MainSplitContainer.ResumeLayout(false);
            LeftSplitContainer.ResumeLayout(false);
            RightSplitContainer.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Whether the dialog could be set up; its caller shows it only when true.
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// The chart tree, so that the charts to process can be checked from outside.
        /// </summary>
        public AeronauticalTreeViewUserControl ChartTree
        {
            get { return aeronauticalTreeViewUserControl; }
        }

        /// <summary>
        /// Enables OK while a chart is checked.
        /// </summary>
        protected virtual void aeronauticalTreeViewUserControl1_AfterLayerCheckChanged(object sender, NodeEventArgs e)
        {
            OKButton.Enabled = aeronauticalTreeViewUserControl.InstanceListToProcess().Count > 0;
        }

        protected virtual void createButton_Click(object sender, EventArgs e)
        {
        }

        protected virtual void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
