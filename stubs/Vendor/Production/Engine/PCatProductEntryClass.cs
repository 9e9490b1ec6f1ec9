// Stand-in for the vendor product catalog's entries: a product (an entry of that level of the catalog tree).
namespace ESRI.Production.Engine
{
    public class PCatProductEntryClass : PCatEntryClass, IPCatProduct
    {
        public PCatProductEntryClass(string sName, IPCatID ipPCatID, PCatEntryClass pParent)
            : base(pcatEntryLevel.pcatEntryLevelProduct, sName, ipPCatID, pParent)
        {
        }
    }
}
