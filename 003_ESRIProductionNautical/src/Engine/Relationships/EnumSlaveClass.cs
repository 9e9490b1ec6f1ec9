/*
 * Copies the given slaves into its own list once and walks them with a position that starts at
 * zero; Reset rewinds it for another pass.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// A list of slaves, read with Reset and Next.
    /// </summary>
    [ComVisible(true), Guid("64BEE5B4-AA9B-476D-B5D3-AF4ED882678C"), ClassInterface(ClassInterfaceType.None)]
    public class EnumSlaveClass : IEnumSlave
    {
        private readonly List<ISlave> m_items;
        private int m_iNext;

        public EnumSlaveClass(IEnumerable<ISlave> items)
        {
            m_items = new List<ISlave>(items);
        }

        public void Reset()
        {
            m_iNext = 0;
        }

        public ISlave Next()
        {
            // The position moves only when an item is returned, so every call after the last slave
            // gives null.
            return m_iNext < m_items.Count ? m_items[m_iNext++] : null;
        }
    }
}
