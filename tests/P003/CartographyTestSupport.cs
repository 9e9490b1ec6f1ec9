using System;
using System.Reflection;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Nautical.Common.ArcObjectsSpace.Desktop;
using Tests.P001;

namespace Tests.P003
{
    /// <summary>
    /// What the tests of the cartography and DNC tools share: annotation linked to its features, and the start of a
    /// new application (the editor wrapper is one a process, as the host has one application a process).
    /// </summary>
    internal static class CartographyTestSupport
    {
        /// <summary>An annotation class linked to a feature class (its features' FeatureID is the feature's OID).</summary>
        public static IFeatureClass LinkedAnnotationClass(IFeatureWorkspace workspace, IFeatureClass features, string name)
        {
            IFeatureClass anno = AnnotationConversionTests.CreateAnnotationClass(workspace, name);
            workspace.CreateRelationshipClass(name + "_" + ((IDataset)features).Name, features, anno, "Annotation", "Feature",
                esriRelCardinality.esriRelCardinalityOneToMany, esriRelNotification.esriRelNotificationForward, true, false, null,
                features.OIDFieldName, "", "FeatureID", "");
            return anno;
        }

        /// <summary>A text annotation at a point, linked to a feature.</summary>
        public static IFeature Annotate(IFeatureClass anno, IFeature feature, string text, IPoint at)
        {
            ITextElement element = new TextElementClass();
            element.Text = text;
            ((IElement)element).Geometry = at;
            IFeature annoFeature = anno.CreateFeature();
            ((IAnnotationFeature)annoFeature).Annotation = (IElement)element;
            ((IAnnotationFeature)annoFeature).LinkedFeatureID = feature.OID;
            annoFeature.Store();
            return annoFeature;
        }

        /// <summary>Shows an annotation class with an annotation layer drawn for the layer of its features, as the
        /// host does for feature-linked annotation.</summary>
        public static IFeatureLayer ShowAsAnnotation(IApplication app, string annoName, string featureLayerName)
        {
            IMap map = ((IMxDocument)app.Document).FocusMap;
            IFeatureLayer plain = NauticalStore.Layer(app, annoName);
            FDOGraphicsLayerClass layer = new FDOGraphicsLayerClass();
            layer.FeatureClass = plain.FeatureClass;
            layer.Name = annoName;
            layer.AssociatedLayer = NauticalStore.Layer(app, featureLayerName);
            map.DeleteLayer(plain);
            map.AddLayer(layer);
            return layer;
        }

        /// <summary>The editor wrapper is made for the first application of the process; a test starting a new
        /// application starts it anew.</summary>
        public static void NewEditorWrapper()
        {
            typeof(EditorWrapper).GetField("m_ipEditorWrapper", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>Adds a table with fields of the given types ("NAME:type" pairs, esriFieldType names without
        /// their prefix, e.g. "notes:Blob", "globalid:GlobalID").</summary>
        public static ITable Table(IFeatureWorkspace workspace, string name, params string[] fields)
        {
            IFieldsEdit all = new FieldsClass();
            IFieldEdit oid = new FieldClass();
            oid.Name_2 = "OBJECTID";
            oid.Type_2 = esriFieldType.esriFieldTypeOID;
            all.AddField(oid);
            foreach (string field in fields)
            {
                string[] nameType = field.Split(':');
                IFieldEdit f = new FieldClass();
                f.Name_2 = nameType[0];
                f.Type_2 = (esriFieldType)Enum.Parse(typeof(esriFieldType), "esriFieldType" + nameType[1]);
                if (f.Type == esriFieldType.esriFieldTypeString) f.Length_2 = 255;
                all.AddField(f);
            }
            return workspace.CreateTable(name, (IFields)all, null, null, "");
        }

        /// <summary>Calls a form's event handler as the control it is wired to would.</summary>
        public static void Raise(object form, string handler, object sender, EventArgs e)
        {
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new[] { sender, e });
        }

        /// <summary>A control of a form by its name.</summary>
        public static T Control<T>(System.Windows.Forms.Control form, string name) where T : System.Windows.Forms.Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }
    }
}
