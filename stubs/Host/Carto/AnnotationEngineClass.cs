// Stand-in for the host's standard label engine (carto): its name and the CLSID of the label-class
// properties it works with (LabelEngineLayerProperties).
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("7F7178B4-DEC6-4407-967A-69D2C3839FEB")]
    public class AnnotationEngineClass : IAnnotationEngine, IOverposterProperties
    {
        public string Name { get { return "Standard Label Engine"; } }

        public UID FeatureLayerPropertiesID
        {
            get { UID u = new UIDClass(); u.Value = typeof(LabelEngineLayerPropertiesClass).GUID.ToString("B").ToUpperInvariant(); return u; }
        }
    }
}
