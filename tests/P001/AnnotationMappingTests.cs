/*
 * Checks how annotation layer mappings are built from a map's layers, and how annotation classes
 * are copied into a source layer's labeling properties. The first test builds its map by hand: one
 * feature class, one annotation class linked to it by a relationship class and one annotation
 * class with no link, each in its own layer. The second test starts from the map that
 * AnnotateFeaturesTests.AirportMap returns and adds a second annotation class before copying.
 */
using System.IO;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Annotation;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// J1.8: the annotation layer mappings of a map: a feature-linked annotation class maps to the map's layer of its
    /// source feature class, an annotation class not linked to any maps to no layer.
    /// </summary>
    public class AnnotationMappingTests
    {
        [Fact]
        public void AnnotationLayerMappings_PairLinkedSublayersWithTheirSourceLayers()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "map.gdb");
            IFeatureWorkspace workspace = TestStore.Create(gdb, "Airspace:polygon:NAME_TXT");
            IFeatureClass airspace = workspace.OpenFeatureClass("Airspace");
            IFeatureClass linked = AnnotationConversionTests.CreateAnnotationClass(workspace, "AirspaceAnno");
            // The relationship class, keyed by the airspace OID and the annotation's FeatureID,
            // makes AirspaceAnno feature-linked; ChartNotes gets no relationship.
            workspace.CreateRelationshipClass("AirspaceAnno_Airspace", airspace, linked, "Annotation", "Feature",
                esriRelCardinality.esriRelCardinalityOneToMany, esriRelNotification.esriRelNotificationForward, true, false, null,
                airspace.OIDFieldName, "", "FeatureID", "");
            IFeatureClass free = AnnotationConversionTests.CreateAnnotationClass(workspace, "ChartNotes");

            IMap map = new MapClass();
            IGeoFeatureLayer airspaceLayer = new FeatureLayerClass();
            airspaceLayer.FeatureClass = airspace;
            ((IFeatureLayerDefinition)airspaceLayer).DefinitionExpression = "NAME_TXT IS NOT NULL";
            map.AddLayer(airspaceLayer);
            IFeatureLayer linkedLayer = new FDOGraphicsLayerClass();
            linkedLayer.FeatureClass = linked;
            map.AddLayer(linkedLayer);
            IFeatureLayer freeLayer = new FDOGraphicsLayerClass();
            freeLayer.FeatureClass = free;
            map.AddLayer(freeLayer);

            IAnnotationLayerMappingCollection all = AnnotationLayerMappingGenerator.GetMappingForAllAnnotationLayers(map);
            // There is one mapping for each annotation layer, linked or not, so two here; the
            // airspace feature layer itself gives none.
            Assert.Equal(2, all.Count);

            IAnnotationLayerMapping linkedMapping = AnnotationLayerMappingGenerator.GetMappingForFeatureLinkedAnnotationLayers(map).GetItem(0);
            Assert.True(linkedMapping.FeatureLinked);
            Assert.Same(airspaceLayer, linkedMapping.SourceFeatureLayer);
            // The mapping's sublayer belongs to the linked class's annotation layer, and its
            // source is the airspace layer reached through the relationship.
            Assert.Same(linkedLayer, linkedMapping.AnnoSubLayer.Parent);
            Assert.Equal("NAME_TXT IS NOT NULL", linkedMapping.OriginalDefinitionQuery);

            IAnnotationLayerMappingCollection notLinked = AnnotationLayerMappingGenerator.GetMappingForNonFeatureLinkedAnnotationLayers(map);
            Assert.Equal(1, notLinked.Count);
            Assert.False(notLinked.GetItem(0).FeatureLinked);
            // Without a relationship there is no source feature layer to map to.
            Assert.Null(notLinked.GetItem(0).SourceFeatureLayer);
            Assert.Same(freeLayer, notLinked.GetItem(0).AnnoSubLayer.Parent);
        }

        [Fact]
        public void CopyAnnotationProperties_GivesTheCopyTheSublayersClassIdAndLeavesTheSublayerAlone()
        {
            IFeatureClass airports, annotation;
            IMap map = AnnotateFeaturesTests.AirportMap(Path.Combine(TestStore.NewDirectory(), "airports.gdb"), out airports, out annotation);
            IAnnotateLayerPropertiesCollection classes = ((IAnnotationClassExtension)annotation.Extension).AnnoProperties;
            // The new annotation class is appended, so it has index 1 in the extension's
            // properties, and the mapping below names sublayer 1.
            ILabelEngineLayerProperties2 second = new LabelEngineLayerPropertiesClass();
            second.Expression = "[NAME_TXT]";
            classes.Add((IAnnotateLayerProperties)second);
            IGeoFeatureLayer airportLayer = (IGeoFeatureLayer)map.get_Layer(1);
            IAnnotationLayerMappingCollection mappings = new AnnotationLayerMappingCollection();
            mappings.Add(new AnnotationLayerMapping(airportLayer, new AnnotationSublayerClass((IAnnotationLayer)map.get_Layer(0), 1),
                true, false, "", "", false, "MAPID_TXT"));

            // The copy must give the airport layer's first labeling class a new object whose
            // AnnotationClassID is the sublayer's index, 1. The added class keeps its own ID of 0.
            new AnnotationPropertiesToLabelingProperties(mappings).CopyAnnotationPropertiesToSourceFeatureLayers();

            IAnnotateLayerProperties copied;
            IElementCollection placed, unplaced;
            airportLayer.AnnotationProperties.QueryItem(0, out copied, out placed, out unplaced);
            Assert.NotSame(second, copied);
            Assert.Equal(1, ((ILabelEngineLayerProperties2)copied).AnnotationClassID);
            Assert.Equal(0, second.AnnotationClassID);
        }
    }
}
