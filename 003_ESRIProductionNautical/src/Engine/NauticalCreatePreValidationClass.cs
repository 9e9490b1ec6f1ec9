using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.GeoDatabaseDistributed;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Pre-creation checks: an instance's database is a replica of the production database (CDR)
    /// named after the instance, so a replica of that name must not exist there yet.
    /// </summary>
    [ComVisible(true), Guid("C6769B34-8294-4DBC-9E17-07AD642CB818"), ClassInterface(ClassInterfaceType.None)]
    public class NauticalCreatePreValidationClass : INauticalCreatePreValidation
    {
        private IPropertyManager m_ipPropertyManager;
        private IProductLibrary m_ipProductLibrary;

        public void Initialize(IPropertyManager ipPropertyManager, IProductLibrary ipProductLibrary)
        {
            m_ipPropertyManager = ipPropertyManager;
            m_ipProductLibrary = ipProductLibrary;
        }

        /// <summary>Whether the workspace has a replica of that name (its name without owner).</summary>
        public bool DoesReplicaAlreadyExist(string sReplicaName, IWorkspace ipWorkspace)
        {
            if (ipWorkspace == null || string.IsNullOrEmpty(sReplicaName))
            {
                return false;
            }
            GeoDataServerClass ipGeoDataServer = new GeoDataServerClass();
            ((IGeoDataServerInit)ipGeoDataServer).InitWithWorkspace(ipWorkspace);
            IGPReplicas ipReplicas = ((IGeoDataServer)ipGeoDataServer).Replicas;
            for (int i = 0; i < ipReplicas.Count; i++)
            {
                string sName = ipReplicas.get_Element(i).Name;
                sName = sName.Substring(sName.LastIndexOf('.') + 1);
                if (string.Equals(sName, sReplicaName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
