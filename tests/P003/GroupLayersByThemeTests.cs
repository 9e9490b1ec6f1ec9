using System.Collections.Generic;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Nautical.Commands;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class GroupLayersByThemeTests
    {
        // J3.20: the layers are put in group layers named by the theme DBS_FC_VVT gives their feature class.
        [Fact]
        public void LayersAreGroupedByTheirTheme()
        {
            IFeatureWorkspace ws = NauticalStore.Create("DBS_FC_VVT:table:FeatureClass,GroupTheme",
                "DEPARE:polygon:DRVAL1=d", "SOUNDG:point:VALSOU=d", "BOYLAT:point:COLOUR", "Other:point:X");
            NauticalStore.Add(ws, "DBS_FC_VVT", null, "FeatureClass", "DEPARE", "GroupTheme", "Depths");
            NauticalStore.Add(ws, "DBS_FC_VVT", null, "FeatureClass", "SOUNDG", "GroupTheme", "Depths");
            NauticalStore.Add(ws, "DBS_FC_VVT", null, "FeatureClass", "BOYLAT", "GroupTheme", "Aids");
            var app = NauticalStore.Application(ws);

            GroupLayersByThemeCommand command = new GroupLayersByThemeCommand();
            command.OnCreate(app);
            command.OnClick();

            IMap map = ((IMxDocument)app.Document).FocusMap;
            var top = new List<string>();
            for (int i = 0; i < map.LayerCount; i++)
                top.Add(map.get_Layer(i).Name);
            // Added in reverse order at the top: the groups read alphabetically, under the ungrouped layers.
            Assert.Equal(new[] { "Other", "Aids", "Depths" }, top);
            Assert.Equal("BOYLAT", ((ICompositeLayer)map.get_Layer(1)).get_Layer(0).Name);
            Assert.Equal(2, ((ICompositeLayer)map.get_Layer(2)).Count);
        }

        // A layer named as a theme, and a second layer of a name already in the map, stay in the map after grouping.
        [Fact]
        public void LayersNamedAsAThemeOrAsAnotherLayerAreKept()
        {
            IFeatureWorkspace ws = NauticalStore.Create("DBS_FC_VVT:table:FeatureClass,GroupTheme", "DEPARE:polygon:DRVAL1=d", "Depths:point:X", "Other:point:X");
            NauticalStore.Add(ws, "DBS_FC_VVT", null, "FeatureClass", "DEPARE", "GroupTheme", "Depths");
            var app = NauticalStore.Application(ws);
            IMap map = ((IMxDocument)app.Document).FocusMap;
            map.AddLayer(new FeatureLayerClass { FeatureClass = ws.OpenFeatureClass("Other"), Name = "Other" });

            GroupLayersByThemeCommand command = new GroupLayersByThemeCommand();
            command.OnCreate(app);
            NauticalStore.Run(command.OnClick);

            var top = new List<string>();
            for (int i = 0; i < map.LayerCount; i++)
                top.Add(map.get_Layer(i).Name + (map.get_Layer(i) is IGroupLayer ? "/" : ""));
            Assert.Equal(new[] { "Depths", "Other", "Other", "Depths/" }, top);
        }
    }
}
