// Stand-in for the host's annotation layer (carto): a feature layer on an annotation feature class whose
// sublayers are the class's annotation classes.
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("791E3E5F-0848-4C65-9B26-92C7D9B9F862")]
    public class FDOGraphicsLayerClass : FeatureLayerClass, IAnnotationLayer, IFDOGraphicsLayer, ICompositeLayer
    {
        private readonly List<ILayer> m_sublayers = new List<ILayer>();

        public ILayer AssociatedLayer { get; set; }

        /// <summary>Adds a sublayer for an annotation class (its id and name).</summary>
        public void AddSublayer(int annotationClassID, string name)
        {
            m_sublayers.Add(new AnnotationSublayerClass(this, annotationClassID) { Name = name });
        }

        public int Count { get { return m_sublayers.Count; } }
        public ILayer get_Layer(int Index) { return m_sublayers[Index]; }
    }
}
