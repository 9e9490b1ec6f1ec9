/*
 * A COM-creatable holder for an AOI feature, whether its data is used, and the instance it belongs
 * to.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Nautical
{
    [ComVisible(true), Guid("EA053F19-C7A4-4967-863C-912BDD67FC49"), ClassInterface(ClassInterfaceType.None)]
    public class NauticalAOIClass : INauticalAOI
    {
        public IFeature Feature { get; set; }
        public bool UseData { get; set; }
        public string PCatInstanceID { get; set; }
    }
}
