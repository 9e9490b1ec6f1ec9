// Stand-in for the host's StyleGallery coclass interface (Display): "new StyleGallery()" creates a StyleGalleryClass.
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Display;

namespace ESRI.ArcGIS.Framework
{
    [ComImport, Guid("D5208401-2AB6-42DF-89CE-5B8CC320D30F"), CoClass(typeof(StyleGalleryClass))]
    public interface StyleGallery : IStyleGallery { }
}
