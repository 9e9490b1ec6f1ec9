using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aeronautical.Engine.Elements;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// J1.16 (the rule its tables rest on): the terminal element updater a graphic table keeps is written with the
    /// table and read back with its chart's map id.
    /// </summary>
    public class TerminalElementTests
    {
        [Fact]
        public void TerminalElementUpdater_SavesAndLoadsItsMapId()
        {
            TestStore.NewDirectory();
            AeroTerminalElementUpdater updater = new AeroTerminalElementUpdater(null, "TC-EADD-ILS27");

            MemoryBlobStreamClass stream = new MemoryBlobStreamClass();
            updater.Save(stream, 1);
            stream.Stream.Position = 0;
            AeroTerminalElementUpdater loaded = new AeroTerminalElementUpdater();
            loaded.Load(stream);

            Assert.Equal("TC-EADD-ILS27", loaded.MapID);
            Assert.Null(loaded.AeroPreference);
            Assert.Equal(stream.Stream.Length, stream.Stream.Position);
        }
    }
}
