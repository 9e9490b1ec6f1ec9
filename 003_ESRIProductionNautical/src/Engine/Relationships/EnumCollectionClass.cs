/*
 * Keeps collections in the order they are added and hands them out by zero-based index. An index
 * out of range throws from the underlying list, and the same collection can be added twice.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// A list of collections.
    /// </summary>
    [ComVisible(true), Guid("829FC8FE-B5EF-4E92-84D9-FBC22F5FDF12"), ClassInterface(ClassInterfaceType.None)]
    public class EnumCollectionClass : IEnumCollection
    {
        private readonly List<ICollection> m_items = new List<ICollection>();

        public int Count
        {
            get { return m_items.Count; }
        }

        public ICollection get_Collection(int lIndex)
        {
            return m_items[lIndex];
        }

        public void Add(ICollection ipCollection)
        {
            m_items.Add(ipCollection);
        }
    }
}
