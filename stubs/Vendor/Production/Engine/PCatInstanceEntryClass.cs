// Stand-in for the vendor product catalog's entries: an instance (an entry of that level of the catalog tree).
namespace ESRI.Production.Engine
{
    public class PCatInstanceEntryClass : PCatEntryClass, IPCatInstance
    {
        public PCatInstanceEntryClass(string sName, IPCatID ipPCatID, PCatEntryClass pParent)
            : base(pcatEntryLevel.pcatEntryLevelInstance, sName, ipPCatID, pParent)
        {
        }

        /// <summary>The instance's spatial reference: that of its first AOI.</summary>
        IPCatSpatialReference IPCatInstance.SpatialReference { get { return InstanceSpatialReference; } }
    }
}
