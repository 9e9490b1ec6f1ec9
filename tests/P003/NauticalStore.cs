using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.StandIn;

namespace Tests.P003
{
    /// <summary>
    /// Store files made for the nautical jobs, and the application on them as the host example starts it.
    /// </summary>
    internal static class NauticalStore
    {
        /// <summary>The tests that start an application run one at a time: the code finds "the" application of
        /// the process (ArcApplication), the last one started.</summary>
        public const string Collection = "P003 application";

        /// <summary>Creates a store file; a class is "[Dataset/]Name:point|polygon|polyline|table:FIELD,FIELD=type,..."
        /// (type s string, d double, i integer; s by default), in the feature dataset named before a slash.</summary>
        public static IFeatureWorkspace Create(params string[] classes)
        {
            ComObjectRelease.Install();
            string path = Path.Combine(Path.GetTempPath(), "p003-" + Guid.NewGuid().ToString("N") + ".gdb");
            IFeatureWorkspace workspace = (IFeatureWorkspace)GdbStore.Open(path);
            foreach (string definition in classes)
            {
                string[] parts = definition.Split(':');
                IFieldsEdit fields = new FieldsClass();
                fields.AddField(NewField("OBJECTID", esriFieldType.esriFieldTypeOID));
                foreach (string field in parts[2].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] nameType = field.Split('=');
                    string type = nameType.Length > 1 ? nameType[1] : "s";
                    fields.AddField(NewField(nameType[0], type == "d" ? esriFieldType.esriFieldTypeDouble
                        : type == "i" ? esriFieldType.esriFieldTypeInteger : esriFieldType.esriFieldTypeString));
                }
                if (parts[1] == "table")
                {
                    workspace.CreateTable(parts[0], (IFields)fields, null, null, "");
                    continue;
                }
                IGeometryDefEdit geometryDef = new GeometryDefClass();
                geometryDef.GeometryType_2 = parts[1] == "point" ? esriGeometryType.esriGeometryPoint
                    : parts[1] == "polygon" ? esriGeometryType.esriGeometryPolygon : esriGeometryType.esriGeometryPolyline;
                geometryDef.SpatialReference_2 = new SpatialReferenceEnvironmentClass().CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
                IFieldEdit shape = NewField("SHAPE", esriFieldType.esriFieldTypeGeometry);
                shape.GeometryDef_2 = geometryDef;
                fields.AddField(shape);
                string[] datasetName = parts[0].Split('/');
                if (datasetName.Length == 1)
                {
                    workspace.CreateFeatureClass(parts[0], (IFields)fields, null, null, esriFeatureType.esriFTSimple, "SHAPE", "");
                    continue;
                }
                IFeatureDataset dataset = ((IWorkspace2)workspace).get_NameExists(esriDatasetType.esriDTFeatureDataset, datasetName[0])
                    ? workspace.OpenFeatureDataset(datasetName[0]) : workspace.CreateFeatureDataset(datasetName[0], geometryDef.SpatialReference);
                dataset.CreateFeatureClass(datasetName[1], (IFields)fields, null, null, esriFeatureType.esriFTSimple, "SHAPE", "");
            }
            return workspace;
        }

        /// <summary>Adds a row (a feature when a shape is given); values are field, value pairs.</summary>
        public static IRow Add(IFeatureWorkspace workspace, string className, IGeometry shape, params object[] values)
        {
            IRow row = workspace.OpenTable(className).CreateRow();
            if (shape != null)
                ((IFeature)row).Shape = shape;
            for (int i = 0; i < values.Length; i += 2)
                row.set_Value(row.Fields.FindField((string)values[i]), values[i + 1]);
            row.Store();
            return row;
        }

        public static IPoint Point(double x, double y)
        {
            return Tests.P001.TestStore.Point(x, y);
        }

        /// <summary>The application with a layer a feature class of the store (named as the class) and the
        /// editor started, as the host example makes it.</summary>
        public static ApplicationClass Application(IFeatureWorkspace workspace)
        {
            ApplicationClass app = new ApplicationClass("chart.mxd");
            IMap map = ((IMxDocument)app.Document).FocusMap;
            List<IDataset> classes = new List<IDataset>();
            IEnumDataset datasets = ((IWorkspace)workspace).get_Datasets(esriDatasetType.esriDTFeatureClass);
            for (IDataset ds = datasets.Next(); ds != null; ds = datasets.Next())
                classes.Add(ds);
            datasets = ((IWorkspace)workspace).get_Datasets(esriDatasetType.esriDTFeatureDataset);
            for (IDataset ds = datasets.Next(); ds != null; ds = datasets.Next())
            {
                IEnumDataset subsets = ds.Subsets;
                for (IDataset s = subsets.Next(); s != null; s = subsets.Next())
                    classes.Add(s);
            }
            foreach (IDataset ds in classes)
            {
                FeatureLayerClass layer = new FeatureLayerClass();
                layer.FeatureClass = (IFeatureClass)ds;
                layer.Name = ds.Name;
                map.AddLayer(layer);
            }
            app.AddExtension(new EditorClass());
            return app;
        }

        public static IFeatureLayer Layer(IApplication app, string name)
        {
            IMap map = ((IMxDocument)app.Document).FocusMap;
            IEnumLayer layers = map.get_Layers(null, true);
            layers.Reset();
            for (ILayer l = layers.Next(); l != null; l = layers.Next())
                if (l.Name == name)
                    return (IFeatureLayer)l;
            return null;
        }

        /// <summary>Runs an action with a timer that closes any dialog it opens (message boxes included)
        /// and gives back their captions, so that no run waits for a user.</summary>
        public static List<string> Run(Action action)
        {
            List<string> dialogs = new List<string>();
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (!f.Modal) continue;
                        dialogs.Add(f.Text);
                        f.Close();
                    }
                };
                timer.Start();
                action();
            }
            return dialogs;
        }

        private static IFieldEdit NewField(string name, esriFieldType type)
        {
            IFieldEdit field = new FieldClass();
            field.Name_2 = name;
            field.Type_2 = type;
            if (type == esriFieldType.esriFieldTypeString)
                field.Length_2 = 255;
            return field;
        }
    }
}
