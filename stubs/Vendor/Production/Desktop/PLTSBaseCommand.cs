// Stand-in for the vendor framework's PLTSBaseCommand base class: a command bound to a product extension,
// enabled only while that extension is licensed and enabled in the application it was created in (the licence is
// never granted, see ProductExtensionLicence, so a command bound to an extension stays disabled).
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Desktop
{
    public abstract class PLTSBaseCommand : BaseCommand
    {
        private readonly string m_sExtensionName;
        private IApplication m_ipApplication;

        protected PLTSBaseCommand(string sProductName, string sExtensionName)
        {
            m_sExtensionName = sExtensionName;
        }

        /// <summary>The application the command was created in (the OnCreate hook).</summary>
        protected IApplication Application
        {
            get { return m_ipApplication; }
        }

        public override void OnCreate(object hook)
        {
            m_ipApplication = hook as IApplication;
        }

        /// <summary>True while the command's product extension is enabled in the application.</summary>
        public override bool Enabled
        {
            get
            {
                if (m_ipApplication == null)
                    return false;
                if (string.IsNullOrEmpty(m_sExtensionName))
                    return true;
                if (!ProductExtensionLicence.IsGranted(m_sExtensionName))
                    return false;
                IExtensionConfig ipExtensionConfig = m_ipApplication.FindExtensionByName(m_sExtensionName) as IExtensionConfig;
                return ipExtensionConfig != null && ipExtensionConfig.State == esriExtensionState.esriESEnabled;
            }
        }
    }
}
