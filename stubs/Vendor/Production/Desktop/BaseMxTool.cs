// Stand-in for the vendor framework's BaseMxTool base class: a map-view tool enabled only while every product
// extension it was tied to (AddLicensedExtension) is licensed and enabled in the application (the licence is never
// granted, see ProductExtensionLicence).
using System.Collections.Generic;
using ESRI.ArcGIS.ADF.BaseClasses;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Desktop
{
    public abstract class BaseMxTool : BaseTool
    {
        private readonly List<string> m_lstLicensedExtensions = new List<string>();
        private IApplication m_ipApplication;

        protected BaseMxTool()
        {
        }

        protected void AddLicensedExtension(string sExtensionName)
        {
            m_lstLicensedExtensions.Add(sExtensionName);
        }

        public override void OnCreate(object hook)
        {
            m_ipApplication = hook as IApplication;
        }

        public override bool Enabled
        {
            get
            {
                if (m_ipApplication == null)
                    return false;
                foreach (string sExtensionName in m_lstLicensedExtensions)
                {
                    if (!ProductExtensionLicence.IsGranted(sExtensionName))
                        return false;
                    IExtensionConfig ipExtensionConfig = m_ipApplication.FindExtensionByName(sExtensionName) as IExtensionConfig;
                    if (ipExtensionConfig == null || ipExtensionConfig.State != esriExtensionState.esriESEnabled)
                        return false;
                }
                return true;
            }
        }
    }
}
