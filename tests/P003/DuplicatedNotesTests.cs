/*
 * Builds a geodatabase and runs the catalog DuplicatedNotesCommand on its path. The geodatabase
 * has a notes table named in DBS_FC_VVT, a notes join table and a polygon class. Notes are stored
 * as UTF-8 text in a blob field. The workspace is saved and forgotten before the command runs, and
 * reopened afterwards. That way the command receives only the path, and the checks read what it
 * wrote there. The reported message and the remaining notes and joins are then compared with fixed
 * expectations.
 */
using System.IO;
using System.Text;
using ESRI.ArcGIS.ArcCatalog;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Nautical.Commands;
using ESRI.Production.Nautical.Properties;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class DuplicatedNotesTests
    {
        /// <summary>
        /// Adds one note row with its text as a UTF-8 blob. The scale value goes into
        /// library_chart_type.
        /// </summary>
        private static void Note(IFeatureWorkspace ws, string guid, string text, object scale)
        {
            IMemoryBlobStream blob = new MemoryBlobStreamClass();
            ((IMemoryBlobStreamVariant)blob).ImportFromVariant(Encoding.UTF8.GetBytes(text));
            NauticalStore.Add(ws, "NotesT", null, "globalid", guid, "library_chart_type", scale, "NOTES", blob);
        }

        // J3.17: of two notes with one text, the second is removed and its feature joined to the first, whose
        // scale now spans both (harbor and coastal); a repeated join and a join to a missing feature go too.
        [Fact]
        public void DuplicatedNotesAreMergedAndTheirJoinsMended()
        {
            IFeatureWorkspace ws = NauticalStore.Create("DBS_FC_VVT:table:NotesTable", "NotesT:table:globalid,library_chart_type=i",
                "notesjointable:table:GFID,rat_gfid,FEATURE_CLASS", "DNC/CoastA:polygon:gfid");
            // The NOTES blob field is added after the table is created, through IFieldEdit.
            IFieldEdit notes = new FieldClass();
            notes.Name_2 = "NOTES";
            notes.Type_2 = esriFieldType.esriFieldTypeBlob;
            ws.OpenTable("NotesT").AddField(notes);
            // DBS_FC_VVT's NotesTable value is how the notes table NotesT is named for the
            // command.
            NauticalStore.Add(ws, "DBS_FC_VVT", null, "NotesTable", "NotesT");
            // {N1} and {N2} differ only by a trailing CRLF, yet they are expected to be treated as
            // one text, with {N2} removed.
            Note(ws, "{N1}", "Rocks awash\r\n", 1);
            Note(ws, "{N2}", "Rocks awash", 3);
            Note(ws, "{N3}", "Cable area", 2);
            foreach (string gfid in new[] { "F1", "F2", "F3" })
                NauticalStore.Add(ws, "CoastA", null, "gfid", gfid);
            // Joins: F1 to {N1} appears twice; F2 points at {N2}, which will be removed; F3 to
            // {N3} is plain; F9 is not a CoastA feature.
            string[][] joins = { new[] { "F1", "{N1}" }, new[] { "F2", "{N2}" }, new[] { "F1", "{N1}" }, new[] { "F3", "{N3}" }, new[] { "F9", "{N3}" } };
            foreach (string[] j in joins)
                NauticalStore.Add(ws, "notesjointable", null, "GFID", j[0], "rat_gfid", j[1], "FEATURE_CLASS", "CoastA");
            string path = ((IWorkspace)ws).PathName;
            GdbStore.Save(ws);
            GdbStore.Forget(path);

            DuplicatedNotesCommand command = new DuplicatedNotesCommand();
            // The command is given a catalog application whose item is the saved path, and it must
            // be enabled for it.
            command.OnCreate(new GxApplicationClass(GxItem.For(path, null)));
            Assert.True(command.Enabled);
            // RunAccepting accepts the dialogs the command shows; the first captured message is
            // the result report.
            string message = StoreAndDialogTestSupport.RunAccepting(command.OnClick)[0];

            // Both counts in the success text are 1.
            Assert.Equal(Resources.DuplicatedNotesCmdName + ": " + string.Format(Resources.RemoveDuplicateNotesSuccess, 1, 1), message);
            GdbStore.Forget(path);
            ws = (IFeatureWorkspace)GdbStore.Open(path);
            // {N1} holds library_chart_type 6 after merging the notes with 1 and 3; {N3} is
            // unchanged.
            Assert.Equal(new[] { "globalid={N1},library_chart_type=6", "globalid={N3},library_chart_type=2" },
                StoreAndDialogTestSupport.Rows(ws, "NotesT", null, "globalid", "library_chart_type"));
            // The repeated F1 join and the F9 join are gone, and F2 now points at {N1}.
            Assert.Equal(new[] { "GFID=F1,rat_gfid={N1}", "GFID=F2,rat_gfid={N1}", "GFID=F3,rat_gfid={N3}" },
                StoreAndDialogTestSupport.Rows(ws, "notesjointable", null, "GFID", "rat_gfid"));
        }
    }
}
