// Stand-in for the host's ConvertLabelsToAnnotation coclass (carto): turns the labels of feature layers into
// annotation features. Each label class of a layer (its expression, text symbol and where clause) labels
// the layer's features (all, or the selected ones); each label becomes a text element at the feature's label
// point (a point itself, a line's middle, an area's label point), stored as a feature of the annotation class
// (made in the output workspace or dataset unless it is there and appended to), with the label class's id,
// linked to its feature when feature-linked. No label is dropped for lack of room (nothing is drawn).
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("B5C1F0A4-6E2D-4A7B-8C39-1D4E6F2A9B07")]
    public class ConvertLabelsToAnnotationClass : IConvertLabelsToAnnotation
    {
        private class Job
        {
            public IFeatureLayer Layer; public string Name; public IFeatureWorkspace Workspace; public IFeatureDataset Dataset;
            public bool FeatureLinked; public bool Append;
        }

        private readonly List<Job> m_jobs = new List<Job>();
        private IMap m_map;
        private esriLabelWhichFeatures m_which;
        private ITrackCancel m_trackCancel;

        /// <summary>
        /// storageType, generateUnplaced and errors are ignored here: labels always become features
        /// of an annotation feature class and none is kept as unplaced, whereas the host can also
        /// store annotation in the map and convert unplaced labels.
        /// </summary>
        public void Initialize(IMap Map, esriAnnotationStorageType storageType, esriLabelWhichFeatures WhichFeatures, bool generateUnplaced, ITrackCancel trackCancel, object errors)
        {
            m_map = Map;
            m_which = WhichFeatures;
            m_trackCancel = trackCancel;
        }

        /// <summary>
        /// requireSymbolIDs, autoCreate, updateOnShapeChange and errorText are ignored here,
        /// whereas the host uses them for the annotation class's symbol handling and feature-linked
        /// behaviour.
        /// </summary>
        public void AddFeatureLayer(IFeatureLayer Layer, string annotationFeatureClassName, IFeatureWorkspace outputWorkspace, IFeatureDataset outputFeatureDataset,
            bool featureLinked, bool appendToExisting, bool requireSymbolIDs, bool autoCreate, bool updateOnShapeChange, string errorText)
        {
            m_jobs.Add(new Job { Layer = Layer, Name = annotationFeatureClassName, Workspace = outputWorkspace, Dataset = outputFeatureDataset, FeatureLinked = featureLinked, Append = appendToExisting });
        }

        public void ConvertLabels()
        {
            foreach (Job job in m_jobs)
            {
                IGeoFeatureLayer layer = job.Layer as IGeoFeatureLayer;
                if (layer == null || layer.AnnotationProperties == null) continue;
                IFeatureClass anno = AnnotationClass(job);
                IAnnotateLayerPropertiesCollection classes = layer.AnnotationProperties;
                for (int c = 0; c < classes.Count; c++)
                {
                    IAnnotateLayerProperties props; IElementCollection placed, unplaced;
                    classes.QueryItem(c, out props, out placed, out unplaced);
                    ILabelEngineLayerProperties2 label = props as ILabelEngineLayerProperties2;
                    if (label == null) continue;
                    int classID = label.AnnotationClassID;
                    IAnnotationExpressionParser parser = Parser(label);
                    IFeatureCursor cursor = Features(job.Layer, props);
                    for (IFeature f = cursor.NextFeature(); f != null; f = cursor.NextFeature())
                    {
                        if (m_trackCancel != null && !m_trackCancel.Continue()) return;
                        string text = parser.FindLabel(f);
                        IPoint at = LabelPoint(f.Shape);
                        // The layer's placement properties are not applied and no conflict
                        // detection is done, so each label sits at the plain label point, unlike
                        // the host's label engine.
                        if (string.IsNullOrEmpty(text) || at == null) continue;
                        TextElementClass element = new TextElementClass { Text = text, Geometry = at };
                        if (label.Symbol != null) element.Symbol = (ITextSymbol)((IClone)label.Symbol).Clone();
                        IFeature a = anno.CreateFeature();
                        a.set_Value(anno.FindField("AnnotationClassID"), classID);
                        IAnnotationFeature2 af = (IAnnotationFeature2)a;
                        af.Annotation = element;
                        af.Status = esriAnnotationStatus.esriAnnoStatusPlaced;
                        if (job.FeatureLinked) af.LinkedFeatureID = f.OID;
                        a.Store();
                        placed.Add(element, job.FeatureLinked ? f.OID : -1);
                    }
                }
            }
        }

        private static IAnnotationExpressionParser Parser(ILabelEngineLayerProperties2 label)
        {
            IAnnotationExpressionEngine engine = label.ExpressionParser ?? new AnnotationVBScriptEngineClass();
            return label.IsExpressionSimple ? engine.SetExpression("", label.Expression) : engine.SetCode(label.Expression, "FindLabel");
        }

        /// <summary>The layer's features the label class labels: all or the selected ones, meeting its where clause.</summary>
        private IFeatureCursor Features(IFeatureLayer layer, IAnnotateLayerProperties props)
        {
            IQueryFilter filter = new QueryFilterClass();
            filter.WhereClause = props.WhereClause ?? "";
            IFeatureLayerDefinition def = layer as IFeatureLayerDefinition;
            if (def != null && !string.IsNullOrEmpty(def.DefinitionExpression))
                filter.WhereClause = filter.WhereClause.Length == 0 ? def.DefinitionExpression : "(" + def.DefinitionExpression + ") AND (" + filter.WhereClause + ")";
            IFeatureSelection sel = layer as IFeatureSelection;
            if ((m_which == esriLabelWhichFeatures.esriSelectedFeatures || props.LabelWhichFeatures == esriLabelWhichFeatures.esriSelectedFeatures) && sel != null)
            {
                ICursor c;
                sel.SelectionSet.Search(filter, false, out c);
                return (IFeatureCursor)c;
            }
            return layer.FeatureClass.Search(filter, false);
        }

        private static IPoint LabelPoint(IGeometry shape)
        {
            if (shape == null || shape.IsEmpty) return null;
            IPoint p = shape as IPoint;
            if (p != null) return (IPoint)((IClone)p).Clone();
            p = new PointClass();
            if (shape is IPolyline) ((ICurve)shape).QueryPoint(esriSegmentExtension.esriNoExtension, 0.5, true, p);
            else if (shape is IArea) p = ((IArea)shape).LabelPoint;
            else p.PutCoords((shape.Envelope.XMin + shape.Envelope.XMax) / 2, (shape.Envelope.YMin + shape.Envelope.YMax) / 2);
            p.SpatialReference = shape.SpatialReference;
            return p;
        }

        /// <summary>The annotation class of the job: the one there (appended to), else a new one with the annotation
        /// fields, in the feature dataset or the workspace, linked to the layer's class when feature-linked.</summary>
        private static IFeatureClass AnnotationClass(Job job)
        {
            if (((IWorkspace2)job.Workspace).get_NameExists(esriDatasetType.esriDTFeatureClass, job.Name))
                return job.Workspace.OpenFeatureClass(job.Name);
            IFeatureClass source = job.Layer.FeatureClass;
            IFieldsEdit fields = new FieldsClass();
            fields.AddField(NewField("OBJECTID", esriFieldType.esriFieldTypeOID));
            IGeometryDefEdit gd = new GeometryDefClass();
            gd.GeometryType_2 = esriGeometryType.esriGeometryPolygon;
            gd.SpatialReference_2 = ((IGeoDataset)source).SpatialReference;
            IFieldEdit shape = (IFieldEdit)NewField("SHAPE", esriFieldType.esriFieldTypeGeometry);
            shape.GeometryDef_2 = gd;
            fields.AddField(shape);
            foreach (string n in new[] { "FeatureID", "ZOrder", "AnnotationClassID", "SymbolID", "Status", "Bold", "Italic", "Underline", "VerticalAlignment", "HorizontalAlignment" })
                fields.AddField(NewField(n, esriFieldType.esriFieldTypeInteger));
            foreach (string n in new[] { "FontSize", "XOffset", "YOffset", "Angle" })
                fields.AddField(NewField(n, esriFieldType.esriFieldTypeDouble));
            fields.AddField(NewField("TextString", esriFieldType.esriFieldTypeString, 255));
            fields.AddField(NewField("FontName", esriFieldType.esriFieldTypeString, 255));
            fields.AddField(NewField("Element", esriFieldType.esriFieldTypeBlob));
            // The class is created with null class and extension ids, so it gets no annotation
            // class extension or symbol collection, which the host's annotation feature classes
            // carry.
            IFeatureClass anno = job.Dataset != null
                ? job.Dataset.CreateFeatureClass(job.Name, (IFields)fields, null, null, esriFeatureType.esriFTAnnotation, "SHAPE", "")
                : job.Workspace.CreateFeatureClass(job.Name, (IFields)fields, null, null, esriFeatureType.esriFTAnnotation, "SHAPE", "");
            if (job.FeatureLinked)
                job.Workspace.CreateRelationshipClass(job.Name + "_" + ((IDataset)source).Name, source, anno, "Annotation", "Feature",
                    esriRelCardinality.esriRelCardinalityOneToMany, esriRelNotification.esriRelNotificationForward, true, false, null,
                    source.OIDFieldName, "", "FeatureID", "");
            return anno;
        }

        private static IField NewField(string name, esriFieldType type, int length = 0)
        {
            IFieldEdit f = new FieldClass();
            f.Name_2 = name;
            f.Type_2 = type;
            if (length > 0) f.Length_2 = length;
            return f;
        }
    }
}
