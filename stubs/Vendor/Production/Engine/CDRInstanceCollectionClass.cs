// Stand-in for the vendor framework's collection of CDR instances (the charts a production database maintains).
using System.Collections.Generic;

namespace ESRI.Production.Engine
{
    public class CDRInstanceCollectionClass : ICDRInstanceCollection
    {
        private readonly List<ICDRInstance> m_instances = new List<ICDRInstance>();

        public int Count { get { return m_instances.Count; } }

        public ICDRInstance Item(int Index) { return m_instances[Index]; }

        public void Add(ICDRInstance ipInstance) { m_instances.Add(ipInstance); }
    }
}
