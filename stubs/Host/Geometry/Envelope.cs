// Stand-in for the host's Envelope coclass interface (`new Envelope()` makes a EnvelopeClass).
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    [ComImport, Guid("f8f2215b-83b8-4780-8322-0f558e6b2046"), CoClass(typeof(EnvelopeClass))]
    public interface Envelope : IEnvelope
    {
    }
}
