using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.Controls
{
    /// <summary>
    /// A dialog that shows its pages one at a time in its ControlPane and moves between them with
    /// the buttons of its WizardButtonPanel. Finish closes it with DialogResult.OK, Cancel with
    /// DialogResult.Cancel.
    /// </summary>
    public class BaseWizardSheet : Form, IWizardProperties
    {
        private readonly List<WizardPage> m_lstPages = new List<WizardPage>();
        private int m_iActivePage = -1;
        private ControlPane m_oControlPane;
        private WizardButtonPanel m_oButtonPanel;
        private bool m_bWasCanceled = true;

        /// <summary>
        /// The caption of the sheet.
        /// </summary>
        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>
        /// True until a page's finish handler clears it.
        /// </summary>
        public bool WasCanceled
        {
            get { return m_bWasCanceled; }
            set { m_bWasCanceled = value; }
        }

        public Button NextButton
        {
            get { return ButtonPanel.NextButton; }
        }

        /// <summary>
        /// The page being shown, or null before the sheet is shown.
        /// </summary>
        public WizardPage ActivePage
        {
            get { return m_iActivePage >= 0 ? m_lstPages[m_iActivePage] : null; }
        }

        public void AddPage(WizardPage oPage)
        {
            m_lstPages.Add(oPage);
            FitSheet(oPage.Size);
            oPage.Visible = false;
            oPage.Dock = DockStyle.Fill;
            Pane.Controls.Add(oPage);
        }

        /// <summary>
        /// Shows the page at the given index, if its SetActive handler accepts.
        /// </summary>
        public bool SetActivePage(int iIndex)
        {
            if (iIndex < 0 || iIndex >= m_lstPages.Count)
            {
                return false;
            }
            WizardPage oPage = m_lstPages[iIndex];
            WizardPage oOldPage = ActivePage;
            m_iActivePage = iIndex;
            // The page is shown before it is activated, so that it has loaded (its Load event) when its
            // SetActive handler runs, as a property sheet creates a page before activating it.
            bool bWasVisible = oPage.Visible;
            oPage.Visible = true;
            if (!oPage.OnSetActive())
            {
                oPage.Visible = bWasVisible;
                m_iActivePage = oOldPage == null ? -1 : m_lstPages.IndexOf(oOldPage);
                return false;
            }
            if (oOldPage != null && oOldPage != oPage)
            {
                oOldPage.Visible = false;
            }
            // The page gets the focus: its Enter event is where pages fill themselves in.
            oPage.Select();
            RefreshBanner();
            return true;
        }

        /// <summary>
        /// Shows the active page's title and subtitle; the plain sheet has no banner.
        /// </summary>
        public virtual void RefreshBanner()
        {
        }

        /// <summary>
        /// Moves to the next page when the active page's WizardNext handler accepts.
        /// </summary>
        public bool PressNext()
        {
            WizardPage oPage = ActivePage;
            if (oPage == null || !oPage.OnWizardNext())
            {
                return false;
            }
            return SetActivePage(m_iActivePage + 1);
        }

        public bool PressBack()
        {
            WizardPage oPage = ActivePage;
            if (oPage == null || !oPage.OnWizardBack())
            {
                return false;
            }
            return SetActivePage(m_iActivePage - 1);
        }

        /// <summary>
        /// Ends the wizard with OK when the active page's WizardFinish handler accepts.
        /// </summary>
        public bool PressFinish()
        {
            WizardPage oPage = ActivePage;
            if (oPage == null || !oPage.OnWizardFinish())
            {
                return false;
            }
            DialogResult = DialogResult.OK;
            if (!Modal)
            {
                Close();
            }
            return true;
        }

        internal int IndexOfPage(WizardPage oPage)
        {
            return m_lstPages.IndexOf(oPage);
        }

        internal void SetWizardButtons(WizardButtons eButtons)
        {
            ButtonPanel.BackButton.Enabled = (eButtons & WizardButtons.Back) == WizardButtons.Back;
            ButtonPanel.NextButton.Enabled = (eButtons & WizardButtons.Next) == WizardButtons.Next;
            ButtonPanel.FinishButton.Enabled = (eButtons & WizardButtons.Finish) == WizardButtons.Finish;
            AcceptButton = ButtonPanel.FinishButton.Enabled ? ButtonPanel.FinishButton : ButtonPanel.NextButton;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            CancelButton = ButtonPanel.CancelButton;
            FitSheet(Size.Empty);
            if (m_iActivePage < 0)
            {
                SetActivePage(0);
            }
        }

        /// <summary>
        /// The sheet's page area: the ControlPane its designer added, or one made here.
        /// </summary>
        protected ControlPane Pane
        {
            get
            {
                if (m_oControlPane == null)
                {
                    m_oControlPane = FindControl<ControlPane>();
                    if (m_oControlPane == null)
                    {
                        m_oControlPane = new ControlPane();
                        m_oControlPane.Dock = DockStyle.Fill;
                        Controls.Add(m_oControlPane);
                        m_oControlPane.BringToFront();
                    }
                }
                return m_oControlPane;
            }
        }

        /// <summary>
        /// The sheet's buttons: the WizardButtonPanel its designer added, or one made here.
        /// </summary>
        protected WizardButtonPanel ButtonPanel
        {
            get
            {
                if (m_oButtonPanel == null)
                {
                    m_oButtonPanel = FindControl<WizardButtonPanel>();
                    if (m_oButtonPanel == null)
                    {
                        m_oButtonPanel = new WizardButtonPanel();
                        m_oButtonPanel.Dock = DockStyle.Bottom;
                        Controls.Add(m_oButtonPanel);
                    }
                    m_oButtonPanel.BackButton.Click += delegate { PressBack(); };
                    m_oButtonPanel.NextButton.Click += delegate { PressNext(); };
                    m_oButtonPanel.FinishButton.Click += delegate { PressFinish(); };
                    m_oButtonPanel.CancelButton.Click += delegate { DialogResult = DialogResult.Cancel; };
                }
                return m_oButtonPanel;
            }
        }

        /// <summary>
        /// Grows the sheet to hold its buttons and a page of the given size between the banner and
        /// the buttons, as a property sheet sizes itself to its largest page.
        /// </summary>
        private void FitSheet(Size oPageSize)
        {
            int iButtonsWidth = ButtonPanel.CancelButton.Right - ButtonPanel.BackButton.Left
                + 2 * (ButtonPanel.Width - ButtonPanel.CancelButton.Right);
            int iAroundPane = 0;
            foreach (Control oControl in Controls)
            {
                if (oControl != Pane && (oControl.Dock == DockStyle.Top || oControl.Dock == DockStyle.Bottom))
                {
                    iAroundPane += oControl.Height;
                }
            }
            Size oClientSize = new Size(Math.Max(ClientSize.Width, Math.Max(oPageSize.Width, iButtonsWidth)),
                Math.Max(ClientSize.Height, oPageSize.Height + iAroundPane));
            // A sheet of fixed size grows with pages that the font scaled larger than it.
            Size oSize = SizeFromClientSize(oClientSize);
            if (MaximumSize != Size.Empty)
            {
                MaximumSize = new Size(Math.Max(MaximumSize.Width, oSize.Width), Math.Max(MaximumSize.Height, oSize.Height));
            }
            ClientSize = oClientSize;
            if (ButtonPanel.Dock == DockStyle.None)
            {
                ButtonPanel.Left = ClientSize.Width - ButtonPanel.Width;
            }
        }

        private T FindControl<T>() where T : Control
        {
            foreach (Control oControl in Controls)
            {
                if (oControl is T)
                {
                    return (T)oControl;
                }
            }
            return null;
        }
    }
}
