// Stand-in for the vendor framework's production editor extension: holds the feature manager.
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Desktop
{
    [ComVisible(true), Guid("570A23BD-BE00-4c86-AB1E-B8D6809BC577"), ProgId("esriProductionDesktop.PLTSEditor")]
    public class PLTSEditorClass : IExtension, IPLTSEditor
    {
        private readonly FeatureManagerClass m_featureManager = new FeatureManagerClass();

        public string Name { get { return "PLTS Editor"; } }
        public void Startup(ref object initializationData) { }
        public void Shutdown() { }
        public IFeatureManager FeatureManager { get { return m_featureManager; } }
    }
}
