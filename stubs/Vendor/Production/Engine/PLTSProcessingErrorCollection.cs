// Stand-in for the vendor framework's list of processing errors: the messages of the items that failed.
using System.Collections.Generic;

namespace ESRI.Production.Engine
{
    public class PLTSProcessingErrorCollection : IPLTSProcessingErrorCollection
    {
        private readonly List<string> m_errors = new List<string>();

        public int Count { get { return m_errors.Count; } }

        public void Add(string sMessage)
        {
            m_errors.Add(sMessage);
        }
    }
}
