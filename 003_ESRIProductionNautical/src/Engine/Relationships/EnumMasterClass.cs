/*
 * Copies the given masters into its own list once and walks them with a position that starts at
 * zero; Reset rewinds it so the list can be read again.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// A list of masters, read with Reset and Next.
    /// </summary>
    [ComVisible(true), Guid("865B767B-D303-476E-B7A1-E202420BA69C"), ClassInterface(ClassInterfaceType.None)]
    public class EnumMasterClass : IEnumMaster
    {
        private readonly List<IMaster> m_items;
        private int m_iNext;

        public EnumMasterClass(IEnumerable<IMaster> items)
        {
            m_items = new List<IMaster>(items);
        }

        public void Reset()
        {
            m_iNext = 0;
        }

        public IMaster Next()
        {
            // The position moves only when an item is returned, so calls past the end keep giving
            // null.
            return m_iNext < m_items.Count ? m_items[m_iNext++] : null;
        }
    }
}
