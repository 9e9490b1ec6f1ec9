// Stand-in for the vendor framework's PLTSBaseGxCommand base class: a catalog-view command bound to a product extension.
// Registered in the GxCommands category for every derived command that has no registration function of its own.
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;

namespace ESRI.Production.Desktop
{
    public abstract class PLTSBaseGxCommand : PLTSBaseCommand
    {
        [ComRegisterFunction]
        [ComVisible(false)]
        static void RegisterFunction(Type registerType)
        {
            GxCommands.Register(string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID));
        }

        [ComUnregisterFunction]
        [ComVisible(false)]
        static void UnregisterFunction(Type registerType)
        {
            GxCommands.Unregister(string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID));
        }

        protected PLTSBaseGxCommand(string sProductName, string sExtensionName) : base(sProductName, sExtensionName)
        {
        }

        /// <summary>A command bound to no product extension.</summary>
        protected PLTSBaseGxCommand() : base(null, null)
        {
        }
    }
}
