using System;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Engine;
using ESRI.Production.Nautical;

namespace Tests.P003
{
    /// <summary>
    /// Product libraries made for the wizard, export and metadata jobs of cluster B.
    /// </summary>
    internal static class ClusterBTestSupport
    {
        /// <summary>The class name a product library gives the chart solution's products.</summary>
        public static string ChartClass { get { return new EnumToStringConverterClass().SolutionToString(NauticalSolutionType.CSType); } }

        /// <summary>A product library (a solution of its own, so that the entry settings kept per process don't meet)
        /// with one product a name in the class's series Charts, each with one instance over the area given.</summary>
        public static IFeatureWorkspace Library(string className, IGeometry area, params string[] products)
        {
            IFeatureWorkspace pl = NauticalStore.Create(
                "PCAT_INSTANCE:polygon:SOLUTION,CLASSNAME,SERIESNAME,PRODUCTNAME,INSTANCENAME,PATH,MAPSCALE=d");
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

        /// <summary>The application on the data store, with the production framework on the product library.</summary>
        public static ApplicationClass Application(IFeatureWorkspace data, IFeatureWorkspace pl)
        {
            ApplicationClass app = NauticalStore.Application(data);
            app.AddExtension(new FrameworkExtensionClass(new ProductLibraryClass((IWorkspace)pl, "")));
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
