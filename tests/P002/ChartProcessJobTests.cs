using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.StandIn;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.PCat;
using ESRI.Production.Aviation.WelreTo;
using ESRI.Production.Aviation.WelreTo.AeroAnno;
using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Processes;
using ESRI.Production.Engine;
using Tests.P001;
using Tests.P003;
using Xunit;
using static Tests.P002.NavaidProcessJobTests;

namespace Tests.P002
{
    /// <summary>
    /// J2.30 aero processes that work chart by chart on the selected charts of the production database, run as
    /// their runner runs them: Init(chart list, hWnd, cancel tracker), Validate, Execute.
    /// </summary>
    public class ChartProcessJobTests
    {
        /// <summary>
        /// Holding-pattern MagVar (AeroHPVar): the holding pattern at a shown waypoint of the chart takes the
        /// waypoint's magnetic variation, and its rotation becomes bearing + waypoint angle + variation.
        /// </summary>
        [Fact]
        public void HoldingPatternsTakeTheVariationOfTheirWaypoint()
        {
            string dir = TestStore.NewDirectory();
            string path = Path.Combine(dir, "aero.gdb");
            IFeatureWorkspace data = TestStore.Create(path,
                "Waypoints:point:MAPID,client_key,mag_var=d,ANGLE=d,ShowIt=i",
                "HoldingPattern:polyline:MAPID,wptkey,mag_var=d,rotation=d,bearing=d,LastUpdate=t");
            TestStore.Add(data, "Waypoints", TestStore.Point(1, 1), "MAPID", "L-1A", "client_key", "W1", "mag_var", -5.0, "ANGLE", 10.0, "ShowIt", 1);
            TestStore.Add(data, "Waypoints", TestStore.Point(2, 2), "MAPID", "L-1A", "client_key", "W2", "mag_var", 3.0, "ANGLE", 0.0, "ShowIt", 0);
            int h1 = TestStore.Add(data, "HoldingPattern", null, "MAPID", "L-1A", "wptkey", "W1", "bearing", 90.0);
            int h2 = TestStore.Add(data, "HoldingPattern", null, "MAPID", "L-1A", "wptkey", "W2", "bearing", 90.0);
            IPCatInstanceList charts = StartOn(dir, data);
            ExceptionHandler.Clear();

            AeroHPVar process = new AeroHPVar();
            process.Init(charts, 0, Cancel());
            Assert.Equal(aeroProcessValidateResult.aeroEditAction_Enable, process.Validate());
            Assert.Equal(aeroProcessExecuteResult.aeroEditResult_Succeeded, process.Execute());

            Assert.Null(ExceptionHandler.LastException);
            IFeatureClass patterns = TestStore.Reopen(path).OpenFeatureClass("HoldingPattern");
            Assert.Equal(-5.0, Value(patterns, h1, "mag_var"));
            Assert.Equal(95.0, Value(patterns, h1, "rotation"));
            Assert.IsType<DateTime>(Value(patterns, h1, "LastUpdate"));
            // The waypoint that is not shown is not read.
            Assert.Equal(DBNull.Value, Value(patterns, h2, "mag_var"));
        }

        /// <summary>
        /// MTR point on/off route (AeroMTRPointOffSet): of the MTR points of the chart that lie at one place, the
        /// first in the order IR before VR (then by number) is on route and the others off route; a point alone
        /// is on route.
        /// </summary>
        [Fact]
        public void OfTheMtrPointsAtOnePlaceTheFirstIsOnRouteTheOthersOff()
        {
            string dir = TestStore.NewDirectory();
            string path = Path.Combine(dir, "aero.gdb");
            IFeatureWorkspace data = TestStore.Create(path,
                "MTRPoints:point:MAPID,num_identifier=i,str_identifier,client_key,Classification=i,Route_type,fc_subtype=i,Point_ID,LastUpdate=t");
            int vr = TestStore.Add(data, "MTRPoints", TestStore.Point(1, 1), "MAPID", "L-1A", "num_identifier", 10, "str_identifier", "", "client_key", "M1",
                "Route_type", "VR", "fc_subtype", 1, "Point_ID", "A");
            int ir = TestStore.Add(data, "MTRPoints", TestStore.Point(1, 1), "MAPID", "L-1A", "num_identifier", 20, "str_identifier", "", "client_key", "M2",
                "Route_type", "IR", "fc_subtype", 1, "Point_ID", "B");
            int alone = TestStore.Add(data, "MTRPoints", TestStore.Point(4, 4), "MAPID", "L-1A", "num_identifier", 30, "str_identifier", "", "client_key", "M3",
                "Route_type", "VR", "fc_subtype", 1, "Point_ID", "C", "Classification", 2);
            int elsewhere = TestStore.Add(data, "MTRPoints", TestStore.Point(4, 4), "MAPID", "L-2A", "num_identifier", 30, "str_identifier", "", "client_key", "M4",
                "Route_type", "VR", "fc_subtype", 1, "Point_ID", "D");
            IPCatInstanceList charts = StartOn(dir, data);
            ExceptionHandler.Clear();

            AeroMTRPointOffSet process = new AeroMTRPointOffSet();
            process.Init(charts, 0, Cancel());
            Assert.Equal(aeroProcessValidateResult.aeroProcessValidateSuccessfull, process.Validate());
            Assert.Equal(aeroProcessExecuteResult.aeroProcessExecuteResultSuccess, process.Execute());

            Assert.Null(ExceptionHandler.LastException);
            IFeatureClass points = TestStore.Reopen(path).OpenFeatureClass("MTRPoints");
            Assert.Equal(1, Convert.ToInt32(Value(points, ir, "Classification")));
            Assert.Equal(2, Convert.ToInt32(Value(points, vr, "Classification")));
            Assert.Equal(1, Convert.ToInt32(Value(points, alone, "Classification")));
            Assert.Equal(DBNull.Value, Value(points, elsewhere, "Classification"));
        }

