// Stand-in for the vendor product catalog's entry type: a named type of an AOI or product.
namespace ESRI.Production.Engine
{
    public class PCatEntryTypeClass : IPCatEntryType
    {
        public PCatEntryTypeClass(string sName)
        {
            Name = sName;
        }

        public string Name { get; private set; }
    }
}
