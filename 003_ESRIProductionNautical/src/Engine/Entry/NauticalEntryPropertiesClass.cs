using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The entry properties the wizards share: set by whoever starts a wizard, filled in by its
    /// pages. The AOI set and the extraction queries stay null until a page makes them.
    /// </summary>
    [ComVisible(true), Guid("502305FF-D465-4B5D-99E6-BC86925FBB35"), ClassInterface(ClassInterfaceType.None)]
    public class NauticalEntryPropertiesClass : INauticalEntryProperties
    {
        public IPCatEntry PCatEntry { get; set; }
        public IProductLibrary ProductLibrary { get; set; }
        public INauticalMetadata Metadata { get; set; }
        public nauticalActiveWizardType ActiveWizardType { get; set; }
        public ISet NauticalAOISet { get; set; }
        public ISet ExtractionQueries { get; set; }
        public IBandCollection ScaleBands { get; set; }
        public bool PostponeDBCreation { get; set; }
    }
}
