// Stand-in for the vendor framework's annotation process collection: the steps run, in order, on each annotation
// feature after it is created.
using System.Collections.Generic;

namespace ESRI.Production.Engine
{
    public class AnnotationProcessCollectionClass : IAnnotationProcessCollection
    {
        private readonly List<IAnnotationPostProcess> m_processes = new List<IAnnotationPostProcess>();

        public int Count { get { return m_processes.Count; } }

        public IAnnotationPostProcess Item(int Index)
        {
            return m_processes[Index];
        }

        public void Add(IAnnotationPostProcess ipProcess)
        {
            m_processes.Add(ipProcess);
        }
    }
}
