// Stand-in for the vendor product catalog's entries: a series (an entry of that level of the catalog tree).
namespace ESRI.Production.Engine
{
    public class PCatSeriesEntryClass : PCatEntryClass, IPCatSeries
    {
        public PCatSeriesEntryClass(string sName, IPCatID ipPCatID, PCatEntryClass pParent)
            : base(pcatEntryLevel.pcatEntryLevelSeries, sName, ipPCatID, pParent)
        {
        }
    }
}
