// Stand-in for the host's GPFunctionName coclass (geoprocessing): the name of a tool of a function
// factory; opening it gives the factory's function.
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Geoprocessing
{
    [ComVisible(true), Guid("2A4C6E8B-0D3F-4B1B-9D8F-4C6E8B0D2F1D")]
    public class GPFunctionNameClass : IGPName, IName
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public IGPFunctionFactory Factory { get; set; }

        public string NameString
        {
            get { return Name; }
            set { Name = value; }
        }

        public object Open()
        {
            return Factory != null ? Factory.GetFunction(Name) : null;
        }
    }
}
