using System;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Engine;
using ESRI.Production.Nautical;
using Constants = ESRI.Production.Nautical.Constants;

namespace Tests.P003
{
    /// <summary>
    /// Product libraries made for the wizard, export and metadata jobs.
    /// </summary>
    internal static class ProductLibraryTestSupport
    {
        [System.Runtime.InteropServices.DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string fileName, int flags);

        /// <summary>
        /// The stand-in window functions (libnauticaluser32.so, which the add-in's .dll.config names for user32.dll) are
        /// loaded from the test's folder, as installed beside the add-in: the runner runs a copy of the add-in, beside which
        /// the library is not; loaded once, it is found by its name.
        /// </summary>
        public static void LoadWindowFunctions()
        {
            dlopen(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libnauticaluser32.so"), 2 | 0x100);
        }

        /// <summary>The solution of the library's entries.</summary>
        public static string Solution(ESRI.ArcGIS.Framework.IApplication app)
        {
            IPCatEnvironment pcat = (IPCatEnvironment)ProductLibrary(app).FindComponentByName("PCatEnvironment");
            return pcat.Solutions.Entry(0).Name;
        }

        /// <summary>The class name a product library gives the chart solution's products.</summary>
        public static string ChartClass { get { return new EnumToStringConverterClass().SolutionToString(NauticalSolutionType.CSType); } }

        /// <summary>A product library (a solution of its own, so that the entry settings kept per process don't meet)
        /// with one product a name in the class's series Charts, each with one instance over the area given.</summary>
        public static IFeatureWorkspace Library(string className, IGeometry area, params string[] products)
        {
            return Library(className, area, products, new string[0]);
        }

        /// <summary>The same with more classes in the library (NauticalStore.Create's form).</summary>
        public static IFeatureWorkspace Library(string className, IGeometry area, string[] products, params string[] classes)
        {
            IFeatureWorkspace pl = NauticalStore.Create(new[] {
                "PCAT_INSTANCE:polygon:SOLUTION,CLASSNAME,SERIESNAME,PRODUCTNAME,INSTANCENAME,PATH,MAPSCALE=d" }.Concat(classes).ToArray());
            string solution = "Nautical" + Guid.NewGuid().ToString("N");
            foreach (string product in products)
                NauticalStore.Add(pl, "PCAT_INSTANCE", area, "SOLUTION", solution, "CLASSNAME", className, "SERIESNAME", "Charts",
                    "PRODUCTNAME", product, "INSTANCENAME", product + "_1", "PATH", Path(solution, className, product) + "::" + product + "_1", "MAPSCALE", 22000.0);
            return pl;
        }

        public static string Path(string solution, string className, string product)
        {
            return solution + "::" + className + "::Charts::" + product;
        }

        /// <summary>The application on the data store, with the production framework on the product library and the
        /// nautical edit extension.</summary>
        public static ApplicationClass Application(IFeatureWorkspace data, IFeatureWorkspace pl)
        {
            ApplicationClass app = NauticalStore.Application(data);
            app.AddExtension(new FrameworkExtensionClass(new ProductLibraryClass((IWorkspace)pl, "")));
            app.AddExtension(new EditExtensionClass());
            return app;
        }

        /// <summary>The product library of the application's production framework.</summary>
        public static IProductLibrary ProductLibrary(ESRI.ArcGIS.Framework.IApplication app)
        {
            return ((IFrameworkExtension)app.FindExtensionByName("Production Framework")).ProductLibrary;
        }

        /// <summary>The catalog entry of that path in the application's product library.</summary>
        public static IPCatEntry Entry(ESRI.ArcGIS.Framework.IApplication app, string path)
        {
            return ((IPCatEnvironment)ProductLibrary(app).FindComponentByName("PCatEnvironment")).GetPCatEntryByPath(path);
        }

        /// <summary>The entry's nautical settings: its production database (CDR) and its BSB use, as the environment page keeps them.</summary>
        public static void Settings(IPCatEntry entry, IWorkspace cdr, bool useBsb)
        {
            ESRI.ArcGIS.esriSystem.IPropertySet settings = new ESRI.ArcGIS.esriSystem.PropertySetClass();
            settings.SetProperty(Constants.PM_PROPERTY_CDR_WORKSPACE, ((IDataset)cdr).FullName);
            settings.SetProperty(Constants.USE_BSB, useBsb);
            new NauticalPLPropertyManagerClass().WriteNauticalPLPropertiesToEntry(entry, settings);
        }

        /// <summary>A product's metadata with one instance: the elements given as name, value pairs (product first,
        /// then "Instance." names for the instance's).</summary>
        public static NauticalMetadataClass Metadata(pltsSolution solution, params object[] values)
        {
            NauticalMetadataClass product = new NauticalMetadataClass(solution, false);
            NauticalMetadataClass instance = new NauticalMetadataClass(solution, true);
            instance.SetItem("InstanceID", new MetadataItemClass("InstanceID", "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}"));
            for (int i = 0; i < values.Length; i += 2)
            {
                string name = (string)values[i];
                if (name.StartsWith("Instance."))
                    instance.SetItem(name.Substring(9), new MetadataItemClass(name.Substring(9), values[i + 1]));
                else
                    product.SetItem(name, new MetadataItemClass(name, values[i + 1]));
            }
            product.SetMetadata(instance);
            return product;
        }

        /// <summary>A new folder under the temporary folder.</summary>
        public static string Folder()
        {
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "p003b-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>A private field of a form or page (its controls), as the user reaches them.</summary>
        public static T Field<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                System.Reflection.FieldInfo f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
                if (f != null)
                    return (T)f.GetValue(owner);
            }
            throw new ArgumentException(name);
        }

        public static IPolygon Square(double x, double y, double size)
        {
            IEnvelope extent = new EnvelopeClass();
            extent.PutCoords(x, y, x + size, y + size);
            IPolygon area = new PolygonClass();
            ((ISegmentCollection)area).SetRectangle(extent);
            area.SpatialReference = new SpatialReferenceEnvironmentClass().CreateGeographicCoordinateSystem((int)esriSRGeoCSType.esriSRGeoCS_WGS1984);
            return area;
        }
    }
}
