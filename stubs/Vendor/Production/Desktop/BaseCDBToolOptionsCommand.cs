// Stand-in for the vendor framework's base of the production database tool options commands: a command that shows
// its configuration form and applies the options when the form is accepted.
using System.Windows.Forms;
using ESRI.ArcGIS.ADF.BaseClasses;

namespace ESRI.Production.Desktop
{
    public abstract class BaseCDBToolOptionsCommand : BaseCommand
    {
        private object m_hook;

        public override void OnCreate(object hook)
        {
            m_hook = hook;
        }

        /// <summary>Enabled once the command is created in an application.</summary>
        public override bool Enabled
        {
            get { return m_hook != null; }
        }

        public override void OnClick()
        {
            if (DisplayConfigForm() == DialogResult.OK)
                Apply();
        }

        /// <summary>Shows the options form.</summary>
        protected abstract DialogResult DisplayConfigForm();

        /// <summary>Applies the options the form set.</summary>
        public virtual void Apply()
        {
        }
    }
}
