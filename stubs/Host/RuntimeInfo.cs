// Stand-in for the host's RuntimeInfo (runtime binding): the product and version of a runtime bound to.
namespace ESRI.ArcGIS
{
    public class RuntimeInfo
    {
        public ProductCode Product { get; set; }
        public string Version { get; set; }
    }
}
