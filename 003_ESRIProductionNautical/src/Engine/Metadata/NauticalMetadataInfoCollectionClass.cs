using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The stored versions of a product, read one after the other; Next gives null past the last.
    /// </summary>
    [ComVisible(true), Guid("450C9114-004A-4ED8-BD4B-E4D21BAAD503"), ClassInterface(ClassInterfaceType.None)]
    public class NauticalMetadataInfoCollectionClass : INauticalMetadataInfoCollection
    {
        private readonly List<INauticalMetadataInfo> m_lstInfos;
        private int m_iNext;

        public NauticalMetadataInfoCollectionClass(List<INauticalMetadataInfo> lstInfos)
        {
            m_lstInfos = lstInfos;
        }

        public int Count
        {
            get { return m_lstInfos.Count; }
        }

        public INauticalMetadataInfo Next()
        {
            return m_iNext < m_lstInfos.Count ? m_lstInfos[m_iNext++] : null;
        }

        public void Reset()
        {
            m_iNext = 0;
        }
    }
}
