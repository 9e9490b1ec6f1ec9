/*
 * COM interface of the chart panel wizard. Initialize takes the application, the parent window
 * handle, the new instance's metadata and the product's entry properties.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Framework;

namespace ESRI.Production.Nautical.Dialogs
{
    /// <summary>
    /// The new instance (chart panel) wizard.
    /// </summary>
    [Guid("203C6304-6DC6-49BE-A225-7681A3DEC50A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INewInstanceWizard
    {
        INauticalEntryProperties NauticalEntryProperties { get; }
        /// <summary>
        /// The chart panel page calls this before DoModal and ignores the returned bool.
        /// </summary>
        bool Initialize(AppRef ipApp, int hWnd, INauticalMetadata ipNewInstanceMetadata, INauticalEntryProperties ipNauticalEntryProperties);
        void ResetCancelled();
    }
}
