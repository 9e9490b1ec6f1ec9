// Stand-in for the vendor framework's PLTSBaseMxCommand base class: a map-view command bound to a product extension.
// Registered in the MxCommands category for every derived command that has no registration function of its own.
using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.ADF.CATIDs;

namespace ESRI.Production.Desktop
{
    public abstract class PLTSBaseMxCommand : PLTSBaseCommand
    {
        [ComRegisterFunction]
        [ComVisible(false)]
        static void RegisterFunction(Type registerType)
        {
            MxCommands.Register(string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID));
        }

        [ComUnregisterFunction]
        [ComVisible(false)]
        static void UnregisterFunction(Type registerType)
        {
            MxCommands.Unregister(string.Format("HKEY_CLASSES_ROOT\\CLSID\\{{{0}}}", registerType.GUID));
        }

        protected PLTSBaseMxCommand(string sProductName, string sExtensionName) : base(sProductName, sExtensionName)
        {
        }

        /// <summary>A command bound to no product extension.</summary>
        protected PLTSBaseMxCommand() : base(null, null)
        {
        }
    }
}
