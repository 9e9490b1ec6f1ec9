/*
 * Runs the S-57 import end to end, first through the catalog command and its dialogs against a
 * versioned enterprise store, then through the importer directly with an update file. In the first
 * test the command asks for a profile, imports into a new version whose name contains the cell's
 * dataset name, and leaves DEFAULT empty. The test then checks the version, the lights in it and
 * the import log. RunDialogs feeds each modal form to a handler, and any form the handler does not
 * take is closed with its text recorded. In the second test, an update file beside the cell
 * removes the first light before the features are written.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcCatalog;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Commands;
using ESRI.Production.Nautical.Dialogs;
using Constants = ESRI.Production.Nautical.Constants;
using Resources = ESRI.Production.Nautical.Properties.Resources;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class S57ImportTests
    {
        // J3.34: the import command, run in the catalog on the feature dataset of a production database (its
        // topology and classes versioned, its product support tables there), asks for the user's profile, then
        // writes the chosen cell's features into a new version made for the import, leaving DEFAULT as it was.
        [Fact]
        public void ImportCommandWritesTheCellIntoANewVersion()
        {
            // A versioned store with its topology, built by ProductionDatabase below.
            IFeatureWorkspace ws = ProductionDatabase();
            IFeatureDataset dataset = ws.OpenFeatureDataset("Nautical");
            // Two lights given as x, y and name; North light at (1.5, 0.5) is written first.
            string cell = Cell(1.5, 0.5, "North light", 0.5, 0.25, "South light");

            // The user's settings name the products configuration shipped with the program; no profile is chosen yet.
            IPropertyManager properties = new PropertyManagerClass();
            properties.SetStringProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_PRODUCT_XML_DIRECTORY, "Nautical");
            properties.SetStringProperty(Constants.PM_PROJECT_NAUTICAL_SOLUTION, Constants.PM_PROPERTY_PRODUCTS_CONFIG_FILENAME, "Products.xml");
            // Removing the agency and FIDS settings makes the command open the profile dialog
            // before importing.
            properties.DeleteProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_AGENCY);
            properties.DeleteProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_FIDS);
            // The catalog's selected item is the Nautical feature dataset of this workspace, which
            // is what the command imports into.
            GxApplicationClass app = new GxApplicationClass(new GxDatasetItem(GxItem.For(((IWorkspace)ws).PathName, null), dataset));
            app.AddExtension(new FrameworkExtensionClass(new ProductLibraryClass((IWorkspace)ws, "")));
            S57ImporterCommand command = new S57ImporterCommand();
            command.OnCreate(app);
            // The handler returns true for a form it has handled; for any other form, RunDialogs
            // closes it and records its text.
            var messages = StoreAndDialogTestSupport.RunDialogs(command.OnClick, form =>
            {
                if (form is ProfilePropertiesDialog)
                {
                    ListViewItem agency = ((ListView)FormAndCellTestSupport.Field(form, "m_lvAgency")).Items.Cast<ListViewItem>().FirstOrDefault(i => i.Text == "US");
                    // Returning false here would make RunDialogs close the profile dialog as a
                    // message box and record it, so the messages check below would fail.
                    if (agency == null) return false;
                    agency.Selected = true;
                    ((TextBox)FormAndCellTestSupport.Field(form, "m_txtFIDS")).Text = "550";
                    FormAndCellTestSupport.Click(form, "m_cmdOK");
                    return true;
                }
                if (form is S57ImportUI)
                {
                    ((ListBox)FormAndCellTestSupport.Field(form, "m_lstCells")).Items.Add(cell);
                    FormAndCellTestSupport.Click(form, "m_btnOK");
                    return true;
                }
                return false;
            });
            // Exactly one message box is expected, the question about the log file; it is closed
            // without being answered.
            Assert.Equal(new[] { Resources.S57ImporterWarningAskLogFile }, messages);
            // Choosing an agency in the profile dialog is persisted to the user's settings.
            Assert.Equal("US", properties.GetStringProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_AGENCY));

            IVersionInfo import = null;
            IEnumVersionInfo versions = ((IVersionedWorkspace)ws).Versions;
            // The import version is found by the fragment made from the cell's dataset name; if
            // several match, the last one enumerated is kept.
            for (IVersionInfo v = versions.Next(); v != null; v = versions.Next())
                if (v.VersionName.Contains(".IMP_US5TEST_")) import = v;
            Assert.NotNull(import);
            IFeatureClass lights = ((IFeatureWorkspace)((IVersionedWorkspace)ws).FindVersion(import.VersionName)).OpenFeatureClass("LIGHTS");
            Assert.Equal(2, lights.FeatureCount(null));
            // Object id 1 is North light because it was the first feature written into the new
            // version.
            IFeature north = lights.GetFeature(1);
            Assert.Equal("North light", north.get_Value(north.Fields.FindField("OBJNAM")));
            Assert.Equal(1.5, ((IPoint)north.Shape).X, 6);
            // DEFAULT still has no lights, so the import touched only its own version.
            Assert.Equal(0, ws.OpenFeatureClass("LIGHTS").FeatureCount(null));
            // Single requires exactly one log file whose text names this import version, so logs
            // from other runs are ignored.
            string log = Directory.GetFiles(ResourceUtilities.GetDirectoryPath(productionDirectoryPath.productionLogs), "*_S57Importer_US5TEST_*")
                .Select(File.ReadAllText).Single(text => text.Contains("Import Version: " + import.VersionName));
            Assert.Contains("M_COVR", log);
        }

        // With the updates (ERs) included, the update files beside the cell are applied before the import.
        [Fact]
        public void UpdatesAreAppliedWhenIncluded()
        {
            // A plain store with no versioning, because this test writes directly into the
            // dataset.
            IFeatureWorkspace ws = NauticalStore.Create("Nautical/LIGHTS:point:OBJNAM");
            string cell = Cell(1.5, 0.5, "North light", 0.5, 0.25, "South light");
            // The update sits beside the cell with the ".001" extension and deletes light 0, which
            // is North light, as the assertions expect.
            FormAndCellTestSupport.WriteUpdateDeletingLight(Path.ChangeExtension(cell, ".001"), 0);

            IS57Importer importer = new S57ImporterClass();
            // Passing true includes the update files; without it both lights would be written.
            importer.LoadS57File(cell, true, null, null);
            importer.WriteS57ToDatabase(ws.OpenFeatureDataset("Nautical"), null, null, null);

            IFeatureClass lights = ws.OpenFeatureClass("LIGHTS");
            Assert.Equal(1, lights.FeatureCount(null));
            // With North light removed before writing, South light is the first feature and gets
            // object id 1.
            IFeature south = lights.GetFeature(1);
            Assert.Equal("South light", south.get_Value(south.Fields.FindField("OBJNAM")));
        }

        /// <summary>A nautical production database (an enterprise store) as the user's holds it: the feature dataset
        /// with its topology, its classes and the product support tables registered as versioned, the product table
        /// empty.</summary>
        private static IFeatureWorkspace ProductionDatabase()
        {
            // The light class and the product support tables are first made in a file store.
            IFeatureWorkspace gdb = NauticalStore.Create("Nautical/LIGHTS:point:OBJNAM", "PLTS_PRODUCT:table:PRSP=i",
                "PLTS_SREL:table:FEATURE_FC,FEATURE_UID,RCNM=i,RCID=i", "PLTS_COLLECTIONS:table:NOID,UID,NAME,FCSUBTYPE=i,VERIFIED=i",
                "PLTS_FREL:table:SRC_FC,SRC_UID,DEST_FC,DEST_UID,RIND=i");
            string path = ((IWorkspace)gdb).PathName;
            GdbStore.Save(gdb);
            string sde = Path.ChangeExtension(path, ".sde");
            // Rewriting the saved description with kind SDE makes GdbStore.Open give back an
            // enterprise workspace, which is what allows versioning.
            File.WriteAllText(sde, File.ReadAllText(path).Replace("kind=\"FileGDB\"", "kind=\"SDE\""));
            IFeatureWorkspace ws = (IFeatureWorkspace)GdbStore.Open(sde);
            // All five tables are registered as versioned, and afterwards a topology on the
            // dataset takes in LIGHTS, matching the production database the command expects.
            foreach (string name in new[] { "LIGHTS", "PLTS_PRODUCT", "PLTS_SREL", "PLTS_COLLECTIONS", "PLTS_FREL" })
                ((IVersionedObject)ws.OpenTable(name)).RegisterAsVersioned(true);
            ((ITopologyContainer)ws.OpenFeatureDataset("Nautical")).CreateTopology("Nautical_Topology", 0.001, -1, "")
                .AddClass(ws.OpenFeatureClass("LIGHTS"), 5, 1, 1, false);
            return ws;
        }

        private static string Cell(params object[] lights)
        {
            // Each cell gets its own temp folder, so the ".001" update written beside it cannot
            // meet one from another run.
            string cell = Path.Combine(Path.GetTempPath(), "p003c-" + Guid.NewGuid().ToString("N"), "US5TEST.000");
            Directory.CreateDirectory(Path.GetDirectoryName(cell));
            // Scale 22000 and a coverage ring from (0,0) to (2,1); the lights follow as x, y and
            // name triples.
            FormAndCellTestSupport.WriteCell(cell, 22000, new[] { 0.0, 0, 2, 0, 2, 1, 0, 1, 0, 0 }, lights);
            return cell;
        }
    }
}
