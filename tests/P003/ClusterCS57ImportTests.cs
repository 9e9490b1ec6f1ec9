using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Dialogs;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class ClusterCS57ImportTests
    {
        // J3.34: the cell chosen in the import dialog is read, and the importer writes its features into the classes
        // of the feature dataset named as their object classes, their attributes into the fields so named.
        [Fact]
        public void CellChosenInTheDialogIsWrittenIntoTheFeatureDataset()
        {
            IFeatureWorkspace ws = NauticalStore.Create("Nautical/LIGHTS:point:OBJNAM");
            string cell = Cell(1.5, 0.5, "North light", 0.5, 0.25, "South light");
            S57ImportUI dialog = new S57ImportUI(NauticalStore.Application(ws));
            ITrackCancel cancel = null;
            ((IS57ImportUI)dialog).Initialize("Nautical", null, null, null, ref cancel);
            ClusterCTestSupport.Drive(() => dialog.DoModal(0), form =>
            {
                ((ListBox)ClusterCTestSupport.Field(form, "m_lstCells")).Items.Add(cell);
                ClusterCTestSupport.Click(form, "m_btnOK");
                return true;
            });

            Assert.True(dialog.ProceedToImport);
            Assert.Equal(new[] { cell }, dialog.GetInputS57Cells);
            Assert.Equal("US5TEST.000", dialog.S57Files[0].DSID.DSNM);
            Assert.Equal(22000, dialog.S57Files[0].DSPM.CSCL);
            ITraceDebugger log = new TraceDebuggerClass();
            log.SetDebugFile(Path.ChangeExtension(cell, ".log"));
            IS57Importer importer = new S57ImporterClass { S57File = dialog.S57Files[0] };
            importer.WriteS57ToDatabase(ws.OpenFeatureDataset("Nautical"), null, log, null);

            IFeatureClass lights = ws.OpenFeatureClass("LIGHTS");
            Assert.Equal(2, lights.FeatureCount(null));
            IFeature north = lights.GetFeature(1);
            Assert.Equal("North light", north.get_Value(north.Fields.FindField("OBJNAM")));
            Assert.Equal(1.5, ((IPoint)north.Shape).X, 6);
            Assert.True(importer.LoggedErrorsOrWarnings);
            Assert.Contains("M_COVR", File.ReadAllText(Path.ChangeExtension(cell, ".log")));
        }

        // With the updates (ERs) included, the update files beside the cell are applied before the import.
        [Fact]
        public void UpdatesAreAppliedWhenIncluded()
        {
            IFeatureWorkspace ws = NauticalStore.Create("Nautical/LIGHTS:point:OBJNAM");
            string cell = Cell(1.5, 0.5, "North light", 0.5, 0.25, "South light");
            ClusterCTestSupport.WriteUpdateDeletingLight(Path.ChangeExtension(cell, ".001"), 0);

            IS57Importer importer = new S57ImporterClass();
            importer.LoadS57File(cell, true, null, null);
            importer.WriteS57ToDatabase(ws.OpenFeatureDataset("Nautical"), null, null, null);

            IFeatureClass lights = ws.OpenFeatureClass("LIGHTS");
            Assert.Equal(1, lights.FeatureCount(null));
            IFeature south = lights.GetFeature(1);
            Assert.Equal("South light", south.get_Value(south.Fields.FindField("OBJNAM")));
        }

        private static string Cell(params object[] lights)
        {
            string cell = Path.Combine(Path.GetTempPath(), "p003c-" + Guid.NewGuid().ToString("N"), "US5TEST.000");
            Directory.CreateDirectory(Path.GetDirectoryName(cell));
            ClusterCTestSupport.WriteCell(cell, 22000, new[] { 0.0, 0, 2, 0, 2, 1, 0, 1, 0, 0 }, lights);
            return cell;
        }
    }
}
