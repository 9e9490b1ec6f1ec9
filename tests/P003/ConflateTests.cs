/*
 * Checks the compilation scale and conflate commands together: a store of lights, feature
 * relations and collections is made, lights are selected in an edit session, 22000 is entered in
 * the scale tool control, and the conflate command runs on the selection. The tests then read
 * single field values back by OID.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Nautical.Commands;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class ConflateTests
    {
        /// <summary>
        /// Reads one field of one row found by OID; a null field comes back as DBNull.
        /// </summary>
        private static object Value(IFeatureWorkspace ws, string table, int oid, string field)
        {
            ITable t = ws.OpenTable(table);
            return t.GetRow(oid).get_Value(t.FindField(field));
        }

        /// <summary>Lights, feature relations and collections, each with the compilation scale fields.</summary>
        private static IFeatureWorkspace Store()
        {
            // The same three scale fields go on each class, so lights, relations and collections
            // can all be conflated and keep their old scale.
            const string scaleFields = "PLTS_COMP_SCALE=d,IS_CONFLATE=i,ORIGINAL_COMP_SCALE=d";
            return NauticalStore.Create("LIGHTS:point:NOID," + scaleFields,
                "PLTS_FREL:table:SRC_UID,DEST_UID,SRC_FC," + scaleFields, "PLTS_Collections:table:NOID," + scaleFields);
        }

        /// <summary>Selects the lights the filter gives, types 22000 in the compilation scale control and conflates
        /// the selection; returns the messages shown.</summary>
        private static List<string> ConflateTo22000(IFeatureWorkspace ws, IQueryFilter lights)
        {
            var app = NauticalStore.Application(ws);
            ((IEditor)app.FindExtensionByName("ESRI Object Editor")).StartEditing((IWorkspace)ws);
            ((IFeatureSelection)NauticalStore.Layer(app, "LIGHTS")).SelectFeatures(lights, esriSelectionResultEnum.esriSelectionResultNew, false);
            // Resets the editor wrapper so it is made for this test's new application.
            CartographyTestSupport.NewEditorWrapper();

            CompilationScaleCommand scale = new CompilationScaleCommand();
            scale.OnCreate(app);
            // The tool control is found from the window handle the command exposes, so its text
            // box can be typed into as a user would.
            CompilationScaleControl control = (CompilationScaleControl)Control.FromHandle(new IntPtr(((ESRI.ArcGIS.SystemUI.IToolControl)scale).hWnd));
            TextBox box = CartographyTestSupport.Control<TextBox>(control, "txbCompScale");
            box.Text = "22000";
            // The typed scale is taken through the text box's KeyUp handler with Enter, called
            // directly here as the control would.
            CartographyTestSupport.Raise(control, "txbCompScale_KeyUp", box, new KeyEventArgs(Keys.Enter));

            ConflateSelectedFeaturesCommand conflate = new ConflateSelectedFeaturesCommand();
            conflate.OnCreate(app);
            return NauticalStore.Run(conflate.OnClick);
        }

        // J3.8: the compilation scale typed in the tool control is the scale the selected lights are conflated to;
        // their old scale is kept, and the feature relations and collections they take part in are conflated too.
        [Fact]
        public void SelectedFeaturesTheirRelationsAndCollectionsTakeTheCompilationScale()
        {
            IFeatureWorkspace ws = Store();
            NauticalStore.Add(ws, "LIGHTS", NauticalStore.Point(1, 1), "NOID", "N1", "PLTS_COMP_SCALE", 50000.0, "IS_CONFLATE", 0);
            NauticalStore.Add(ws, "LIGHTS", NauticalStore.Point(2, 2), "NOID", "N2", "PLTS_COMP_SCALE", 50000.0, "IS_CONFLATE", 0);
            // The first relation leads from collection C1 to the selected N1, the second starts at
            // the unselected N2, so only the first, and C1 through it, should change.
            NauticalStore.Add(ws, "PLTS_FREL", null, "SRC_UID", "C1", "DEST_UID", "N1", "SRC_FC", "PLTS_Collections", "PLTS_COMP_SCALE", 50000.0);
            NauticalStore.Add(ws, "PLTS_FREL", null, "SRC_UID", "N2", "DEST_UID", "N3", "SRC_FC", "LIGHTS", "PLTS_COMP_SCALE", 50000.0);
            NauticalStore.Add(ws, "PLTS_Collections", null, "NOID", "C1", "PLTS_COMP_SCALE", 50000.0);
            // Messages are joined into one string so "Conflate" can be found in any of them.
            Assert.Contains("Conflate", string.Join("|", ConflateTo22000(ws, new QueryFilterClass { WhereClause = "NOID = 'N1'" })));

            Assert.Equal(22000.0, Value(ws, "LIGHTS", 1, "PLTS_COMP_SCALE"));
            Assert.Equal(1, Value(ws, "LIGHTS", 1, "IS_CONFLATE"));
            Assert.Equal(50000.0, Value(ws, "LIGHTS", 1, "ORIGINAL_COMP_SCALE"));
            // N2 was not selected and keeps 50000.
            Assert.Equal(50000.0, Value(ws, "LIGHTS", 2, "PLTS_COMP_SCALE"));
            Assert.Equal(22000.0, Value(ws, "PLTS_FREL", 1, "PLTS_COMP_SCALE"));
            Assert.Equal(50000.0, Value(ws, "PLTS_FREL", 2, "PLTS_COMP_SCALE"));
            Assert.Equal(22000.0, Value(ws, "PLTS_Collections", 1, "PLTS_COMP_SCALE"));
            Assert.Equal(50000.0, Value(ws, "PLTS_Collections", 1, "ORIGINAL_COMP_SCALE"));
        }

        // A selected light with no compilation scale keeps no original scale (null, not 0) when conflated.
        [Fact]
        public void LightWithoutAScaleKeepsANullOriginalScale()
        {
            IFeatureWorkspace ws = Store();
            NauticalStore.Add(ws, "LIGHTS", NauticalStore.Point(1, 1), "NOID", "N1", "IS_CONFLATE", 0);
            // A null filter selects every feature of the layer, here the one unscaled light.
            ConflateTo22000(ws, null);

            Assert.Equal(22000.0, Value(ws, "LIGHTS", 1, "PLTS_COMP_SCALE"));
            // DBNull rather than 0 shows that no original scale was written.
            Assert.IsType<DBNull>(Value(ws, "LIGHTS", 1, "ORIGINAL_COMP_SCALE"));
        }
    }
}