        /// <summary>
        /// Chart type (AeroPopulateChartType): the ATS routes and airports of each selected chart take the chart's
        /// type, L, H or B, from its description (B when it names none).
        /// </summary>
        [Fact]
        public void RoutesAndAirportsTakeTheTypeOfTheirChart()
        {
            string dir = TestStore.NewDirectory();
            string path = Path.Combine(dir, "aero.gdb");
            IFeatureWorkspace data = TestStore.Create(path,
                "ATSRoutes:polyline:MAPID,ChartType,LastUpdate=t", "Airports:point:MAPID,ChartType,LastUpdate=t");
            int low = TestStore.Add(data, "ATSRoutes", null, "MAPID", "L-1A", "ChartType", "B");
            int both = TestStore.Add(data, "ATSRoutes", null, "MAPID", "L-2A");
            int other = TestStore.Add(data, "ATSRoutes", null, "MAPID", "L-3A", "ChartType", "H");
            int airport = TestStore.Add(data, "Airports", TestStore.Point(1, 1), "MAPID", "L-1A");
            IPCatInstanceList charts = StartOn(dir, data, "L-1A:Low", "L-2A");
            ExceptionHandler.Clear();

            AeroPopulateChartType process = new AeroPopulateChartType();
            process.Init(charts, 0, Cancel());
            Assert.Equal(aeroProcessValidateResult.eAeroValidated, process.Validate());
            Assert.Equal(aeroProcessExecuteResult.eAeroSuccess, process.Execute());

            Assert.Null(ExceptionHandler.LastException);
            IFeatureWorkspace saved = TestStore.Reopen(path);
            IFeatureClass routes = saved.OpenFeatureClass("ATSRoutes");
            Assert.Equal("L", Value(routes, low, "ChartType"));
            Assert.IsType<DateTime>(Value(routes, low, "LastUpdate"));
            Assert.Equal("B", Value(routes, both, "ChartType"));
            Assert.Equal("H", Value(routes, other, "ChartType"));
            Assert.Equal("L", Value(saved.OpenFeatureClass("Airports"), airport, "ChartType"));
        }

        /// <summary>Chart type, MTR point on/off route, navaid route status and waypoint symbology do not validate
        /// while the product library has no workspace, though the production database has one.</summary>
        [Fact]
        public void ChartProcessesDoNotValidateWithoutTheProductLibrary()
        {
            string dir = TestStore.NewDirectory();
            IFeatureWorkspace data = TestStore.Create(Path.Combine(dir, "aero.gdb"), "ATSRoutes:polyline:MAPID,ChartType,LastUpdate=t");
            IPCatInstanceList charts = StartOn(dir, data);
            ChartLeadTextTests.StartEngine(null, (IWorkspace)data);

            // Each process shows its message for a missing workspace, and no other.
            foreach (Tuple<IAeroProcess, string> run in new[] {
                Tuple.Create((IAeroProcess)new AeroPopulateChartType(), ESRI.Production.Aviation.WelreTo.Properties.Resources.MapIdMissing),
                Tuple.Create((IAeroProcess)new AeroMTRPointOffSet(), ESRI.Production.Aviation.WelreTo.Properties.Resources.ProcessCancle),
                Tuple.Create((IAeroProcess)new AeroNavCalcRouteStatus(), ESRI.Production.Aviation.WelreTo.Properties.Resources.WSNotValid),
                Tuple.Create((IAeroProcess)new AeroWptSymbology(), ESRI.Production.Aviation.WelreTo.Properties.Resources.WSNotValid) })
            {
                run.Item1.Init(charts, 0, Cancel());
                List<string> messages = StoreAndDialogTestSupport.RunDialogs(() =>
                    Assert.Equal(aeroProcessValidateResult.eAeroValidatedFailed, run.Item1.Validate()), form => false);
                Assert.Equal(new[] { run.Item2 }, messages.ToArray());
            }
        }

