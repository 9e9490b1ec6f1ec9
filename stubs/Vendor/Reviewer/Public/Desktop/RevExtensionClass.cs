// Stand-in for the reviewer library's desktop extension of the application: its engine extension (the session in
// use) and the display properties of its reviewer table. It goes by the name the production framework gives the
// reviewer extension.
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;

namespace ESRI.Reviewer.Public.Desktop
{
    public class RevExtensionClass : IExtension, IRevExtension
    {
        private readonly RevEngineExtensionClass m_engineExtension = new RevEngineExtensionClass();
        private readonly RevTableGUIPropertiesClass m_tableGUIProperties = new RevTableGUIPropertiesClass();

        public string Name { get { return new ProductionConstantsClass().DataReviewerExtensionName; } }
        public void Startup(ref object initializationData) { }
        public void Shutdown() { }

        public IRevEngineExtension RevEngineExtension { get { return m_engineExtension; } }
        public IRevTableGUIProperties RevTableGUIProperties { get { return m_tableGUIProperties; } }
    }
}
