/*
 * Adds one airspace feature to a new store and opens a reviewer session on the same workspace,
 * which is handed to AeroReviewerWriter. The test then reads REVTABLEMAIN back to check the row
 * that the write and the commit leave there.
 */
using System.IO;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.DataProcessing;
using ESRI.Reviewer.Public.Engine;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// J1.17 (reviewer records): a changed feature becomes a reviewer record of the session, with the feature's
    /// chart id as its notes.
    /// </summary>
    public class ReviewerWriterTests
    {
        [Fact]
        public void ReviewerWriter_WritesARecordForEachChangedFeature()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "rev.gdb");
            IFeatureWorkspace workspace = TestStore.Create(gdb, "Airspace:polygon:MAPID_TXT,CLIENT_KEY");
            int oid = TestStore.Add(workspace, "Airspace", TestStore.Polygon(0, 0, 0, 1, 1, 1, 1, 0), "MAPID_TXT", "ENR-1", "CLIENT_KEY", "ASE-7");
            IFeature feature = workspace.OpenFeatureClass("Airspace").GetFeature(oid);
            // The session belongs to the store's own workspace, so its table is read from that
            // workspace below.
            IRevSession session = new RevSessionManagerClass().NewRevSession((IWorkspace)workspace, "", "tester", "", null);

            AeroReviewerWriter writer = new AeroReviewerWriter(session, null);
            // GetReviewerID returns the CLIENT_KEY value, while the record's NOTES come from
            // MAPID_TXT.
            Assert.Equal("ASE-7", writer.GetReviewerID(feature));
            Assert.True(writer.WriteReviewerRecord(feature, "check", "Feature Update: NAME_TXT"));
            Assert.True(writer.CommitReviewerRecords());

            // The table is read only after the commit.
            ITable records = workspace.OpenTable("REVTABLEMAIN");
            Assert.Equal(1, records.RowCount(null));
            IRow record = records.Search(null, false).NextRow();
            // The record carries the id of the session opened above.
            Assert.Equal(session.SessionID, System.Convert.ToInt32(record.get_Value(record.Fields.FindField("SESSIONID"))));
            Assert.Equal("Feature Update: NAME_TXT", record.get_Value(record.Fields.FindField("PARAMETERS")));
            Assert.Equal("ENR-1", record.get_Value(record.Fields.FindField("NOTES")));
            Assert.Equal(500, System.Convert.ToInt32(record.get_Value(record.Fields.FindField("ERRORTYPE"))));
        }
    }
}
