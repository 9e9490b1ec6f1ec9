/*
 * Holds a fixed snapshot of metadata objects and hands them out through a forward cursor: Next
 * returns each in turn and then null, and Reset rewinds to the first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// A list of metadata read one after the other; Next gives null past the last.
    /// </summary>
    [ComVisible(true), Guid("FE5769E1-00B8-44CD-ADC9-79E7FB44AFE0"), ClassInterface(ClassInterfaceType.None)]
    public class NauticalMetadataCollectionClass : INauticalMetadataCollection
    {
        private readonly List<INauticalMetadata> m_lstMetadata;
        private int m_iNext;

        public NauticalMetadataCollectionClass(IEnumerable<INauticalMetadata> metadata)
        {
            // ToList reads the source once here, so later changes to that enumeration never reach
            // this list.
            m_lstMetadata = metadata.ToList();
        }

        public int Count
        {
            get { return m_lstMetadata.Count; }
        }

        public INauticalMetadata Next()
        {
            // The post-increment returns the current item and then advances; an empty list gives
            // null on the first call.
            return m_iNext < m_lstMetadata.Count ? m_lstMetadata[m_iNext++] : null;
        }

        public void Reset()
        {
            m_iNext = 0;
        }
    }
}
