// Stand-in for the host's Maps collection (carto): the maps of a document.
using System.Collections.Generic;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("2ECD0753-34C0-4E44-8832-D92004F0CA68")]
    public class MapsClass : IMaps
    {
        private readonly List<IMap> m_maps = new List<IMap>();

        public int Count { get { return m_maps.Count; } }
        public IMap get_Item(int Index) { return m_maps[Index]; }
        IMap IMaps.this[int Index] { get { return get_Item(Index); } }
        public void Add(IMap Map) { m_maps.Add(Map); }
        public IMap Create() { return new MapClass(); }
        public void Remove(IMap Map) { m_maps.Remove(Map); }
        public void RemoveAt(int Index) { m_maps.RemoveAt(Index); }
        public void Reset() { }
    }
}
