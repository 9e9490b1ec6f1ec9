// Stand-in for the vendor product catalog's entries: a product class (an entry of that level of the catalog tree).
namespace ESRI.Production.Engine
{
    public class PCatClassEntryClass : PCatEntryClass, IPCatClass
    {
        public PCatClassEntryClass(string sName, IPCatID ipPCatID, PCatEntryClass pParent)
            : base(pcatEntryLevel.pcatEntryLevelClass, sName, ipPCatID, pParent)
        {
        }
    }
}
