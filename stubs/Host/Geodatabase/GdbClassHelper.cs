// Stand-in for the host's class helper (geodatabase): what a class extension is started with, the class it belongs to.
namespace ESRI.ArcGIS.Geodatabase
{
    public class GdbClassHelper : IClassHelper
    {
        public GdbClassHelper(IClass owner)
        {
            Class = owner;
        }

        public IClass Class { get; private set; }
    }
}