        /// <summary>
        /// Chart lead text (ChartLeadTextCalculatorAP): a route of the chart that leaves it gets, at its end off the
        /// chart, the ident of the waypoint there; the run is reported done without errors.
        /// </summary>
        [Fact]
        public void RoutesLeavingTheChartGetTheIdentOfTheWaypointBeyond()
        {
            string dir = TestStore.NewDirectory();
            string path = Path.Combine(dir, "aero.gdb");
            IFeatureWorkspace data = TestStore.Create(path,
                "ATSRoutes:polyline:MAPID,FC_SUBTYPE=i,CLIENT_KEY,WPT1_KEY,WPT2_KEY,ChartLeadShowIt=i,FromText,ToText",
                "Waypoints:point:MAPID,CLIENT_KEY,WPT_IDENT,FREQ_CLASS,NAV_COFLAG=i,NAVFLAGKEY,WGS_LAT,WGS_LONG",
                "Navaids:point:MAPID,CLIENT_KEY,FC_SUBTYPE=i,NAME,NAV_IDENT");
            TestStore.Add(data, "Waypoints", TestStore.Point(5, 5), "MAPID", "MASTER", "CLIENT_KEY", "W1", "WPT_IDENT", "INNER", "NAV_COFLAG", 0);
            TestStore.Add(data, "Waypoints", TestStore.Point(15, 5), "MAPID", "MASTER", "CLIENT_KEY", "W2", "WPT_IDENT", "NEXTA", "NAV_COFLAG", 0);
            int route = TestStore.Add(data, "ATSRoutes", TestStore.Line(5, 5, 15, 5), "MAPID", "L-1A", "FC_SUBTYPE", 1, "CLIENT_KEY", "R1", "WPT1_KEY", "W1", "WPT2_KEY", "W2");
            // Both charts are in the catalog; the first is selected.
            IPCatInstanceList charts = new ComPCatInstanceList();
            charts.Add(StartOn(dir, data, "L-1A", "L-2A").Item(0));
            ExceptionHandler.Clear();

            ChartLeadTextCalculatorAP process = new ChartLeadTextCalculatorAP();
            process.Init(charts, 0, Cancel());
            Assert.Equal(aeroProcessValidateResult.aeroProcessValidateResultValid, process.Validate());
            Assert.Equal(aeroProcessExecuteResult.aeroProcessExecuteResultNoErrors, process.Execute());

            Assert.Null(ExceptionHandler.LastException);
            IFeatureClass routes = data.OpenFeatureClass("ATSRoutes");
            Assert.Equal("", Value(routes, route, "FromText"));
            Assert.EndsWith(">NEXTA</CLR></FNT>", (string)Value(routes, route, "ToText"));
        }

