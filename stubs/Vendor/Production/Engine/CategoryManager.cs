// Stand-in for the vendor framework's component category manager: hands on to the host's in-memory category
// record (ESRI.ArcGIS.ADF.ComponentRegistry), with a category named by its CATID ("{GUID}").
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.ADF;

namespace ESRI.Production.Engine
{
    public static class CategoryManager
    {
        private static readonly Dictionary<Guid, string> s_names = new Dictionary<Guid, string>();

        public static void AddComponentCategory(Guid catid, string name)
        {
            lock (s_names) { s_names[catid] = name; }
        }

        public static void RemoveComponentCategory(Guid catid)
        {
            lock (s_names) { s_names.Remove(catid); }
        }

        public static void AddClassToComponentCategory(Guid clsid, Guid catid)
        {
            ComponentRegistry.Register(CategoryKey(catid), clsid.ToString("B"));
        }

        public static void RemoveClassFromComponentCategory(Guid clsid, Guid catid)
        {
            ComponentRegistry.Unregister(CategoryKey(catid), clsid.ToString("B"));
        }

        /// <summary>The class IDs registered in the category, as Guid.</summary>
        public static IComponentCategoryEnum GetCLSIDsInCategory(Guid catid)
        {
            List<object> clsids = new List<object>();
            foreach (string clsid in ComponentRegistry.ClassesIn(CategoryKey(catid)))
                clsids.Add(new Guid(clsid));
            return new ComponentCategoryEnum(clsids);
        }

        private static string CategoryKey(Guid catid)
        {
            return catid.ToString("B").ToUpperInvariant();
        }

        private class ComponentCategoryEnum : IComponentCategoryEnum
        {
            private readonly List<object> m_items;
            private int m_index = -1;

            public ComponentCategoryEnum(List<object> items) { m_items = items; }

            public Guid Current { get { return (m_index >= 0 && m_index < m_items.Count) ? (Guid)m_items[m_index] : Guid.Empty; } }

            public bool MoveNext() { return ++m_index < m_items.Count; }

            public void Reset() { m_index = -1; }
        }
    }
}
