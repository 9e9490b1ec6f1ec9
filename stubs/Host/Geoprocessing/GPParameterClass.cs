// Stand-in for the host's GPParameter coclass (geoprocessing): a tool parameter with its data type,
// value, direction and domain.
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Geoprocessing
{
    [ComVisible(true), Guid("8C0E2A4D-6F9B-4DBD-9F4B-0E2A4D6F8BD9")]
    public class GPParameterClass : IGPParameter, IGPParameter3, IGPParameterEdit3
    {
        private IGPValue m_value;

        public string Name { get; set; }
        public string DisplayName { get; set; }
        public IGPDataType DataType { get; set; }
        public esriGPParameterDirection Direction { get; set; }
        public esriGPParameterType ParameterType { get; set; }
        public bool Enabled { get; set; }
        public IGPDomain Domain { get; set; }

        /// <summary>True once the value was set after the first time (a user or caller changed it).</summary>
        public bool Altered { get; set; }

        public IGPValue Value
        {
            get { return m_value; }
            set
            {
                if (m_value != null) Altered = true;
                m_value = value;
            }
        }
    }
}
