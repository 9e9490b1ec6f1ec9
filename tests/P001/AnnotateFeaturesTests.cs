/*
 * Tests annotation of selected airports. AirportMap builds a store with an airport class and a
 * feature-linked annotation class, joins them by a relationship class and gives the annotation
 * class a label on [NAME_TXT], then puts both into a map. Each test derives layer mappings from
 * that map, runs an annotation engine through WithTimeout and reads the annotation class back. The
 * single-map run annotates only the selected airports and adds nothing on a second run. The chart
 * batch stamps each annotation with its chart's path and two flags, and the airport batch stores
 * sign text elements.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Aeronautical.Engine.AeroSignage;
using ESRI.Production.Aeronautical.Engine.Annotation;
using ESRI.Production.Aeronautical.Engine.PCat;
using ESRI.Production.Engine;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// J1.9: annotate selected features: each selected airport gets one annotation feature, linked to it, with
    /// the text of its label class; features that already have annotation are left out.
    /// </summary>
    public class AnnotateFeaturesTests
    {
        /// <summary>A map with the airport layer and its feature-linked annotation layer (label class [NAME_TXT]).</summary>
        internal static IMap AirportMap(string gdb, out IFeatureClass airports, out IFeatureClass annotation, params string[] names)
        {
            // Besides the airports, the store holds a PCAT_INSTANCE polygon class for chart
            // instances, which only the batch-per-chart test fills.
            IFeatureWorkspace workspace = TestStore.Create(gdb, "AirportHeliport:point:NAME_TXT,MAPID_TXT",
                "PCAT_INSTANCE:polygon:SOLUTION,CLASSNAME,SERIESNAME,PRODUCTNAME,INSTANCENAME,PATH,MAPSCALE=d,REFERENCESCALE=d");
            airports = workspace.OpenFeatureClass("AirportHeliport");
            annotation = AnnotationConversionTests.CreateAnnotationClass(workspace, "AirportHeliportAnno");
            // MAPID_TXT is added as text and the other two as integers. The batch-per-chart test
            // reads all three back from each new annotation.
            foreach (string field in new[] { "MAPID_TXT", "ISVISIBLE", "AnnoSizeChange" })
            {
                IFieldEdit added = new FieldClass();
                added.Name_2 = field;
                added.Type_2 = field == "MAPID_TXT" ? esriFieldType.esriFieldTypeString : esriFieldType.esriFieldTypeInteger;
                annotation.AddField(added);
            }
            // The relationship class makes the annotation feature-linked. Airports are the origin
            // and annotation the destination, one to many, with forward notification and composite
            // set to true. The annotation's FeatureID holds the airport's OID, which is how
            // LinkedFeatureID later leads back to an airport.
            workspace.CreateRelationshipClass("AirportHeliportAnno_AirportHeliport", airports, annotation, "Annotation", "Feature",
                esriRelCardinality.esriRelCardinalityOneToMany, esriRelNotification.esriRelNotificationForward, true, false, null,
                airports.OIDFieldName, "", "FeatureID", "");
            ILabelEngineLayerProperties2 label = new LabelEngineLayerPropertiesClass();
            label.Expression = "[NAME_TXT]";
            // The label is bound to annotation class 0, so every new annotation feature falls into
            // that class and its text comes from the airport's NAME_TXT.
            label.AnnotationClassID = 0;
            ((IAnnotationClassExtension)annotation.Extension).AnnoProperties.Add((IAnnotateLayerProperties)label);
            // Airports are placed at x = 10, 11, 12 and so on along y = 50, in the order the names
            // are passed. For example, "EAFF" passed second lands at (11, 50).
            for (int i = 0; i < names.Length; i++)
            {
                IPoint point = new PointClass();
                point.PutCoords(10 + i, 50);
                TestStore.Add(workspace, "AirportHeliport", point, "NAME_TXT", names[i]);
            }

            // The airport layer is added first and the annotation layer second. Because a later
            // layer sits above, the airport layer ends at index 1.
            IMap map = new MapClass();
            IGeoFeatureLayer airportLayer = new FeatureLayerClass();
            airportLayer.FeatureClass = airports;
            map.AddLayer(airportLayer);
            // An FDOGraphicsLayer is the layer kind that draws a geodatabase annotation class, so
            // the mapping generator can find it as annotation.
            IFeatureLayer annoLayer = new FDOGraphicsLayerClass();
            annoLayer.FeatureClass = annotation;
            map.AddLayer(annoLayer);
            return map;
        }

        /// <summary>
        /// Runs the job on a thread-pool task and fails the test if the task has not ended after 60
        /// seconds. GetAwaiter().GetResult() then rethrows any exception from the job as itself
        /// rather than wrapped.
        /// </summary>
        internal static void WithTimeout(Action job)
        {
            Task run = Task.Run(job);
            Assert.True(run.Wait(TimeSpan.FromSeconds(60)), "the job did not end within a minute");
            run.GetAwaiter().GetResult();
        }

        [Fact]
        public void CreateAnnotationForSelectedFeatures_AnnotatesTheSelectedAirportsOnce()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "airports.gdb");
            IFeatureClass airports, annotation;
            IMap map = AirportMap(gdb, out airports, out annotation, "EADD", "EAFF", "EAGG");
            // Index 1 is the airport layer, since the annotation layer added after it sits at
            // index 0.
            IFeatureLayer airportLayer = (IFeatureLayer)map.get_Layer(1);
            IQueryFilter filter = new QueryFilterClass();
            // The selection leaves out EAFF, so only EADD at x = 10 and EAGG at x = 12 are
            // selected.
            filter.WhereClause = "NAME_TXT <> 'EAFF'";
            ((IFeatureSelection)airportLayer).SelectionSet = airports.Select(filter, esriSelectionType.esriSelectionTypeHybrid, esriSelectionOption.esriSelectionOptionNormal, null);

            IAnnotationLayerMappingCollection mappings = AnnotationLayerMappingGenerator.GetMappingForFeatureLinkedAnnotationLayers(map);
            ICreateAnnotationForSelectedFeatures create = new CreateAnnotationForSelectedFeatures(map, mappings, pltsAnnoCreationOption.pltsAnnoCreateNew, null);
            IAnnotateMapFeatureStatisticsCollection statistics = null;
            WithTimeout(() => statistics = create.CreateAnnotation(new GetAirportFeaturesToAnnotate("MAPID_TXT", null, true)));

            // Two annotations for three airports show that the unselected airport was left out.
            Assert.Equal(2, annotation.FeatureCount(null));
            IFeatureCursor cursor = annotation.Search(null, false);
            for (IFeature anno = cursor.NextFeature(); anno != null; anno = cursor.NextFeature())
            {
                // Each annotation leads back to its airport through LinkedFeatureID, and its text
                // must equal that airport's name, following the [NAME_TXT] label.
                IFeature airport = airports.GetFeature(((IAnnotationFeature)anno).LinkedFeatureID);
                Assert.Equal(airport.get_Value(airport.Fields.FindField("NAME_TXT")), ((ITextElement)((IAnnotationFeature)anno).Annotation).Text);
            }
            // The statistics hold one entry, and that entry carries both new annotations.
            Assert.Equal(1, statistics.Count);
            Assert.Equal(2, statistics.GetItem(0).AllAnnotation.Count);

            // A second run finds both already annotated.
            WithTimeout(() => statistics = create.CreateAnnotation(new GetAirportFeaturesToAnnotate("MAPID_TXT", null, true)));
            // The count stays at 2, so the second run created nothing for airports that already
            // had annotation.
            Assert.Equal(2, annotation.FeatureCount(null));
        }

        [Fact]
        public void BatchAnnotateSelectedFeatures_AnnotatesEachChartAndMarksItsAnnotation()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "charts.gdb");
            IFeatureClass airports, annotation;
            IMap map = AirportMap(gdb, out airports, out annotation, "EADD", "EAFF");
            IFeatureWorkspace workspace = (IFeatureWorkspace)((IDataset)airports).Workspace;
            // The chart's footprint spans x 9 to 12 and y 49 to 52, which covers both airports at
            // (10, 50) and (11, 50). Its PATH is the key that GetPCatEntryByPath looks up next.
            TestStore.Add(workspace, "PCAT_INSTANCE", TestStore.Polygon(9, 49, 12, 49, 12, 52, 9, 52), "SOLUTION", "Aeronautical",
                "CLASSNAME", "ENR", "SERIESNAME", "Low", "PRODUCTNAME", "L-1", "INSTANCENAME", "L-1A", "PATH", "ENR::Low::L-1::L-1A", "MAPSCALE", 500000.0, "REFERENCESCALE", 500000.0);
            IPCatInstanceList charts = new ComPCatInstanceList();
            charts.Add((IPCatInstance)new PCatEnvironmentClass((IWorkspace)workspace).GetPCatEntryByPath("ENR::Low::L-1::L-1A"));

            IAnnotationLayerMappingCollection mappings = AnnotationLayerMappingGenerator.GetMappingForFeatureLinkedAnnotationLayers(map);
            ICreateAnnotationForSelectedFeaturesInBatch batch = new CreateAnnotationForCartoFeatures(charts,
                new GetAirportFeaturesToAnnotate("MAPID_TXT", null, false), "MAPID_TXT", ((IActiveView)map).ScreenDisplay, null);
            // The batch over charts is given a cancel tracker with a step progressor, while the
            // airport batch below passes null instead.
            ITrackCancel cancel = new CancelTrackerClass();
            cancel.Progressor = new StepProgressorClass();
            IAnnotateMapBatchStatisticsCollection statistics = null;
            WithTimeout(() => statistics = new BatchAnnotateSelectedFeatures().CreateAnnotation(map, mappings,
                pltsAnnoCreationOption.pltsAnnoCreateNew, batch, new AnnotationProcessCollectionClass(), cancel));

            Assert.Equal(1, statistics.Count);
            Assert.Equal(2, annotation.FeatureCount(null));
            IFeatureCursor cursor = annotation.Search(null, false);
            for (IFeature anno = cursor.NextFeature(); anno != null; anno = cursor.NextFeature())
            {
                // Every annotation carries the chart's PATH in MAPID_TXT, ISVISIBLE set to 1 and
                // AnnoSizeChange set to 0.
                Assert.Equal("ENR::Low::L-1::L-1A", anno.get_Value(annotation.FindField("MAPID_TXT")));
                Assert.Equal(1, anno.get_Value(annotation.FindField("ISVISIBLE")));
                Assert.Equal(0, anno.get_Value(annotation.FindField("AnnoSizeChange")));
            }
        }

        [Fact]
        public void BatchAnnotateSelectedFeatures_TurnsAirportAnnotationIntoSignText()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "airports.gdb");
            IFeatureClass airports, annotation;
            IMap map = AirportMap(gdb, out airports, out annotation, "EADD", "EAFF");

            IAnnotationLayerMappingCollection mappings = AnnotationLayerMappingGenerator.GetMappingForFeatureLinkedAnnotationLayers(map);
            // The airport batch is built with null where the chart batch takes its list of chart
            // instances.
            ICreateAnnotationForSelectedFeaturesInBatch batch = new CreateAnnotationForAirportFeatures(null,
                new GetAirportFeaturesToAnnotate("MAPID_TXT", null, false), "MAPID_TXT", ((IActiveView)map).ScreenDisplay, null);
            IAnnotateMapBatchStatisticsCollection statistics = null;
            WithTimeout(() => statistics = new BatchAnnotateSelectedFeatures().CreateAnnotation(map, mappings,
                pltsAnnoCreationOption.pltsAnnoCreateNew, batch, new AnnotationProcessCollectionClass(), null));

            Assert.Equal(1, statistics.Count);
            Assert.Equal(2, annotation.FeatureCount(null));
            IFeatureCursor cursor = annotation.Search(null, false);
            for (IFeature anno = cursor.NextFeature(); anno != null; anno = cursor.NextFeature())
            {
                // Assert.IsType requires exactly AeroSignTextElement, not just any text element,
                // and its text must still be the linked airport's name.
                AeroSignTextElement sign = Assert.IsType<AeroSignTextElement>(((IAnnotationFeature)anno).Annotation);
                IFeature airport = airports.GetFeature(((IAnnotationFeature)anno).LinkedFeatureID);
                Assert.Equal(airport.get_Value(airport.Fields.FindField("NAME_TXT")), sign.Text);
            }
        }
    }
}
