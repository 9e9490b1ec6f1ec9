using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Indexes existing navaid components, systems and association rows by client key and by gfid,
    /// and builds component-system links lazily on first lookup.
    /// </summary>
    internal class ExistingNavaids
    {
        private Dictionary<string, AIXM45PreExistingFeature> _existingComponentByClientKey = new Dictionary<string, AIXM45PreExistingFeature>();
        private Dictionary<string, AIXM45PreExistingFeature> _existingComponentByGuid = new Dictionary<string, AIXM45PreExistingFeature>();
        private Dictionary<string, AIXM45PreExistingFeature> _existingSystemByClientKey = new Dictionary<string, AIXM45PreExistingFeature>();
        private Dictionary<string, AIXM45PreExistingFeature> _existingSystemByGuid = new Dictionary<string, AIXM45PreExistingFeature>();

        private List<AIXM45PreExistingFeature> _components = new List<AIXM45PreExistingFeature>();
        private List<AIXM45PreExistingFeature> _associations = new List<AIXM45PreExistingFeature>();
        private List<AIXM45PreExistingFeature> _systems = new List<AIXM45PreExistingFeature>();
        private Dictionary<string, List<AIXM45PreExistingFeature>> _componentsBySystemGuid = new Dictionary<string,List<AIXM45PreExistingFeature>>();
        private Dictionary<string, List<AIXM45PreExistingFeature>> _systemsByComponentGuid = new Dictionary<string, List<AIXM45PreExistingFeature>>();


        public ExistingNavaids()
        {
        }

        /// <summary>
        /// finds navaid component in dictionary using supplied clientkey
        /// </summary>
        /// <param name="clientKey"></param>
        /// <returns></returns>
        public AIXM45PreExistingFeature ExistingComponentByClientKey(string clientKey)
        {
            return GetValue(_existingComponentByClientKey, clientKey);
        }

        /// <summary>
        /// finds navaid component in dictionary using supplied gfid
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public AIXM45PreExistingFeature ExistingComponentByGfid(string guid)
        {
            return GetValue(_existingComponentByGuid, guid);
        }

        /// <summary>
        /// finds navaid system in dictionary using supplied clientkey
        /// </summary>
        /// <param name="clientKey"></param>
        /// <returns></returns>
        public AIXM45PreExistingFeature ExistingSystemByClientKey(string clientKey)
        {
            return GetValue(_existingSystemByClientKey, clientKey);
        }

        /// <summary>
        /// finds navaid system in dictionary using supplied gfid
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public AIXM45PreExistingFeature ExistingSystemByGfid(string guid)
        {
            return GetValue(_existingSystemByGuid, guid);
        }


        // This is by table, so these map the gfid to the clientKey
        public void AddComponents(IEnumerable<AIXM45PreExistingFeature> components)
        {
            _components.AddRange(components);
            // This loops over the whole accumulated list, not just the new batch, so repeated
            // calls rewrite earlier entries; with duplicate keys the last one wins.
            foreach (AIXM45PreExistingFeature component in _components)
            {
                _existingComponentByClientKey[component.ClientKey] = _existingComponentByGuid[component.GFID] = component; //NB - this will collapse duplicates but is still stable - e.g. if there are three existing components with client key 3 (shouldn't happen, but there are duplicates)
            }
        }
        // This is by table, so these map the gfid to the clientKey
        public void AddSystems(IEnumerable<AIXM45PreExistingFeature> systems)
        {
            _systems.AddRange(systems);
            foreach (AIXM45PreExistingFeature component in _systems)
            {
                _existingSystemByClientKey[component.ClientKey] = _existingSystemByGuid[component.GFID] = component;
            }
        }

        /// <summary>
        /// add associations by ClientKey (component)->GUID (sys) 
        /// and
        /// ClientKey (sys)->GUID (component)
        /// </summary>
        /// <param name="associations"></param>
        public void AddAssociations(IEnumerable<AIXM45PreExistingFeature> associations)
        {
            _associations.AddRange(associations);
        }


        /// <summary>
        /// returns a list of components associated with the navaid id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IEnumerable<AIXM45PreExistingFeature> GetAssociatedComponents(string id)
        {
            // The link maps are built only once, on first use, so anything added after the first
            // lookup never appears in them unless both maps are still empty.
            if (_componentsBySystemGuid.Count == 0)
                ConnectNavaids();

            // The id can be either a client key or a gfid; a client-key match is tried first, and
            // anything else is treated as a gfid.
            var sysGfid = _existingSystemByClientKey.ContainsKey(id) ? _existingSystemByClientKey[id].GFID : id; //if it's a clientKey, get the gfid
            return _componentsBySystemGuid.ContainsKey(sysGfid) ? _componentsBySystemGuid[sysGfid] : new List<AIXM45PreExistingFeature>();
        }

        /// <summary>
        /// returns a list of systems associated with the navaid id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IEnumerable<AIXM45PreExistingFeature> GetAssociatedSystems(string id)
        {
            if (_systemsByComponentGuid.Count == 0)
                ConnectNavaids();

            var compGfid = _existingComponentByClientKey.ContainsKey(id) ? _existingComponentByClientKey[id].GFID : id; //if it's a clientKey, get the gfid
            return _systemsByComponentGuid.ContainsKey(compGfid) ? _systemsByComponentGuid[compGfid] : new List<AIXM45PreExistingFeature>();
        }

        /// <summary>
        /// connects navaids
        /// </summary>
        private void ConnectNavaids()
        {
            //build up _components of systems (nav at this level)
            foreach (var system in _systems)
            {
                _componentsBySystemGuid[system.GFID] = new List<AIXM45PreExistingFeature>();
                // An association row stores the system gfid in GFID and the component gfid in
                // ClientKey, so each side is matched on that field.
                foreach (var component in _associations.Where(n => n.GFID == system.GFID)) //NB - in this method, _associations is actually association per association table row, whereas under normal circumstances should be a list of associations (systems) per clientKey (component)
                {
                    // Association rows that point to a component not in the index are skipped
                    // rather than causing a failure.
                    if (_existingComponentByGuid.ContainsKey(component.ClientKey)) //should always contain but other side has happened to be missing before so this is a safeguard
                        _componentsBySystemGuid[system.GFID].Add(_existingComponentByGuid[component.ClientKey]); 
                }
            }

            //build up _systems of components
            foreach (var component in _components)
            {
                _systemsByComponentGuid[component.GFID] = new List<AIXM45PreExistingFeature>();
                foreach (var system in _associations.Where(n => n.ClientKey == component.GFID)) //NB - again this is actually ClientKey (component) -> GUID (sys) which is the opposite of what's expected
                {
                    // Association rows that point to a system not in the index are skipped
                    // rather than causing a failure.
                    if (_existingSystemByGuid.ContainsKey(system.GFID))
                        _systemsByComponentGuid[component.GFID].Add(_existingSystemByGuid[system.GFID]);
                }
            }

        }

        private AIXM45PreExistingFeature GetValue(Dictionary<string, AIXM45PreExistingFeature> dic, string id)
        {
            return dic.ContainsKey(id) ? dic[id] : null;
        }

        public Dictionary<string, string> GetAllAssociations()
        {
            Dictionary<string, string> retVal = new Dictionary<string, string>();
            foreach (var assoc in _associations)
            {
                // Maps component gfid to system gfid; a component with several systems keeps only
                // its last association.
                retVal[assoc.ClientKey] = assoc.GFID; //is the reverse, but used to test against previously existing navaid system connections
            }
            return retVal;
        }
    }
}
