// Stand-in for the host's annotation layer (carto): a feature layer on an annotation feature class whose
// sublayers are the class's annotation classes: the AnnotationClassID values of its features (0 when it has
// none yet), each named by its subtype when the class has subtypes, else "Class <id>".
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("791E3E5F-0848-4C65-9B26-92C7D9B9F862")]
    public class FDOGraphicsLayerClass : FeatureLayerClass, IAnnotationLayer, IFDOGraphicsLayer, ICompositeLayer
    {
        private List<ILayer> m_sublayers;

        public ILayer AssociatedLayer { get; set; }

        private List<ILayer> Sublayers
        {
            get
            {
                if (m_sublayers != null) return m_sublayers;
                m_sublayers = new List<ILayer>();
                if (FeatureClass == null) return m_sublayers;
                SortedSet<int> ids = new SortedSet<int>();
                int field = FeatureClass.FindField("AnnotationClassID");
                if (field >= 0)
                {
                    IFeatureCursor cursor = FeatureClass.Search(null, false);
                    for (IFeature f = cursor.NextFeature(); f != null; f = cursor.NextFeature())
                        if (!(f.get_Value(field) is DBNull)) ids.Add(Convert.ToInt32(f.get_Value(field)));
                }
                if (ids.Count == 0) ids.Add(0);
                ISubtypes subtypes = FeatureClass as ISubtypes;
                foreach (int id in ids)
                {
                    string name = null;
                    try { if (subtypes != null && subtypes.HasSubtype) name = subtypes.get_SubtypeName(id); }
                    catch (Exception) { }
                    m_sublayers.Add(new AnnotationSublayerClass(this, id) { Name = string.IsNullOrEmpty(name) ? "Class " + id : name });
                }
                return m_sublayers;
            }
        }

        public int Count { get { return Sublayers.Count; } }
        public ILayer get_Layer(int Index) { return Sublayers[Index]; }
    }
}
