// Stand-in for the vendor framework's production framework extension ("Production Framework"): holds the product
// library the application works with. Its licence is a product licence, which the licence stand-in refuses, so its
// state stays unavailable; the product library is there all the same.
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Engine
{
    public class FrameworkExtensionClass : IExtension, IExtensionConfig, IFrameworkExtension
    {
        public FrameworkExtensionClass(IProductLibrary ipProductLibrary)
        {
            ProductLibrary = ipProductLibrary;
        }

        public string Name { get { return "Production Framework"; } }
        public void Startup(ref object initializationData) { }
        public void Shutdown() { }

        public string ProductName { get { return Name; } }
        public string Description { get { return "Production framework"; } }

        /// <summary>Enabling needs the product licence, which is refused: the state stays unavailable.</summary>
        public esriExtensionState State
        {
            get { return esriExtensionState.esriESUnavailable; }
            set { }
        }

        public IProductLibrary ProductLibrary { get; set; }

        public IArcApplicationProperties ApplicationProperties
        {
            get { return new ArcApplicationPropertiesClass(); }
        }

        /// <summary>The production databases the application works with.</summary>
        public IProductionDataManager ProductionDataManager { get { return m_ipProductionDataManager; } }
        private readonly IProductionDataManager m_ipProductionDataManager = new ProductionDataManagerClass();
    }
}
