// Stand-in for the vendor's product catalog class version: the current version of a product class.
namespace ESRI.Production.Engine
{
    public class PCatClassVersionClass : IPCatClassVersion
    {
        public PCatClassVersionClass(string sName)
        {
            Name = sName;
        }

        public string Name { get; private set; }
    }
}
