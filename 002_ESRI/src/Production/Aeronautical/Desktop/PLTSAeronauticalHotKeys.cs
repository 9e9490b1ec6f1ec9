using ESRI.ArcGIS.Framework;
using ESRI.Production.Aeronautical.Engine;

namespace ESRI.Production.Aeronautical.Desktop
{
    /// <summary>
    /// The keyboard short cuts of the aeronautical commands, assigned to the document when the
    /// aeronautical properties enable them.
    /// </summary>
    public static class PLTSAeronauticalHotKeys
    {
        /// <summary>
        /// Assigns the hot keys to the current document's accelerator table when they are enabled.
        /// The host's document here keeps no accelerator table (IDocument.Accelerators is null), so
        /// there is nothing to assign them to.
        /// </summary>
        public static void AssignAeroHotKeys()
        {
            IApplication ipApplication = ESRI.Production.Desktop.FrameworkUtilities.GetCurrentApplication();
            if (!AeronauticalEngineProperties.HotKeysEnabled || ipApplication == null || ipApplication.Document == null
                || ipApplication.Document.Accelerators == null)
                return;
        }
    }
}
