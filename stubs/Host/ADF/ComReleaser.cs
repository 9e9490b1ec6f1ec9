// Stand-in for the host's ComReleaser (ADF): releases the COM objects it manages when disposed. The
// stand-in's objects are managed, so releasing is a no-op; a managed cursor is still let go.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.ADF
{
    public class ComReleaser : IDisposable
    {
        private readonly List<object> m_objects = new List<object>();

        public void ManageLifetime(object o) { if (o != null) m_objects.Add(o); }

        public void Dispose()
        {
            foreach (object o in m_objects)
                if (o is IDisposable) ((IDisposable)o).Dispose();
            m_objects.Clear();
        }
    }
}
