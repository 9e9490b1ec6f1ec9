/*
 * Checks how nautical features are verified. A store with a product row, VERIFIED tables and three
 * unverified LIGHTS points is opened for editing under the PLTS editor and the edit extension. One
 * light is selected and verified; selecting the unverified features must then leave exactly the
 * other two lights selected.
 */
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical.Commands;
using ESRI.Production.Nautical;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class VerifyFeaturesTests
    {
        // J3.7: the selected features are marked verified (by whom, when); then the unverified ones are selected.
        [Fact]
        public void SelectedFeaturesAreVerifiedAndTheOthersSelectedAsUnverified()
        {
            // Besides LIGHTS, the collections table and the NauticalDeletesP, L and A tables each
            // carry a VERIFIED field.
            IFeatureWorkspace ws = NauticalStore.Create("PLTS_PRODUCT:table:PRSP=i", "collections:table:VERIFIED=i",
                "NauticalDeletesP:table:VERIFIED=i", "NauticalDeletesL:table:VERIFIED=i", "NauticalDeletesA:table:VERIFIED=i",
                "Nautical/LIGHTS:point:VERIFIED=i,VERIFIER,VERIFIED_DATE");
            NauticalStore.Add(ws, "PLTS_PRODUCT", null, "PRSP", 1);
            // Three lights, all with VERIFIED 0, get object IDs 1 to 3.
            for (int i = 0; i < 3; i++)
                NauticalStore.Add(ws, "LIGHTS", NauticalStore.Point(i, i), "VERIFIED", 0);
            var app = NauticalStore.Application(ws);
            app.AddExtension(new PLTSEditorClass());
            app.AddExtension(new EditExtensionClass());
            IEditor editor = (IEditor)app.FindExtensionByName("ESRI Object Editor");
            editor.StartEditing((IWorkspace)ws);
            IFeatureSelection lights = (IFeatureSelection)NauticalStore.Layer(app, "LIGHTS");
            IQueryFilter filter = new QueryFilterClass { WhereClause = "OBJECTID = 2" };
            // Only light 2 is selected before verifying.
            lights.SelectFeatures(filter, esriSelectionResultEnum.esriSelectionResultNew, false);

            VerifySelectedFeaturesCommand verify = new VerifySelectedFeaturesCommand();
            verify.OnCreate(app);
            // Run returns the messages shown during OnClick, and exactly one is expected, titled
            // after the command.
            Assert.Equal(new[] { "Verify selected features" }, NauticalStore.Run(verify.OnClick));

            ITable table = ws.OpenTable("LIGHTS");
            Assert.Equal(1, System.Convert.ToInt32(table.GetRow(2).get_Value(table.FindField("VERIFIED"))));
            // VERIFIER must be the current user name; VERIFIED_DATE is not checked.
            Assert.Equal(System.Environment.UserName, table.GetRow(2).get_Value(table.FindField("VERIFIER")));
            // Light 1 was not selected, so it stays unverified.
            Assert.Equal(0, System.Convert.ToInt32(table.GetRow(1).get_Value(table.FindField("VERIFIED"))));

            SelectUnVerifiedFeaturesCommand select = new SelectUnVerifiedFeaturesCommand();
            select.OnCreate(app);
            // The messages of this run are not checked.
            NauticalStore.Run(select.OnClick);

            IEnumIDs ids = lights.SelectionSet.IDs;
            var selected = new System.Collections.Generic.List<int>();
            // IEnumIDs returns -1 once the IDs run out.
            for (int id = ids.Next(); id != -1; id = ids.Next())
                selected.Add(id);
            // Sorted so that the comparison does not depend on the order in which the selection
            // set yields its IDs.
            selected.Sort();
            // The selection has gone from light 2 alone to lights 1 and 3.
            Assert.Equal(new[] { 1, 3 }, selected);
        }
    }
}
