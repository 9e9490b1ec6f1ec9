/*
 * Makes throwaway geodatabase stores for the tests: a fresh temp directory, tables and feature
 * classes defined by compact strings, rows given as field and value pairs, and points, polylines
 * and polygons in WGS 1984. A test calls NewDirectory, then Create for a path inside it, then Add
 * for each row. GdbStore.Forget is called before every open of a path, and GdbStore.Save is called
 * after the classes are created and after each row, so each store is written as it goes.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.StandIn;

namespace Tests.P001
{
    /// <summary>
    /// Store files made for the jobs of part 001: tables and feature classes with the fields the code reads.
    /// </summary>
    internal static class TestStore
    {
        /// <summary>
        /// CallerFilePath fills in the compile-time path of the calling source file, so Data is the
        /// folder next to the calling test file.
        /// </summary>
        public static string DataDirectory([CallerFilePath] string sourceFile = "")
        {
            return Path.Combine(Path.GetDirectoryName(sourceFile), "Data");
        }

        public static string NewDirectory()
        {
            // Called ahead of creating each test's directory.
            ComObjectRelease.Install();
            // The "N" format gives 32 hex digits with no hyphens, so each call gets its own
            // directory.
            string dir = Path.Combine(Path.GetTempPath(), "p001-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Creates the store file with the given classes; a class is "Name:point|polygon|polyline|multipatch|table:FIELD,FIELD=type,..."
        /// (type s string, l long string, d double, i integer, h short integer, g guid, t date, b blob; s by default). GFID and CLIENTKEY_ID
        /// come with every class. Feature classes are in WGS 1984.</summary>
        public static IFeatureWorkspace Create(string path, params string[] classes)
        {
            return Create(path, new SpatialReferenceEnvironmentClass().CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984), classes);
        }

        /// <summary>Creates the store file with the given classes (as above) in the given spatial reference.</summary>
        public static IFeatureWorkspace Create(string path, ISpatialReference spatialReference, params string[] classes)
        {
            // Forgetting the path and deleting any old file means a rerun starts from an empty
            // store rather than adding to old classes.
            GdbStore.Forget(path);
            if (File.Exists(path))
                File.Delete(path);
            IFeatureWorkspace workspace = (IFeatureWorkspace)GdbStore.Open(path);
            foreach (string definition in classes)
            {
                // A definition needs all three parts: the name, the kind and the field list.
                string[] parts = definition.Split(':');
                IFieldsEdit fields = new FieldsClass();
                // The OID, GFID and CLIENTKEY_ID fields lead every class, before the listed
                // fields.
                fields.AddField(NewField("OBJECTID", esriFieldType.esriFieldTypeOID));
                fields.AddField(NewField("GFID", esriFieldType.esriFieldTypeGUID));
                fields.AddField(NewField("CLIENTKEY_ID", esriFieldType.esriFieldTypeString));
                // Empty entries are skipped, so "Name:table:" makes a class with only the standard
                // fields.
                foreach (string field in parts[2].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] nameType = field.Split('=');
                    IFieldEdit added = NewField(nameType[0], FieldType(nameType.Length > 1 ? nameType[1] : "s"));
                    // FieldType maps "l" to a string, which NewField sizes at 255; here it is
                    // widened to 65536.
                    if (nameType.Length > 1 && nameType[1] == "l")
                        added.Length_2 = 65536;
                    fields.AddField(added);
                }
                // Tables get no shape field.
                if (parts[1] == "table")
                {
                    workspace.CreateTable(parts[0], (IFields)fields, null, null, "");
                    continue;
                }
                IGeometryDefEdit geometryDef = new GeometryDefClass();
                // Any kind other than point, polygon or multipatch becomes a polyline.
                geometryDef.GeometryType_2 = parts[1] == "point" ? esriGeometryType.esriGeometryPoint
                    : parts[1] == "polygon" ? esriGeometryType.esriGeometryPolygon
                    : parts[1] == "multipatch" ? esriGeometryType.esriGeometryMultiPatch : esriGeometryType.esriGeometryPolyline;
                // Every feature class stores Z values.
                geometryDef.HasZ_2 = true;
                geometryDef.SpatialReference_2 = spatialReference;
                IFieldEdit shape = NewField("SHAPE", esriFieldType.esriFieldTypeGeometry);
                shape.GeometryDef_2 = geometryDef;
                fields.AddField(shape);
                workspace.CreateFeatureClass(parts[0], (IFields)fields, null, null, esriFeatureType.esriFTSimple, "SHAPE", "");
            }
            GdbStore.Save(workspace);
            return workspace;
        }

        /// <summary>Reopens the store file as it was written.</summary>
        public static IFeatureWorkspace Reopen(string path)
        {
            // Forgetting the path first makes Open read the file as written, not an earlier handle
            // to it.
            GdbStore.Forget(path);
            return (IFeatureWorkspace)GdbStore.Open(path);
        }

        /// <summary>Adds a row (with a shape for a feature class) and gives back its OID; values are field, value pairs.</summary>
        public static int Add(IFeatureWorkspace workspace, string className, IGeometry shape, params object[] values)
        {
            ITable table = workspace.OpenTable(className);
            IRow row = table.CreateRow();
            if (shape != null)
                ((IFeature)row).Shape = shape;
            // Values alternate between a field name and its value; each name has to be a field of
            // the class.
            for (int i = 0; i < values.Length; i += 2)
                row.set_Value(row.Fields.FindField((string)values[i]), values[i + 1]);
            row.Store();
            // Saving after each row makes every Add visible to the next read of the store.
            GdbStore.Save(workspace);
            return row.OID;
        }

        /// <summary>A point in WGS 1984.</summary>
        public static IPoint Point(double x, double y)
        {
            IPoint point = new PointClass();
            point.PutCoords(x, y);
            point.SpatialReference = new SpatialReferenceEnvironmentClass().CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
            return point;
        }

        /// <summary>A polyline in WGS 1984 through the given x, y pairs.</summary>
        public static IPolyline Line(params double[] xy)
        {
            IPointCollection line = new PolylineClass();
            object missing = System.Type.Missing;
            for (int i = 0; i < xy.Length; i += 2)
                line.AddPoint(Point(xy[i], xy[i + 1]), ref missing, ref missing);
            ((IGeometry)line).SpatialReference = line.get_Point(0).SpatialReference;
            return (IPolyline)line;
        }

        /// <summary>A polygon in WGS 1984 through the given x, y pairs.</summary>
        public static IPolygon Polygon(params double[] xy)
        {
            IPointCollection points = new PolygonClass();
            object missing = System.Type.Missing;
            for (int i = 0; i < xy.Length; i += 2)
            {
                IPoint point = new PointClass();
                point.PutCoords(xy[i], xy[i + 1]);
                points.AddPoint(point, ref missing, ref missing);
            }
            IPolygon polygon = (IPolygon)points;
            // Close joins the last point back to the first; the spatial reference is set
            // afterwards, on the whole polygon.
            polygon.Close();
            polygon.SpatialReference = new SpatialReferenceEnvironmentClass().CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
            return polygon;
        }

        private static IFieldEdit NewField(string name, esriFieldType type)
        {
            IFieldEdit field = new FieldClass();
            field.Name_2 = name;
            field.Type_2 = type;
            // Only string fields get a length, 255 by default.
            if (type == esriFieldType.esriFieldTypeString)
                field.Length_2 = 255;
            return field;
        }

        /// <summary>
        /// Unknown codes, "s" and "l" among them, fall through to a string field.
        /// </summary>
        private static esriFieldType FieldType(string code)
        {
            switch (code)
            {
                case "d": return esriFieldType.esriFieldTypeDouble;
                case "i": return esriFieldType.esriFieldTypeInteger;
                case "h": return esriFieldType.esriFieldTypeSmallInteger;
                case "g": return esriFieldType.esriFieldTypeGUID;
                case "t": return esriFieldType.esriFieldTypeDate;
                case "b": return esriFieldType.esriFieldTypeBlob;
                default: return esriFieldType.esriFieldTypeString;
            }
        }
    }
}
