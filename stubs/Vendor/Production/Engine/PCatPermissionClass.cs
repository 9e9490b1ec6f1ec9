// Stand-in for the vendor's product catalog permission of a user on an entry.
namespace ESRI.Production.Engine
{
    public class PCatPermissionClass : IPCatPermission
    {
        public PCatPermissionClass(pcatPermissionLevel ePermission)
        {
            Permission = ePermission;
        }

        public pcatPermissionLevel Permission { get; private set; }
    }
}
