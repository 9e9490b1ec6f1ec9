/*
 * Checks that sync criteria come back whole after a trip through XML, and how tables and field
 * names are added. RoundTrip turns the criteria into their serializable form with PreSerialize,
 * writes that to memory, rewinds the stream, reads it back, and rebuilds the criteria with
 * PostDeserialize. Both conversions are needed because the serializer works only on the
 * serializable form.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ESRI.PLTS.Aeronautical.Engine.Foundation.DataProcessing;
using ESRI.Production.Aeronautical.Engine;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// The feature sync job (J2.30) saves its criteria to XML and reads them back, as the sync
    /// dialog does with XmlSerializer around SyncCriteriaSerialization.
    /// </summary>
    public class FeatureSyncCriteriaTests
    {
        private static SyncCriteria RoundTrip(SyncCriteria criteria)
        {
            SyncCriteriaSerialization serial = new SyncCriteriaSerialization();
            serial.PreSerialize(criteria);
            // The serializer is built from the runtime type of the form it writes, so the same
            // serializer can read it back.
            XmlSerializer ser = new XmlSerializer(serial.GetType());
            MemoryStream stream = new MemoryStream();
            ser.Serialize(stream, serial);
            // Serialize leaves the stream at its end, so without this rewind the reader would find
            // no XML.
            stream.Position = 0;
            SyncCriteriaSerialization read = (SyncCriteriaSerialization)ser.Deserialize(XmlReader.Create(stream));
            return read.PostDeserialize();
        }

        [Fact]
        public void CriteriaSurviveSaveAndRetrieve()
        {
            SyncCriteria criteria = new SyncCriteria();
            TableData routes = new TableData("ATSRoutes");
            ((IFieldSyncCriteria)routes).AddIncludedFieldName("ident");
            ((IFieldSyncCriteria)routes).AddExcludedFieldName("ShowIt");
            criteria.AddIncludedTableData(routes);
            criteria.AddExcludedTableData(new TableData("Waypoints"));

            SyncCriteria read = RoundTrip(criteria);

            Assert.Equal(1, read.IncludedTableDataSets.Count);
            ITableData readRoutes = read.GetIncludedTableData(0);
            Assert.Equal("ATSRoutes", readRoutes.TableName);
            // Index 0 means the single field name was kept first in its own list.
            Assert.Equal(0, readRoutes.IndexOfIncludedFieldName("ident"));
            Assert.Equal(0, readRoutes.IndexOfExcludedFieldName("ShowIt"));
            Assert.Equal("Waypoints", read.GetExcludedTableData(0).TableName);
        }

        [Fact]
        public void ATableIsKeptOnceAndTheLastAddDecidesTheListOfAField()
        {
            SyncCriteria criteria = new SyncCriteria();
            Assert.True(criteria.AddIncludedTableData(new TableData("ATSRoutes")));
            // A second table with the same name is refused, and the call returns false.
            Assert.False(criteria.AddIncludedTableData(new TableData("ATSRoutes")));

            TableData routes = new TableData("Navaids");
            IFieldSyncCriteria fields = routes;
            Assert.True(fields.AddIncludedFieldName("freq"));
            Assert.True(fields.AddExcludedFieldName("freq"));
            // The later exclude moves "freq" out of the included list, so its included index is -1
            // and its excluded index is 0.
            Assert.Equal(-1, fields.IndexOfIncludedFieldName("freq"));
            Assert.Equal(0, fields.IndexOfExcludedFieldName("freq"));
        }
    }
}
