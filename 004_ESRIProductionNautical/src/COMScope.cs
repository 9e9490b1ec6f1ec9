/*
 * Owns one COM reference. The constructor and Reset take it from the caller's variable and set
 * that variable to default. Dispose frees it with Marshal.FinalReleaseComObject, and Release hands
 * it back without freeing it.
 */
using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class COMScope<T> : IDisposable
    {
        private T m_ipInterface;

        public COMScope(ref T ipInterface)
        {
            m_ipInterface = ipInterface;
            ipInterface = default(T);
        }

        public T Interface
        {
            get { return m_ipInterface; }
        }

        public void Reset(ref T ipInterface)
        {
            // Frees the object already held before taking the new one, so the old reference is not
            // left alive.
            Dispose();
            m_ipInterface = ipInterface;
            ipInterface = default(T);
        }

        public T Release()
        {
            T ipInterface = m_ipInterface;
            m_ipInterface = default(T);
            return ipInterface;
        }

        public void Dispose()
        {
            if (m_ipInterface != null)
            {
                Marshal.FinalReleaseComObject(m_ipInterface);
                m_ipInterface = default(T);
            }
        }

    }
}
