// Stand-in for the vendor framework's component manager of a product environment: finds the environment's
// components by name.
namespace ESRI.Production.Engine
{
    public class ComponentManagerClass : IComponentManager
    {
        private readonly IProductEnvironment m_ipEnvironment;

        public ComponentManagerClass(IProductEnvironment ipEnvironment)
        {
            m_ipEnvironment = ipEnvironment;
        }

        public object FindComponentByName(string sName)
        {
            return m_ipEnvironment.FindComponentByName(sName);
        }
    }
}
