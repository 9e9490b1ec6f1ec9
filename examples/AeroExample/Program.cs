/*
 * Makes a new store file whose classes are defined by the AisClasses strings, imports an AIXM
 * message into it, prints each class's row count and exports the store to a baseline message.
 * AisClasses drives both the schema built in CreateStore and the class names counted in Main. The
 * importer gets the store path only after CreateStore has built the classes. The exit code is 0
 * only when the export file exists.
 */
using System;
using System.IO;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.StandIn;
using ESRI.Production.Aeronautical.Engine.AIXM;

namespace AeroExample
{
    /// <summary>
    /// Imports an AIXM 5.1 message into a new store file and exports the store again.
    /// Usage: AeroExample [message.xml] [output folder]
    /// (defaults: Data/aixm51.xml beside the program, and a new folder under the temp folder).
    /// </summary>
    internal static class Program
    {
        // The AIS classes the sample message fills: name, geometry, and the fields besides GFID and CLIENTKEY_ID.
        private static readonly string[] AisClasses =
        {
            "ADHP:point:SOURCE_TXT,IDENT_TXT,NAME_TXT,TYPE_CODE,ELEV_VAL=d,ELEV_UOM",
            "DesignatedPoint:point:SOURCE_TXT,IDENT_TXT,NAME_TXT,TYPE_CODE,ADHP_ID=g",
            "Airspace:polygon:SOURCE_TXT,IDENT_TXT,NAME_TXT,TYPE_CODE,DISTVERTUPPER_VAL=d,DISTVERTUPPER_UOM,DISTVERTLOWER_VAL=d,DISTVERTLOWER_UOM,DERIVED_CODE",
            "OrgAuth:table:NAME_TXT"
        };

        private static int Main(string[] args)
        {
            // The stand-in objects are plain .NET objects; releasing them as COM objects must be harmless.
            ComObjectRelease.Install();

            // An empty first argument falls back to the default message, like a missing one; a
            // relative path is resolved against the current directory.
            string message = args.Length > 0 && args[0].Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "aixm51.xml");
            // The default folder is named by the time to the second, so runs more than a second
            // apart get separate folders.
            string output = args.Length > 1 && args[1].Length > 0 ? Path.GetFullPath(args[1]) : Path.Combine(Path.GetTempPath(), "AeroExample-" + DateTime.Now.ToString("yyyyMMdd-HHmmss"));
            Directory.CreateDirectory(output);

            string store = Path.Combine(output, "ais.gdb");
            CreateStore(store);
            Console.WriteLine("Store:    " + store);

            string importLog = Path.Combine(output, "import.txt");
            bool imported = new AIXM51Importer().Execute(store, message, importLog, null);
            Console.WriteLine("Import:   " + message + (imported ? " imported" : " failed") + " (log " + importLog + ")");
            // A failed import returns 1 before counting or exporting, so the export step never
            // runs on a failed import.
            if (!imported)
                return 1;

            IFeatureWorkspace workspace = (IFeatureWorkspace)GdbStore.Open(store);
            foreach (string definition in AisClasses)
            {
                // The class name is the text before the first colon, so "OrgAuth:table:NAME_TXT"
                // gives "OrgAuth".
                string name = definition.Split(':')[0];
                // A null query filter counts every row of the class.
                Console.WriteLine("          " + name + ": " + workspace.OpenTable(name).RowCount(null) + " row(s)");
            }

            string exported = Path.Combine(output, "export.xml");
            IPropertySet settings = new PropertySetClass();
            settings.SetProperty("export_type", "BASELINE");
            new AIXM51Exporter().Execute(store, exported, settings, Path.Combine(output, "export.txt"));
            Console.WriteLine("Export:   " + exported + (File.Exists(exported) ? " written" : " not written"));
            // The exporter's own result is not read; only the file's existence decides the exit
            // code.
            return File.Exists(exported) ? 0 : 1;
        }

        /// <summary>Makes the store file with the AIS classes (in WGS 1984, with Z); every class has GFID and CLIENTKEY_ID.</summary>
        private static void CreateStore(string path)
        {
            GdbStore.Forget(path);
            // An existing file is deleted so the classes are created afresh on each run.
            if (File.Exists(path))
                File.Delete(path);
            IFeatureWorkspace workspace = (IFeatureWorkspace)GdbStore.Open(path);
            foreach (string definition in AisClasses)
            {
                string[] parts = definition.Split(':');
                IFieldsEdit fields = new FieldsClass();
                fields.AddField(NewField("OBJECTID", esriFieldType.esriFieldTypeOID));
                fields.AddField(NewField("GFID", esriFieldType.esriFieldTypeGUID));
                fields.AddField(NewField("CLIENTKEY_ID", esriFieldType.esriFieldTypeString));
                // Fields come after the second colon as NAME or NAME=t: "ELEV_VAL=d" makes a
                // double, "ADHP_ID=g" a GUID, and a bare "ELEV_UOM" a string; empty pieces, such
                // as one left by a trailing comma, are skipped.
                foreach (string field in parts[2].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] nameType = field.Split('=');
                    string type = nameType.Length > 1 ? nameType[1] : "s";
                    fields.AddField(NewField(nameType[0], type == "d" ? esriFieldType.esriFieldTypeDouble
                        : type == "g" ? esriFieldType.esriFieldTypeGUID : esriFieldType.esriFieldTypeString));
                }
                // A "table" entry gets no SHAPE field, and continue skips the geometry setup
                // below.
                if (parts[1] == "table")
                {
                    workspace.CreateTable(parts[0], (IFields)fields, null, null, "");
                    continue;
                }
                IGeometryDefEdit geometryDef = new GeometryDefClass();
                // Any geometry word other than "point" gives a polygon class.
                geometryDef.GeometryType_2 = parts[1] == "point" ? esriGeometryType.esriGeometryPoint : esriGeometryType.esriGeometryPolygon;
                geometryDef.HasZ_2 = true;
                geometryDef.SpatialReference_2 = new SpatialReferenceEnvironmentClass().CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
                IFieldEdit shape = NewField("SHAPE", esriFieldType.esriFieldTypeGeometry);
                shape.GeometryDef_2 = geometryDef;
                fields.AddField(shape);
                workspace.CreateFeatureClass(parts[0], (IFields)fields, null, null, esriFeatureType.esriFTSimple, "SHAPE", "");
            }
            // Save runs once, after every class has been created.
            GdbStore.Save(workspace);
        }

        private static IFieldEdit NewField(string name, esriFieldType type)
        {
            IFieldEdit field = new FieldClass();
            field.Name_2 = name;
            field.Type_2 = type;
            // Only string fields get a length, and every one gets 255.
            if (type == esriFieldType.esriFieldTypeString)
                field.Length_2 = 255;
            return field;
        }
    }
}
