using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// What the product and instance wizards are started on and hand back: the Product Library
    /// entry and library, the metadata of the product (with its instances), the AOIs chosen for
    /// the instances, the extraction queries built for them and the scale bands they come from.
    /// </summary>
    [Guid("12F2DDC3-DD40-418E-818F-A25C1D54980F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INauticalEntryProperties
    {
        IPCatEntry PCatEntry { get; set; }
        IProductLibrary ProductLibrary { get; set; }
        INauticalMetadata Metadata { get; set; }
        nauticalActiveWizardType ActiveWizardType { get; set; }
        ISet NauticalAOISet { get; set; }
        ISet ExtractionQueries { get; set; }
        IBandCollection ScaleBands { get; set; }
        bool PostponeDBCreation { get; set; }
    }
}
