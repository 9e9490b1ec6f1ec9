// Stand-in for the vendor product catalog's entries: a solution (an entry of that level of the catalog tree).
namespace ESRI.Production.Engine
{
    public class PCatSolutionEntryClass : PCatEntryClass, IPCatSolution
    {
        public PCatSolutionEntryClass(string sName, IPCatID ipPCatID, PCatEntryClass pParent)
            : base(pcatEntryLevel.pcatEntryLevelSolution, sName, ipPCatID, pParent)
        {
        }
    }
}
