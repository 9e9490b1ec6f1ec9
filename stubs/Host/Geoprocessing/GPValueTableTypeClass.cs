// Stand-in for the host's GPValueTableType coclass (geoprocessing): the data type of table parameters,
// its columns' types and names; its values are GPValueTables with those columns.
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Geoprocessing
{
    [ComVisible(true), Guid("0E2A4C6F-8B1D-4FDF-9B6D-2A4C6F8B0DFB")]
    public class GPValueTableTypeClass : IGPValueTableType, IGPDataType
    {
        private readonly List<IGPDataType> m_types = new List<IGPDataType>();
        private readonly List<string> m_names = new List<string>();

        public void AddDataType(IGPDataType DataType, string Name, int Width, IGPDomain Domain)
        {
            m_types.Add(DataType);
            m_names.Add(Name);
        }

        public string Name { get { return "GPValueTableType"; } }
        public string DisplayName { get { return string.Join(", ", m_names); } }

        public IGPValue CreateValue(string text)
        {
            GPValueTableClass v = new GPValueTableClass();
            foreach (IGPDataType t in m_types) v.AddDataType(t);
            v.SetAsText(text);
            return v;
        }
    }
}
