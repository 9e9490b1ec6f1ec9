// Stand-in for the host's version info objects (geodatabase): name, description, dates and family of one
// version of a GdbStore.
using System.Linq;

namespace ESRI.ArcGIS.Geodatabase
{
    /// <summary>
    /// Reads a stored version's fields; parent and children are found by name.
    /// </summary>
    public class GdbVersionInfo : IVersionInfo
    {
        private readonly GdbStore m_store;
        private readonly GdbVersionData m_version;

        public GdbVersionInfo(GdbStore store, GdbVersionData version)
        {
            m_store = store;
            m_version = version;
        }

        public string VersionName { get { return m_version.Name; } }
        public string Description { get { return m_version.Description; } }
        public esriVersionAccess Access { get { return (esriVersionAccess)m_version.Access; } }
        public object Created { get { return m_version.Created; } }
        public object Modified { get { return m_version.Modified; } }

        public IVersionInfo Parent
        {
            get
            {
                GdbVersionData p = m_version.Parent != null ? m_store.FindVersion(m_version.Parent) : null;
                return p != null ? new GdbVersionInfo(m_store, p) : null;
            }
        }

        public IEnumVersionInfo Children
        {
            get { return new GdbVersionEnum(m_store.Versions.Values.Where(v => v.Parent == m_version.Name).Select(v => new GdbVersionInfo(m_store, v))); }
        }

        /// <summary>
        /// Always true, unlike the host, which checks the user.
        /// </summary>
        public bool IsOwner() { return true; }
    }
}
