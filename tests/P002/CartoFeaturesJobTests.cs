using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aviation.WelreTo.Forms;
using HostExample;
using Tests.P001;
using Tests.P003;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// J2.21 cartographic copies per chart (CreateCartoFeaturesCommand opens CreateCartoFeaturesForm): the master
    /// features of the checked classes that lie on the checked chart are copied for it, with the chart's MAPID, and
    /// the class is recorded for the chart in CartoFeatureCreateLUT.
    /// </summary>
    public class CartoFeaturesJobTests
    {
        /// <summary>
        /// A store that is both the product library (its product catalog holds the given charts, each "path:x1,y1,x2,y2")
        /// and the production database of the ZALTELIO data model, with the classes given.
        /// </summary>
        internal static IFeatureWorkspace AviationStore(string path, string[] charts, params string[] classes)
        {
            IFeatureWorkspace ws = TestStore.Create(path, new[]
            {
                "PCAT_INSTANCE:polygon:SOLUTION,CLASSNAME,SERIESNAME,PRODUCTNAME,INSTANCENAME,PATH,MAPSCALE=d,REFERENCESCALE=d",
                "PL_DataModel:table:NAME", "PL_DataModelVersion:table:MODELID=i,MAJOR=i,MINOR=i,EDITION=i,REVISION=i",
                "PD_DataModelVersion:table:MODELVERSIONID=i",
            }.Concat(classes).ToArray());
            TestStore.Add(ws, "PL_DataModel", null, "NAME", "ZALTELIO");
            TestStore.Add(ws, "PL_DataModelVersion", null, "MODELID", 1, "MAJOR", 10, "MINOR", 2, "EDITION", 1, "REVISION", 0);
            TestStore.Add(ws, "PD_DataModelVersion", null, "MODELVERSIONID", 1);
            foreach (string chart in charts)
            {
                string[] parts = chart.Split(':');
                double[] c = parts[1].Split(',').Select(double.Parse).ToArray();
                TestStore.Add(ws, "PCAT_INSTANCE", TestStore.Polygon(c[0], c[1], c[2], c[1], c[2], c[3], c[0], c[3]), "SOLUTION", "Aeronautical",
                    "CLASSNAME", "ENR", "SERIESNAME", "Low", "PRODUCTNAME", "L", "INSTANCENAME", parts[0], "PATH", parts[0], "MAPSCALE", 500000.0);
            }
            return ws;
        }

        /// <summary>
        /// The application as the host example makes it on the store, the store named the aeronautical production
        /// database (the user's Aviation setting), and the engine started on it.
        /// </summary>
        internal static ApplicationClass StartAviation(IFeatureWorkspace ws)
        {
            AddInHost.SetProductionDatabase((IWorkspace)ws);
            ChartLeadTextTests.StartEngine((IWorkspace)ws, (IWorkspace)ws);
            return AddInHost.CreateApplication((IWorkspace)ws, TextWriter.Null);
        }

        internal static IPoint Point(double x, double y)
        {
            IPoint point = new PointClass();
            point.PutCoords(x, y);
            point.SpatialReference = TestStore.Polygon(0, 0, 1, 0, 1, 1).SpatialReference;
            return point;
        }

        /// <summary>The control of the type with the text, among all the controls of the form.</summary>
        internal static T Find<T>(Control parent, string text) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T && c.Text == text) return (T)c;
                T found = Find<T>(c, text);
                if (found != null) return found;
            }
            return null;
        }

        [Fact]
        public void TheCommandCopiesTheMastersOnTheChart()
        {
            string path = Path.Combine(TestStore.NewDirectory(), "aero.gdb");
            IFeatureWorkspace ws = AviationStore(path, new[] { "ENR-1:0,0,10,10" },
                "Airports:point:MAPID,client_key,NAME", "CartoFeatureCreateLUT:table:MapID,FeatureClassName");
            TestStore.Add(ws, "Airports", Point(5, 5), "MAPID", "MASTER", "client_key", "A1", "NAME", "INSIDE");
            TestStore.Add(ws, "Airports", Point(15, 5), "MAPID", "MASTER", "client_key", "A2", "NAME", "OUTSIDE");
            ApplicationClass app = StartAviation(ws);
            ESRI.Production.Engine.ExceptionHandler.Clear();

            int runs = 0;
            System.Collections.Generic.List<string> messages = ClusterATestSupport.RunDialogs(
                () => AddInHost.Run(app, "{8E525C4A-2BED-4E17-BB65-C1E655E78FA5}", new RunOptions(), TextWriter.Null),
                form =>
                {
                    CreateCartoFeaturesForm carto = form as CreateCartoFeaturesForm;
                    if (carto == null) return false;
                    if (runs++ == 2) return false;
                    // A second run for the same chart makes no second copy.
                    carto.ChartTree.CheckInstance("ENR-1");
                    CheckedListBox classes = (CheckedListBox)carto.Controls.Find("lstFeatureClasses", true).Single();
                    classes.SetItemChecked(classes.Items.IndexOf("Airports"), true);
                    Find<Button>(carto, "OK").PerformClick();
                    return true;
                });

            Assert.Null(ESRI.Production.Engine.ExceptionHandler.LastException);
            IFeatureWorkspace saved = TestStore.Reopen(path);
            Assert.Equal(new[] { "MAPID=ENR-1,client_key=A1,NAME=INSIDE" }, ClusterATestSupport.Rows(saved, "Airports", "MAPID <> 'MASTER'", "MAPID", "client_key", "NAME"));
            Assert.Equal(new[] { "MapID=ENR-1,FeatureClassName=Airports" }, ClusterATestSupport.Rows(saved, "CartoFeatureCreateLUT", null, "MapID", "FeatureClassName"));
            // Each run ends with its message; the dialog is closed after the second.
            string done = ESRI.Production.Aviation.WelreTo.Properties.Resources.CartographicFeatureComp;
            Assert.Equal(new[] { done, done, "" }, messages);
        }
    }
}
