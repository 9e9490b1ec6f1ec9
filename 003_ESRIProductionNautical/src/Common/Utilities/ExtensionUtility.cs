using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using System;

namespace ESRI.Production.Nautical.Common.Utilities
{
    /// <summary>
    /// Provides utility methods working with ArcObjects extensions.
    /// </summary>
    public static class ExtensionUtility
    {
        /// <summary>
        /// Verifies if the extension is enabled in the arcmap application..
        /// </summary>
        public static bool IsExtensionEnabled(Type extensionType, IApplication application)
        {
            // The extension is looked up by the CLSID of its type, so extensionType must carry the
            // same GUID the extension was registered under.
            UIDClass uid = new UIDClass();
            uid.Value = extensionType.GUID.ToString("B");
            IExtension extension = application.FindExtensionByCLSID((ESRI.ArcGIS.esriSystem.UID)uid);
            // A missing extension, or one without IExtensionConfig, counts as not enabled.
            if (extension is IExtensionConfig)
                return ((IExtensionConfig)extension).State == esriExtensionState.esriESEnabled;

            return false;
        }
    }
}
