// Stand-in for the vendor's product catalog permission manager. The stand-in library has one user, who administers
// it: that user may read and write every entry.
namespace ESRI.Production.Engine
{
    public class PCatPermissionManagerClass : IPCatPermissionManager
    {
        public IPCatPermission GetPermissionByUserAndEntryRecursive(ICKBUser ipUser, IPCatEntry ipEntry)
        {
            return new PCatPermissionClass(pcatPermissionLevel.pcatPermissionReadWrite);
        }
    }
}
