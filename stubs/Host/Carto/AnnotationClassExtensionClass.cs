// Stand-in for the host's annotation class extension (carto): what an annotation feature class knows of
// itself: its annotation fields, the feature class its features are linked to (the origin of the relationship
// class the annotation class is the destination of), and its settings (feature-linked annotation is made
// automatically and follows shape changes unless the class's extension properties say otherwise).
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("F9AC6430-B612-4E19-9478-90D1A3E34038")]
    public class AnnotationClassExtensionClass : IAnnotationClassExtension, IAnnoClass
    {
        private readonly IFeatureClass m_class;

        public AnnotationClassExtensionClass(IFeatureClass annotationClass) { m_class = annotationClass; }

        public int FeatureIDFieldIndex { get { return m_class.FindField("FeatureID"); } }
        public int AnnotationClassIDFieldIndex { get { return m_class.FindField("AnnotationClassID"); } }
        public int StatusFieldIndex { get { return m_class.FindField("Status"); } }

        public IFeatureClass LinkedFeatureClass
        {
            get
            {
                IEnumRelationshipClass rels = m_class.get_RelationshipClasses(esriRelRole.esriRelRoleDestination);
                if (rels == null) return null;
                rels.Reset();
                IRelationshipClass rel = rels.Next();
                return rel == null ? null : rel.OriginClass as IFeatureClass;
            }
        }

        public bool RequireSymbolID { get { return Setting("RequireSymbolID", false); } }
        public bool AutoCreate { get { return Setting("AutoCreate", true); } }
        public bool UpdateOnShapeChange { get { return Setting("UpdateOnShapeChange", true); } }
        public IOverposterProperties OverposterProperties { get { return new AnnotationEngineClass(); } }

        /// <summary>The label classes of the annotation class, one for each of its annotation classes (by class
        /// id); kept with the feature class for the run.</summary>
        public IAnnotateLayerPropertiesCollection AnnoProperties
        {
            get { return s_annoProperties.GetValue(m_class, c => new AnnotateLayerPropertiesCollectionClass()); }
        }

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<IFeatureClass, IAnnotateLayerPropertiesCollection> s_annoProperties =
            new System.Runtime.CompilerServices.ConditionalWeakTable<IFeatureClass, IAnnotateLayerPropertiesCollection>();

        private bool Setting(string name, bool byDefault)
        {
            IPropertySet p = m_class.ExtensionProperties;
            object v = null;
            try { v = p == null ? null : p.GetProperty(name); } catch (Exception) { }
            return v == null ? byDefault : Convert.ToBoolean(v);
        }
    }
}
