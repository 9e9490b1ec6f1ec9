// Stand-in for the host's DETable (geodatabase): a table data element, held as its catalog path.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("1B3D5F7C-9E2A-4C46-A8DA-3D5F7C9E1A62")]
    public class DETable : DEFeatureClass
    {
        public override string Type { get { return "Table"; } set { } }
    }
}
