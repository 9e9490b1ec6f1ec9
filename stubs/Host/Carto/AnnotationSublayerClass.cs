// Stand-in for the host's annotation sublayer (carto): one annotation class of an annotation layer.
namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("9A91E314-010A-458D-9B56-FA3D73262BA4")]
    public class AnnotationSublayerClass : LayerBase, IAnnotationSublayer
    {
        public AnnotationSublayerClass(IAnnotationLayer parent, int annotationClassID)
        {
            Parent = parent;
            AnnotationClassID = annotationClassID;
        }

        public IAnnotationLayer Parent { get; private set; }
        public int AnnotationClassID { get; private set; }
    }
}
