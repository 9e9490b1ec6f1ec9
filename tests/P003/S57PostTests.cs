using System;
using System.Collections.Generic;
using System.IO;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Desktop;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Commands;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class S57PostTests
    {
        // J3.6: the edits of a reconciled version are posted to DEFAULT, the pending deletes carried out first;
        // an unverified feature keeps the version from being posted.
        [Fact]
        public void VerifiedEditsArePostedWithTheirPendingDeletes()
        {
            IWorkspace edits = VersionedStore();
            var app = Edit(edits);
            // Light C goes in with VERIFIED 0, which is what should block the first post.
            NauticalStore.Add((IFeatureWorkspace)edits, "LIGHTS", NauticalStore.Point(3, 3), "VERIFIED", 0, "GLOBALID", "{C}");
            // A pending delete in the point deletes class names LIGHTS and B's global id; it is
            // itself verified.
            NauticalStore.Add((IFeatureWorkspace)edits, "NauticalDeletesP", NauticalStore.Point(2, 2), "VERIFIED", 1, "FEATURECLASS", "LIGHTS", "FK_GLOBAL_ID", "{B}");
            ((IVersionEdit)edits).Reconcile("SDE.DEFAULT");

            S57PostCommand post = new S57PostCommand();
            post.OnCreate(app);
            // The blocked post produces the one message "S57 post", and DEFAULT keeps A and B with
            // no delete applied.
            Assert.Equal(new[] { "S57 post" }, NauticalStore.Run(post.OnClick));
            Assert.Equal(new[] { "{A}", "{B}" }, Lights(((IVersionedWorkspace)edits).DefaultVersion));

            ITable lights = ((IFeatureWorkspace)edits).OpenTable("LIGHTS");
            // Object id 3 is C, because A and B took ids 1 and 2 in the store before EDITS was
            // made.
            IRow light = lights.GetRow(3);
            light.set_Value(lights.FindField("VERIFIED"), 1);
            light.Store();
            // With everything verified, the post runs without any message.
            Assert.Empty(NauticalStore.Run(post.OnClick));

            // B is gone through the pending delete and C has been added, so DEFAULT holds A and C.
            Assert.Equal(new[] { "{A}", "{C}" }, Lights(((IVersionedWorkspace)edits).DefaultVersion));
            // The edit extension's posting flag must be cleared once the post ends.
            Assert.False(((EditExtensionClass)app.FindExtensionByName("Nautical Edit Extension")).IsPosting);
        }

        // With the workflow extension loaded but its post command not found, the reconciled edits are posted directly.
        [Fact]
        public void EditsArePostedWhenTheWorkflowPostCommandIsMissing()
        {
            IWorkspace edits = VersionedStore();
            var app = Edit(edits);
            // The extension answers to the workflow extension's name but provides nothing else, so
            // no workflow post command can be found.
            app.AddExtension(new WorkflowExtension());
            NauticalStore.Add((IFeatureWorkspace)edits, "LIGHTS", NauticalStore.Point(3, 3), "VERIFIED", 1, "GLOBALID", "{C}");
            ((IVersionEdit)edits).Reconcile("SDE.DEFAULT");

            S57PostCommand post = new S57PostCommand();
            post.OnCreate(app);
            // Light C was stored already verified, so nothing blocks the post and DEFAULT ends
            // with A, B and C.
            Assert.Empty(NauticalStore.Run(post.OnClick));
            Assert.Equal(new[] { "{A}", "{B}", "{C}" }, Lights(((IVersionedWorkspace)edits).DefaultVersion));
        }

        /// <summary>
        /// A minimal extension: it reports the workflow extension's name for every name property,
        /// Startup and Shutdown do nothing, and State is simply stored.
        /// </summary>
        private class WorkflowExtension : ESRI.ArcGIS.esriSystem.IExtension, ESRI.ArcGIS.esriSystem.IExtensionConfig
        {
            public string Name { get { return Constants.HC_JTX3_EXTENSION_NAME; } }
            public void Startup(ref object initializationData) { }
            public void Shutdown() { }
            public string ProductName { get { return Name; } }
            public string Description { get { return Name; } }
            public ESRI.ArcGIS.esriSystem.esriExtensionState State { get; set; }
        }

        /// <summary>An enterprise store with a product's features (lights A and B, verified) and its support
        /// tables, and the workspace of a version EDITS made from its DEFAULT.</summary>
        private static IWorkspace VersionedStore()
        {
            // Delete classes exist for points, lines and polygons, with one for each geometry
            // type.
            IFeatureWorkspace ws = NauticalStore.Create("PLTS_PRODUCT:table:PRSP=i", "collections:table:VERIFIED=i",
                "Nautical/LIGHTS:point:VERIFIED=i,GLOBALID", "NauticalDeletesP:point:VERIFIED=i,FEATURECLASS,FK_GLOBAL_ID",
                "NauticalDeletesL:polyline:VERIFIED=i,FEATURECLASS,FK_GLOBAL_ID", "NauticalDeletesA:polygon:VERIFIED=i,FEATURECLASS,FK_GLOBAL_ID");
            // A single product row with PRSP 1.
            NauticalStore.Add(ws, "PLTS_PRODUCT", null, "PRSP", 1);
            NauticalStore.Add(ws, "LIGHTS", NauticalStore.Point(1, 1), "VERIFIED", 1, "GLOBALID", "{A}");
            NauticalStore.Add(ws, "LIGHTS", NauticalStore.Point(2, 2), "VERIFIED", 1, "GLOBALID", "{B}");
            string path = ((IWorkspace)ws).PathName;
            GdbStore.Save((IWorkspace)ws);
            string sde = Path.ChangeExtension(path, ".sde");
            // Changing the kind to SDE reopens the saved store as an enterprise workspace, so it
            // can hold versions.
            File.WriteAllText(sde, File.ReadAllText(path).Replace("kind=\"FileGDB\"", "kind=\"SDE\""));
            IVersionedWorkspace store = (IVersionedWorkspace)GdbStore.Open(sde);
            // The returned workspace is the EDITS version, a child of DEFAULT, so edits made
            // through it stay out of DEFAULT until posted.
            return (IWorkspace)store.DefaultVersion.CreateVersion("EDITS");
        }

        private static ESRI.ArcGIS.Framework.ApplicationClass Edit(IWorkspace workspace)
        {
            var app = NauticalStore.Application((IFeatureWorkspace)workspace);
            app.AddExtension(new PLTSEditorClass());
            // The two editing extensions are added before the edit session starts on the version's
            // workspace, and the commands use that session.
            app.AddExtension(new EditExtensionClass());
            ((IEditor)app.FindExtensionByName("ESRI Object Editor")).StartEditing(workspace);
            return app;
        }

        private static List<string> Lights(IVersion version)
        {
            List<string> ids = new List<string>();
            ITable lights = ((IFeatureWorkspace)version).OpenTable("LIGHTS");
            // A null filter reads every row of LIGHTS in the given version.
            ICursor cursor = lights.Search(null, false);
            for (IRow row = cursor.NextRow(); row != null; row = cursor.NextRow())
                ids.Add(Convert.ToString(row.get_Value(lights.FindField("GLOBALID"))));
            // Sorting lets the result be compared with sorted expected ids, whatever order the
            // cursor returns.
            ids.Sort();
            return ids;
        }
    }
}
