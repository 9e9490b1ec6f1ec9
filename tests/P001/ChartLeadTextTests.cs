using System.IO;
using System.Reflection;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.DataProcessing;
using ESRI.Production.Aeronautical.Engine.PCat;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// J1.12: chart lead text: a route of the chart that leaves it gets, at its end off the chart, the ident of the
    /// waypoint there (plain when the waypoint lies on another chart of the class, with its coordinates when it lies
    /// off all of them), or the text of the navaid the waypoint stands for.
    /// </summary>
    public class ChartLeadTextTests
    {
        /// <summary>
        /// Starts the engine on the host application with the production framework's product library and the
        /// production database, as the host does when it starts (the engine takes the host's extensions once a
        /// process, so a test that starts again clears what it took before).
        /// </summary>
        internal static void StartEngine(IWorkspace productLibrary, IWorkspace productionDatabase)
        {
            ApplicationClass application = new ApplicationClass("charts.mxd");
            application.AddExtension(new FrameworkExtensionClass(new ProductLibraryClass(productLibrary, "")));
            typeof(AeroReferenceUtilities).GetField("m_ipExtensionManager", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            AeroReferenceUtilities.Initialize(application);
            AeroReferenceUtilities.AeronauticalPDWorkspace = productionDatabase;
        }



        [Fact]
        public void ProcessCharts_WritesTheLeadsOfRoutesLeavingTheChart()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace library = TestStore.Create(Path.Combine(dir, "library.gdb"),
                "PCAT_INSTANCE:polygon:SOLUTION,CLASSNAME,SERIESNAME,PRODUCTNAME,INSTANCENAME,PATH,MAPSCALE=d,REFERENCESCALE=d",
                "PL_ENR_AOI:polygon:NAME");
            TestStore.Add(library, "PCAT_INSTANCE", TestStore.Polygon(0, 0, 10, 0, 10, 10, 0, 10), "SOLUTION", "Aeronautical", "CLASSNAME", "ENR",
                "SERIESNAME", "Low", "PRODUCTNAME", "L-1", "INSTANCENAME", "L-1A", "PATH", "L-1A", "MAPSCALE", 500000.0);
            TestStore.Add(library, "PL_ENR_AOI", TestStore.Polygon(0, 0, 10, 0, 10, 10, 0, 10), "NAME", "L-1A");
            TestStore.Add(library, "PL_ENR_AOI", TestStore.Polygon(10, 0, 20, 0, 20, 10, 10, 10), "NAME", "L-2A");

            IFeatureWorkspace data = TestStore.Create(Path.Combine(dir, "aero.gdb"),
                "ATSRoutes:polyline:MAPID,FC_SUBTYPE=i,CLIENT_KEY,WPT1_KEY,WPT2_KEY,ChartLeadShowIt=i,FromText,ToText",
                "Waypoints:point:MAPID,CLIENT_KEY,WPT_IDENT,FREQ_CLASS,NAV_COFLAG=i,NAVFLAGKEY,WGS_LAT,WGS_LONG",
                "Navaids:point:MAPID,CLIENT_KEY,FC_SUBTYPE=i,NAME,NAV_IDENT,CHANNEL,OPR_HOURS=i,PAIRED_FREQ,VOICE=i,FREQ,TACAN_DME_MODE,OUT_OF_SRVC=i,WGS_LAT,WGS_LONG");
            TestStore.Add(data, "Waypoints", TestStore.Point(5, 5), "MAPID", "MASTER", "CLIENT_KEY", "W1", "WPT_IDENT", "INNER", "NAV_COFLAG", 0);
            TestStore.Add(data, "Waypoints", TestStore.Point(15, 5), "MAPID", "MASTER", "CLIENT_KEY", "W2", "WPT_IDENT", "NEXTA", "NAV_COFLAG", 0,
                "WGS_LAT", "05 00 00N", "WGS_LONG", "015 00 00E");
            TestStore.Add(data, "Waypoints", TestStore.Point(5, -5), "MAPID", "MASTER", "CLIENT_KEY", "W3", "WPT_IDENT", "SOUTH", "NAV_COFLAG", 1,
                "NAVFLAGKEY", "N1");
            TestStore.Add(data, "Navaids", TestStore.Point(5, -5), "MAPID", "MASTER", "CLIENT_KEY", "N1", "FC_SUBTYPE", 4, "NAME", "SOUTHPORT",
                "NAV_IDENT", "SP", "FREQ", "350", "VOICE", 1, "OPR_HOURS", 0, "OUT_OF_SRVC", 1, "WGS_LAT", "05 00 00S", "WGS_LONG", "005 00 00E");
            TestStore.Add(data, "ATSRoutes", TestStore.Line(5, 5, 15, 5), "MAPID", "L-1A", "FC_SUBTYPE", 1, "CLIENT_KEY", "R1", "WPT1_KEY", "W1", "WPT2_KEY", "W2");
            TestStore.Add(data, "ATSRoutes", TestStore.Line(5, -5, 5, 5), "MAPID", "L-1A", "FC_SUBTYPE", 1, "CLIENT_KEY", "R2", "WPT1_KEY", "W3", "WPT2_KEY", "W1");

            StartEngine((IWorkspace)library, (IWorkspace)data);
            IPCatInstanceList charts = new ComPCatInstanceList();
            charts.Add((IPCatInstance)AeroReferenceUtilities.PCatEnvironment.GetPCatEntryByPath("L-1A"));
            ITrackCancel cancel = new CancelTrackerClass();
            cancel.Progressor = new StepProgressorClass();

            Assert.False(ChartLeadTextCalculator.ProcessCharts(charts, cancel));

            IFeatureClass routes = data.OpenFeatureClass("ATSRoutes");
            IFeature r1 = routes.GetFeature(1), r2 = routes.GetFeature(2);
            const string black = "<CLR cyan=\"0\" magenta=\"0\" yellow=\"0\" black=\"100\">";
            Assert.Equal("", r1.get_Value(routes.FindField("FromText")));
            Assert.Equal("<FNT name=\"Tw Cen MT\" size=\"6.8\">" + black + "NEXTA</CLR></FNT>", r1.get_Value(routes.FindField("ToText")));
            Assert.Equal("<FNT name=\"Tw Cen MT\" size=\"6.8\"><CLR cyan=\"0\" magenta=\"35\" yellow=\"50\" black=\"45\">SOUTHPORT\r\n350 SP"
                + "<FNT name=\"Tw Cen MT\" size=\"4\">" + System.Environment.NewLine + "050000S" + System.Environment.NewLine + "0050000E</FNT></CLR></FNT>",
                r2.get_Value(routes.FindField("FromText")));
            Assert.Equal("", r2.get_Value(routes.FindField("ToText")));

            // The merged area of the chart class is kept in the library for the next run.
            IQueryFilter merged = new QueryFilterClass();
            merged.WhereClause = "NAME = 'ENR__Merged'";
            Assert.Equal(1, library.OpenFeatureClass("PL_ENR_AOI").FeatureCount(merged));
        }
    }
}
