// Stand-in for the host's GPCodedValueDomain coclass (geoprocessing): the values a parameter may take, with names.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Geoprocessing
{
    /// <summary>
    /// Holds code values with their names in insertion order, read back by position.
    /// </summary>
    [ComVisible(true), Guid("9D1F3B5E-7A0C-4ECE-8A5C-1F3B5E7A9CEA")]
    public class GPCodedValueDomainClass : IGPCodedValueDomain, IGPDomain
    {
        private readonly List<KeyValuePair<IGPValue, string>> m_codes = new List<KeyValuePair<IGPValue, string>>();

        public int CodeCount { get { return m_codes.Count; } }
        public IGPValue get_Value(int Index) { return m_codes[Index].Key; }
        public string get_Name(int Index) { return m_codes[Index].Value; }
        public void AddCode(IGPValue Value, string Name) { m_codes.Add(new KeyValuePair<IGPValue, string>(Value, Name)); }
    }
}
