// Stand-in for the reviewer library's list of results.
using System.Collections.Generic;

namespace ESRI.Reviewer.Public.Engine
{
    public class RevResultEnumClass : IRevResultEnum
    {
        private readonly List<IRevResult> m_results = new List<IRevResult>();
        private int m_position;

        public int Count { get { return m_results.Count; } }

        public void Append(IRevResult pResult)
        {
            m_results.Add(pResult);
        }

        public void Reset()
        {
            m_position = 0;
        }

        public IRevResult Next()
        {
            return m_position < m_results.Count ? m_results[m_position++] : null;
        }
    }
}