        /// <summary>
        /// Update annotation (apUpdateAnno with frmSelectFeatureClasses): the user picks the feature-linked
        /// annotation class and agrees to delete annotation of deleted features; the chart's annotation takes the
        /// text its label class makes from its feature now, and annotation of a deleted feature is deleted. The
        /// annotation of another chart is left as it was. The window the process runs from is enabled again after the
        /// picker, whether a class was chosen or not.
        /// </summary>
        [Fact]
        public void TheChartsAnnotationIsRefreshedFromItsFeatures()
        {
            string dir = TestStore.NewDirectory();
            string path = Path.Combine(dir, "aero.gdb");
            IFeatureWorkspace data = TestStore.Create(path, "NAVAIDS:point:MAPID,Name", "Waypoints:point:MAPID");
            IFeatureClass navaids = data.OpenFeatureClass("NAVAIDS");
            IFeatureClass annotation = AnnotationConversionTests.CreateAnnotationClass(data, "NAVAIDSAnno");
            IFieldEdit mapID = new FieldClass();
            mapID.Name_2 = "MAPID";
            mapID.Type_2 = esriFieldType.esriFieldTypeString;
            annotation.AddField(mapID);
            data.CreateRelationshipClass("NAVAIDSAnno_NAVAIDS", navaids, annotation, "Annotation", "Feature", esriRelCardinality.esriRelCardinalityOneToMany,
                esriRelNotification.esriRelNotificationForward, true, false, null, navaids.OIDFieldName, "", "FeatureID", "");
            ILabelEngineLayerProperties2 label = new LabelEngineLayerPropertiesClass();
            label.Expression = "[Name]";
            ((IAnnotationClassExtension)annotation.Extension).AnnoProperties.Add((IAnnotateLayerProperties)label);
            int navaid = TestStore.Add(data, "NAVAIDS", TestStore.Point(1, 1), "MAPID", "L-1A", "Name", "ZURICH EAST");
            int stale = Annotation(data, annotation, "ZURICH", navaid, "L-1A");
            int orphan = Annotation(data, annotation, "GONE", 99, "L-1A");
            int elsewhere = Annotation(data, annotation, "ZURICH", navaid, "L-2A");
            IPCatInstanceList charts = StartOn(dir, data);
            ExceptionHandler.Clear();

            // The process runs from the runner's window; OK in the picker with no class checked fails validation.
            Form runner = new Form { Text = "Process runner" };
            runner.Show();
            runner.Activate();
            Application.DoEvents();
            apUpdateAnno none = new apUpdateAnno();
            none.Init(charts, 0, Cancel());
            List<string> closedNone = StoreAndDialogTestSupport.RunDialogs(() => Assert.Equal(aeroProcessValidateResult.aeroProcessValidateFail, none.Validate()), form =>
            {
                if (!(form is frmSelectFeatureClasses)) return false;
                ((Button)form.Controls.Find("cmdOkay", true)[0]).PerformClick();
                return true;
            });
            Application.DoEvents();
            bool enabledAfterNone = runner.Enabled;

            apUpdateAnno process = new apUpdateAnno();
            process.Init(charts, 0, Cancel());
            string[] offered = null;
            int steps = 0;
            List<string> closed = StoreAndDialogTestSupport.RunDialogs(() => Assert.Equal(aeroProcessValidateResult.aeroProcessValidateCompleted, process.Validate()), form =>
            {
                if (++steps > 20) return false;
                frmSelectFeatureClasses selector = form as frmSelectFeatureClasses;
                if (selector != null)
                {
                    CheckedListBox list = (CheckedListBox)selector.Controls.Find("lstFeatureClasses", true)[0];
                    offered = list.Items.Cast<object>().Select(o => o.ToString()).ToArray();
                    list.SetItemChecked(0, true);
                    ((Button)selector.Controls.Find("cmdOkay", true)[0]).PerformClick();
                    return true;
                }
                // The question whether to delete annotation of deleted features is answered Yes.
                Button yes = form.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                if (yes == null) return false;
                yes.PerformClick();
                return true;
            });
            Application.DoEvents();
            bool enabledAfterClasses = runner.Enabled;
            runner.Close();
            // The runner's window takes input again once the picker is closed.
            Assert.True(enabledAfterNone);
            Assert.True(enabledAfterClasses);
            Assert.Empty(closedNone);
            Assert.Empty(closed);
            Assert.Equal(new[] { "NAVAIDSAnno" }, offered);
            Assert.Equal(aeroProcessExecuteResult.aeroProcessExecuteCompleted, process.Execute());

            Assert.Null(ExceptionHandler.LastException);
            IFeatureClass saved = TestStore.Reopen(path).OpenFeatureClass("NAVAIDSAnno");
            Assert.Equal(2, saved.FeatureCount(null));
            Assert.Equal("ZURICH EAST", Value(saved, stale, "TextString"));
            Assert.Equal("ZURICH", Value(saved, elsewhere, "TextString"));
            Assert.Throws<COMException>(() => saved.GetFeature(orphan));
        }

        private static int Annotation(IFeatureWorkspace data, IFeatureClass annotation, string text, int navaid, string chart)
        {
            IFeature feature = annotation.CreateFeature();
            ITextElement element = new TextElementClass();
            element.Text = text;
            ((IElement)element).Geometry = TestStore.Point(1, 1);
            ((IAnnotationFeature)feature).Annotation = (IElement)element;
            ((IAnnotationFeature)feature).LinkedFeatureID = navaid;
            feature.set_Value(annotation.FindField("AnnotationClassID"), 0);
            feature.set_Value(annotation.FindField("MAPID"), chart);
            feature.Store();
            GdbStore.Save((IWorkspace)data);
            return feature.OID;
        }
    }
}
