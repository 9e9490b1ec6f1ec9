// Stand-in for the vendor framework's product library tree node helpers: whether the current user may edit an entry.
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;

namespace ESRI.Production.Desktop
{
    public static class PNTreeNodeUtils
    {
        /// <summary>An entry is editable by the library's administrator, or by a user whose permission on it is not read-only.</summary>
        public static bool IsEditable(IPCatEntry ipPCatEntry)
        {
            IExtensionManager ipExtensions = new ArcApplicationPropertiesClass().ExtensionManager;
            IFrameworkExtension ipFramework = ipExtensions == null ? null : ipExtensions.FindExtension("Production Framework") as IFrameworkExtension;
            if (ipFramework == null || ipFramework.ProductLibrary == null)
                return false;
            IPCatEnvironment ipPCat = ipFramework.ProductLibrary.FindComponentByName("PCatEnvironment") as IPCatEnvironment;
            if (ipPCat == null)
                return false;
            if (ipPCat.IsAdministrator)
                return true;
            IPLEnvironment ipPL = ipFramework.ProductLibrary.FindComponentByName("PLEnvironment") as IPLEnvironment;
            ICKBUser ipUser = ipPL == null ? null : ipPL.CurrentUser;
            IPCatPermission ipPermission = ipUser == null ? null : ipPCat.PCatPermissionManager.GetPermissionByUserAndEntryRecursive(ipUser, ipPCatEntry);
            return ipPermission != null && ipPermission.Permission != pcatPermissionLevel.pcatPermissionReadOnly;
        }
    }
}
