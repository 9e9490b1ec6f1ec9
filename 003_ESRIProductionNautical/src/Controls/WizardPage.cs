/*
 * A page for the wizard sheet. Each step of the sheet calls the matching internal On method, which
 * raises its event with a new cancelable argument and reports true unless a handler set Cancel.
 * With no handler attached, the step goes ahead. A page finds its sheet by walking up its parents,
 * and uses it to enable buttons or learn its position.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace ESRI.Production.Nautical.Controls
{
    /// <summary>
    /// One page of a wizard sheet: its banner title and subtitle, and the events the sheet raises
    /// when the page is shown and when the user moves on, back or finishes.
    /// </summary>
    public class WizardPage : UserControl
    {
        private string m_sTitle = "";
        private string m_sSubtitle = "";

        public event CancelEventHandler SetActive;
        public event WizardPageEventHandler WizardNext;
        public event WizardPageEventHandler WizardBack;
        public event CancelEventHandler WizardFinish;

        [Category("Wizard")]
        public string Title
        {
            get { return m_sTitle; }
            set { m_sTitle = value; }
        }

        [Category("Wizard")]
        public string Subtitle
        {
            get { return m_sSubtitle; }
            set { m_sSubtitle = value; }
        }

        /// <summary>
        /// The sheet hosting this page.
        /// </summary>
        protected BaseWizardSheet GetWizard()
        {
            Control parent = Parent;
            while (parent != null && !(parent is BaseWizardSheet))
            {
                parent = parent.Parent;
            }
            // This is null when no ancestor is a sheet. SetWizardButtons and DoesPreviousPageExist
            // use the result directly, so they need the page hosted, as it is from its SetActive
            // handler onwards.
            return (BaseWizardSheet)parent;
        }

        protected void SetWizardButtons(WizardButtons buttons)
        {
            GetWizard().SetWizardButtons(buttons);
        }

        protected bool DoesPreviousPageExist()
        {
            // The first page added has index 0, so this is false for it, and also for a page never
            // added (-1).
            return GetWizard().IndexOfPage(this) > 0;
        }

        internal bool OnSetActive()
        {
            // A new argument on each call means a Cancel set during one step never carries into
            // the next.
            CancelEventArgs e = new CancelEventArgs();
            if (SetActive != null)
            {
                SetActive(this, e);
            }
            return !e.Cancel;
        }

        internal bool OnWizardNext()
        {
            WizardPageEventArgs e = new WizardPageEventArgs();
            if (WizardNext != null)
            {
                WizardNext(this, e);
            }
            return !e.Cancel;
        }

        internal bool OnWizardBack()
        {
            WizardPageEventArgs e = new WizardPageEventArgs();
            if (WizardBack != null)
            {
                WizardBack(this, e);
            }
            return !e.Cancel;
        }

        internal bool OnWizardFinish()
        {
            CancelEventArgs e = new CancelEventArgs();
            if (WizardFinish != null)
            {
                WizardFinish(this, e);
            }
            return !e.Cancel;
        }
    }
}
