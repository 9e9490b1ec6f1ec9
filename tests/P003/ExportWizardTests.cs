/*
 * Runs the product library's export wizard end to end and checks three results: the files written,
 * the versions in the product library zip, and the product metadata. Product builds an ENC product
 * and Export drives the wizard on it. They share the fields m_cdr, m_app, m_product and m_output,
 * so Product must run before Export or ZipFile. The chart test builds its own product and
 * registers the BSB and TIFF formats. It drives the format page through Pick and Invoke, which
 * call the page's private handlers by reflection. GeoTiffTag reads georeferencing values out of
 * the written TIFF.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;
using ESRI.Production.Nautical;
using Constants = ESRI.Production.Nautical.Constants;
using ESRI.Production.Nautical.Dialogs;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class ExportWizardTests
    {
        /// <summary>
        /// Production database holding the features that are exported.
        /// </summary>
        private IFeatureWorkspace m_cdr;
        private ESRI.ArcGIS.Framework.ApplicationClass m_app;
        private IPCatProduct m_product;
        /// <summary>
        /// Folder the wizard writes its output files to.
        /// </summary>
        private string m_output;

        /// <summary>An ENC product US5TEST over (0,0)-(1,1), version 1.0 published, whose production database has a depth
        /// area and two lights, one outside the product.</summary>
        private void Product()
        {
            m_cdr = NauticalStore.Create("Nautical/DEPARE:polygon:DRVAL1=d,DRVAL2=d", "Nautical/LIGHTS:point:OBJNAM");
            NauticalStore.Add(m_cdr, "DEPARE", ProductLibraryTestSupport.Square(0.1, 0.1, 0.4), "DRVAL1", 5.0, "DRVAL2", 10.0);
            NauticalStore.Add(m_cdr, "LIGHTS", NauticalStore.Point(0.3, 0.3), "OBJNAM", "North light");
            NauticalStore.Add(m_cdr, "LIGHTS", NauticalStore.Point(5, 5), "OBJNAM", "Far light");
            IFeatureWorkspace pl = ProductLibraryTestSupport.Library("ENC", ProductLibraryTestSupport.Square(0, 0, 1), "US5TEST");
            m_app = ProductLibraryTestSupport.Application(m_cdr, pl);
            IPCatEnvironment pcat = (IPCatEnvironment)ProductLibraryTestSupport.ProductLibrary(m_app).FindComponentByName("PCatEnvironment");
            // The library holds one product, so item 0 is US5TEST.
            m_product = ((IPCatProductCollection)pcat.GetDescendants(pcatEntryLevel.pcatEntryLevelProduct, null)).Item(0);
            IPCatClass productClass = m_product.ParentSeries.ParentClass;
            ProductLibraryTestSupport.Settings(productClass, (IWorkspace)m_cdr, false);
            // The class version gets a dataset relationship before export.
            pcat.PCatClassVersionDatasetRelationshipManager.CreateClassVersionDatasetRelationship(productClass.DefaultClassVersion, null);
            IProductMetadataManager metadata = new ProductMetadataManagerClass();
            // The metadata manager is initialized before any other call on it.
            metadata.Initialize();
            metadata.SetMetadata(m_product, 1, 0, false, pltsNauticalCreationType.NewDataSet, ProductLibraryTestSupport.Metadata(pltsSolution.ENCSolutionType,
                "ProductID", "US5TEST", "DSNM", "US5TEST", "EDTN", 1, "UPDN", 0, "PRSP", Constants.ENCSolutionType, "INTU", 5, "AGEN", "550",
                "CreationType", pltsNauticalCreationType.NewDataSet, "Published", Constants.NAUTICAL_PUBLISHED_DOMAIN_TRUE,
                "Instance.DSNM", "US5TEST", "Instance.CSCL", 22000, "Instance.DUNI", 1, "Instance.HUNI", 1, "Instance.PUNI", 1));
            m_output = ProductLibraryTestSupport.Folder();
            // The output folder chosen in an earlier export (the page's path box only takes a folder browsed to).
            new PropertyManagerClass().SetStringProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_EXPORT_OUTPUT_PATH, m_output);
            // A second fresh folder, used as the scratch workspace directory.
            new PropertyManagerClass().SetStringProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_SCRATCH_WORKSPACE_DIRECTORY, ProductLibraryTestSupport.Folder());
        }

        /// <summary>Runs the export wizard on the product as the user would: the export type chosen, Next to the end,
        /// Finish. The captions of the dialogs it showed.</summary>
        private string[] Export(int exportType)
        {
            ExportWizard wizard = new ExportWizard();
            bool initialized = false;
            // NauticalStore.Run runs the steps and returns the captions of the dialogs shown
            // meanwhile; the captions go into failure messages.
            string[] dialogs = NauticalStore.Run(() =>
            {
                // If Initialize fails, the steps stop here. The assertion after Run then reports
                // the captions, which is where the reason shows.
                if (!(initialized = wizard.Initialize(m_app, 0, null, m_product)))
                    return;
                wizard.Show();
                // DoEvents after Show and after each Next lets the wizard's pages process their
                // messages before the next step.
                Application.DoEvents();
                ExportInformationPage info = wizard.ExportInformationPage;
                // The export type index chosen on the first page: 0 for a new data set and 1 for
                // an update, as the two tests use it.
                ProductLibraryTestSupport.Field<ComboBox>(info, "cboExportType").SelectedIndex = exportType;
                Assert.True(wizard.PressNext());
                Application.DoEvents();
                Assert.True(wizard.PressNext());
                Application.DoEvents();
                Assert.True(wizard.PressFinish());
            }).ToArray();
            Assert.True(initialized, string.Join(" | ", dialogs));
            // The wizard is disposed only after its results are read; each call creates its own
            // wizard.
            wizard.Dispose();
            return dialogs;
        }

        // J3.3: a new data set of an S-57 product is written as its cell (the features within the product's coverage,
        // with their attributes, and the coverage area), zipped into the product library as version 1.0, and its metadata
        // kept as a new, unpublished version.
        [Fact]
        public void ANewDataSetIsExportedAsItsCell()
        {
            Product();
            Export(0);

            // The base cell has the .000 extension; the update written later is .001.
            string cellPath = Path.Combine(m_output, "US5TEST.000");
            Assert.True(File.Exists(cellPath));
            S57Cell cell = S57Cell.Load(cellPath);
            Assert.Equal("US5TEST.000", cell.DSNM);
            Assert.Equal(1, cell.EDTN);
            Assert.Equal(0, cell.UPDN);
            Assert.Equal(22000, cell.CSCL);
            // Sorted object class acronyms. M_COVR is the coverage area, and Far light is left out
            // because it lies outside the product.
            Assert.Equal(new[] { "DEPARE", "LIGHTS", "M_COVR" }, cell.Features.Select(f => S57ImporterClass.ObjectClasses[f.OBJL]).OrderBy(n => n).ToArray());
            S57Cell.Feature light = cell.Features.Single(f => S57ImporterClass.ObjectClasses[f.OBJL] == "LIGHTS");
            // Attribute codes are found by reverse lookup of the acronym in
            // S57ImporterClass.Attributes.
            Assert.Equal("North light", light.Attributes[S57ImporterClass.Attributes.Single(a => a.Value == "OBJNAM").Key]);
            IPoint at = (IPoint)cell.GetGeometry(light, null);
            Assert.Equal(0.3, at.X, 7);
            S57Cell.Feature area = cell.Features.Single(f => S57ImporterClass.ObjectClasses[f.OBJL] == "DEPARE");
            // Abs keeps the check independent of ring orientation: 0.4 × 0.4 = 0.16.
            Assert.Equal(0.16, Math.Abs(((IArea)cell.GetGeometry(area, null)).Area), 6);

            ICKBFile zip = ZipFile();
            Assert.NotNull(zip.GetVersion(new tagCDBVersionData { Major = 1, Minor = 0 }));
            // After export the zip must be checked in again.
            Assert.Equal(ckbFileStatus.ESRIProductionCKBFileCheckedIn, zip.Status);
            IProductMetadataManager metadata = new ProductMetadataManagerClass();
            metadata.Initialize();
            // Two versions: the 1.0 set up in Product and the new one the export records.
            Assert.Equal(2, metadata.GetAllVersions(m_product).Count);
            // The newest version is stored as unpublished.
            Assert.Equal(Constants.NAUTICAL_PUBLISHED_DOMAIN_FALSE, Convert.ToInt32(((IProductCommonMetadata)metadata.GetLatestVersion(m_product)).Published.Value));
        }

        // J3.3: an update of the exported cell holds what changed in the database since (an attribute, a light removed,
        // one added); the cell with its update read back is the database's content again, and the product library's zip
        // holds both files as version 1.1.
        [Fact]
        public void AnUpdateHoldsWhatChangedSinceTheCell()
        {
            Product();
            Export(0);
            IProductMetadataManager metadata = new ProductMetadataManagerClass();
            metadata.Initialize();
            // The exported version is marked published and saved with its own creation type, so
            // the next export is an update of it.
            INauticalMetadata exported = metadata.GetLatestVersion(m_product);
            exported.SetItem("Published", new MetadataItemClass("Published", Constants.NAUTICAL_PUBLISHED_DOMAIN_TRUE));
            metadata.SetMetadata(m_product, 1, 0, true, (pltsNauticalCreationType)((IProductCommonMetadata)exported).CreationType.Value, exported);

            // Three changes: DRVAL1 goes from 5 to 6, the light with object id 1 (North light) is
            // deleted, and South light is added at (0.6,0.6).
            IFeature depthArea = m_cdr.OpenFeatureClass("DEPARE").GetFeature(1);
            depthArea.set_Value(depthArea.Fields.FindField("DRVAL1"), 6.0);
            depthArea.Store();
            m_cdr.OpenFeatureClass("LIGHTS").GetFeature(1).Delete();
            NauticalStore.Add(m_cdr, "LIGHTS", NauticalStore.Point(0.6, 0.6), "OBJNAM", "South light");
            Export(1);

            S57Cell cell = S57Cell.Load(Path.Combine(m_output, "US5TEST.000"));
            // Applying the .001 update to the .000 cell gives update number 1 and the database's
            // current content.
            cell.ApplyUpdate(Path.Combine(m_output, "US5TEST.001"));
            Assert.Equal(1, cell.UPDN);
            int objnam = S57ImporterClass.Attributes.Single(a => a.Value == "OBJNAM").Key;
            Assert.Equal(new[] { "South light" }, cell.Features.Where(f => S57ImporterClass.ObjectClasses[f.OBJL] == "LIGHTS").Select(f => f.Attributes[objnam]).ToArray());
            S57Cell.Feature light = cell.Features.Single(f => S57ImporterClass.ObjectClasses[f.OBJL] == "LIGHTS");
            Assert.Equal(0.6, ((IPoint)cell.GetGeometry(light, null)).Y, 7);
            int drval1 = S57ImporterClass.Attributes.Single(a => a.Value == "DRVAL1").Key;
            // The cell stores the attribute as text, so 6.0 reads back as "6".
            Assert.Equal("6", cell.Features.Single(f => S57ImporterClass.ObjectClasses[f.OBJL] == "DEPARE").Attributes[drval1]);
            Assert.NotNull(ZipFile().GetVersion(new tagCDBVersionData { Major = 1, Minor = 1 }));
            // The metadata's UPDN follows the written update, 0 to 1.
            Assert.Equal(1, Convert.ToInt32(((IProductCommonMetadata)metadata.GetLatestVersion(m_product)).UPDN.Value));
        }

        // J3.3: a chart product is exported from its page layout to the formats chosen on the format page: BSB, with the BSB
        // options page's resolution, and GeoTIFF, georeferenced from the chart's map; the files are written and the
        // product's zip checked in as the new edition.
        [Fact]
        public void AChartIsExportedToBsbAndGeoTiff()
        {
            string chartClass = ProductLibraryTestSupport.ChartClass;
            m_cdr = NauticalStore.Create("Nautical/LIGHTS:point:OBJNAM");
            IFeatureWorkspace pl = ProductLibraryTestSupport.Library(chartClass, ProductLibraryTestSupport.Square(0, 0, 1), "Chart 100");
            m_app = ProductLibraryTestSupport.Application(m_cdr, pl);
            IProductLibrary library = ProductLibraryTestSupport.ProductLibrary(m_app);
            IPCatEnvironment pcat = (IPCatEnvironment)library.FindComponentByName("PCatEnvironment");
            m_product = ((IPCatProductCollection)pcat.GetDescendants(pcatEntryLevel.pcatEntryLevelProduct, null)).Item(0);
            // The product's first related instance is the panel whose map is exported.
            IPCatInstance panel = m_product.RelatedInstances.Item(0);
            ProductLibraryTestSupport.Settings(m_product.ParentSeries.ParentClass, (IWorkspace)m_cdr, true);
            // The product's map document and the panel's database, checked out as they are while the chart is made.
            string work = ProductLibraryTestSupport.Folder();
            // The map document and the panel's database zip are written in a work folder. Each is
            // then recorded in the product library, related to its entry and checked out there.
            File.WriteAllText(Path.Combine(work, "Chart 100.mxd"), "map");
            File.WriteAllText(Path.Combine(work, "Chart 100_1.zip"), "database");
            ICKBFileManager files = ((IPLEnvironment)library.FindComponentByName("PLEnvironment")).CKBFileManager;
            foreach (var file in new[] { Tuple.Create("Chart 100.mxd", (IPCatEntry)m_product), Tuple.Create("Chart 100_1.zip", (IPCatEntry)panel) })
            {
                // The file type is the extension without its dot, so "Chart 100.mxd" gives "mxd".
                ICKBFile stored = files.CreateCKBFile(file.Item1, "", Path.GetExtension(file.Item1).Substring(1), work, "", null);
                pcat.PCatEntryFileRelationshipManager.CreateEntryFileRelationship(file.Item2, stored);
                Assert.True(stored.CheckOut(work, null, true));
            }
            // The panel is made the focus map instance, and the page layout becomes the active
            // view, so export works from the layout.
            pcat.FocusMapPCatInstance = panel;
            IMxDocument document = (IMxDocument)m_app.Document;
            document.ActiveView = (IActiveView)document.PageLayout;
            // ChartTitle and ProductID become NA and NU in the KAP header, and Instance.PanelScale
            // becomes SC. EDTN 1 is expected to rise to 2.
            INauticalMetadata chart = ProductLibraryTestSupport.Metadata(NauticalSolutionType.CSType, "ProductID", "Chart 100", "EDTN", 1, "UPDN", 0,
                "ChartTitle", "Harbour approaches", "CreationType", pltsNauticalCreationType.NewCell, "Published", Constants.NAUTICAL_PUBLISHED_DOMAIN_TRUE,
                "Instance.PanelTitle", "Panel A", "Instance.PanelScale", 50000);
            IProductMetadataManager metadata = new ProductMetadataManagerClass();
            metadata.Initialize();
            metadata.SetMetadata(m_product, 1, 0, false, pltsNauticalCreationType.NewCell, chart);
            m_output = ProductLibraryTestSupport.Folder();
            new PropertyManagerClass().SetStringProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_EXPORT_OUTPUT_PATH, m_output);
            // Registration: the add-in's, as the host example registers it (the BSB format among the host's export formats,
            // the BSB options page among the export option pages), and the host's TIFF format.
            HostExample.AddInHost.Register(typeof(ExportBSBClass).Assembly);
            // The TIFF export class's private static RegisterFunction is called by reflection with
            // its own type to register the format.
            typeof(ESRI.ArcGIS.Output.ExportTIFFClass).GetMethod("RegisterFunction", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
                .Invoke(null, new object[] { typeof(ESRI.ArcGIS.Output.ExportTIFFClass) });
            IEnvelope extent = new EnvelopeClass();
            // The map extent runs from 0.2 to 0.5 in x and from 0.2 to 0.6 in y; these bounds
            // reappear in the REF and PLY lines and in the GeoTIFF tiepoint.
            extent.PutCoords(0.2, 0.2, 0.5, 0.6);
            ((IActiveView)document.FocusMap).Extent = extent;

            ExportWizard wizard = new ExportWizard();
            bool initialized = false;
            string[] dialogs = NauticalStore.Run(() =>
            {
                if (!(initialized = wizard.Initialize(m_app, 0, null, m_product)))
                    return;
                wizard.Show();
                Application.DoEvents();
                Assert.True(wizard.PressNext());
                Application.DoEvents();
                ExportFormatPage formats = Assert.IsType<ExportFormatPage>(wizard.ActivePage);
                // Add is clicked twice, giving two format rows; the grid is read in between.
                ProductLibraryTestSupport.Field<Button>(formats, "btnAdd").PerformClick();
                DataGridView grid = ProductLibraryTestSupport.Field<DataGridView>(formats, "dataGridView1");
                ProductLibraryTestSupport.Field<Button>(formats, "btnAdd").PerformClick();
                // Row 0 gets BSB and row 1 gets TIFF.
                Pick(formats, grid, 0, "BSB");
                Pick(formats, grid, 1, "TIFF");
                // The third column of the BSB row is made current and its content click handler is
                // raised, as a user's click on that cell would do.
                grid.CurrentCell = grid[2, 0];
                Invoke(formats, "dataGridView1_CellContentClick", grid, new DataGridViewCellEventArgs(2, 0));
                // Next moves past the format page, then Next again, then Finish.
                Assert.True(wizard.PressNext());
                Application.DoEvents();
                Assert.True(wizard.PressNext());
                Application.DoEvents();
                Assert.True(wizard.PressFinish());
            }).ToArray();
            Assert.True(initialized, string.Join(" | ", dialogs));

            string kap = Path.Combine(m_output, "Chart 100.kap");
            // On failure, the message lists the dialogs shown and the files found in the output
            // folder.
            Assert.True(File.Exists(kap), string.Join(" | ", dialogs) + " / " + string.Join(",", Directory.GetFiles(m_output)));
            // Only the bytes before the first 0x1A are decoded as the KAP text header.
            string header = System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(kap).TakeWhile(b => b != 0x1A).ToArray());
            Assert.Contains("BSB/NA=Harbour approaches,NU=Chart 100,", header);
            Assert.Contains(",RA=2709,2032,DU=254", header);
            // The map's extent at its frame's corners, (0.5,0.5)-(8,10.5) on the 8.5 x 11 in page, in the chart's pixels.
            Assert.Contains("KNP/SC=50000,GD=WGS84,PR=PLATE CARREE,", header);
            // Each REF line pairs a pixel with latitude and longitude, clockwise from the top
            // left. Pixel (159,92) is 0.6, 0.2 and pixel (2550,1940) is 0.2, 0.5. PLY traces the
            // same four corners.
            Assert.Contains("REF/1,159,92,0.60000000,0.20000000\r\nREF/2,2550,92,0.60000000,0.50000000\r\n" +
                "REF/3,2550,1940,0.20000000,0.50000000\r\nREF/4,159,1940,0.20000000,0.20000000\r\n" +
                "PLY/1,0.60000000,0.20000000\r\nPLY/2,0.60000000,0.50000000\r\nPLY/3,0.20000000,0.50000000\r\nPLY/4,0.20000000,0.20000000\r\n", header);
            Assert.Contains("CED/SE=2", header);
            // The GeoTIFF (1024 x 768 pixels): the map's corners at its frame's corners, pixels (60,35) and (964,733).
            byte[] tiff = File.ReadAllBytes(Path.Combine(m_output, "Chart 100.tif"));
            double[] tiepoint = GeoTiffTag(tiff, 33922), scale = GeoTiffTag(tiff, 33550);
            // Tiepoint: raster (60,35,0) is model (0.2,0.6,0).
            Assert.Equal(new[] { 60.0, 35, 0, 0.2, 0.6, 0 }, tiepoint.Select(v => Math.Round(v, 9)).ToArray());
            // x at pixel 964 is 0.2 + (964 - 60) × scale x, which must equal 0.5. y at pixel 733
            // is 0.6 - (733 - 35) × scale y, which must equal 0.2.
            Assert.Equal(0.5, tiepoint[3] + (964 - tiepoint[0]) * scale[0], 9);
            Assert.Equal(0.2, tiepoint[4] - (733 - tiepoint[1]) * scale[1], 9);
            ICKBFile zip = null;
            IPCatEntryFileRelationshipCollection related = pcat.PCatEntryFileRelationshipManager.GetRelationshipsByEntry(m_product);
            // The product's Chart 100.zip is found among its related files; if several match, the
            // last one wins.
            for (int i = 0; i < related.Count; i++)
                if (related.Item(i).CKBFile.Name == "Chart 100.zip")
                    zip = related.Item(i).CKBFile;
            // The zip gains version 2.0 for the new edition.
            Assert.NotNull(zip.GetVersion(new tagCDBVersionData { Major = 2, Minor = 0 }));
            Assert.Equal(2, Convert.ToInt32(((IProductCommonMetadata)metadata.GetLatestVersion(m_product)).EDTN.Value));
            wizard.Dispose();
        }

        /// <summary>The format picked in a row's format cell, as its combo box reports it.</summary>
        private static void Pick(ExportFormatPage formats, DataGridView grid, int row, string format)
        {
            // Begin-edit is raised on the row's format column before the format is chosen.
            Invoke(formats, "dataGridView1_CellBeginEdit", grid, new DataGridViewCellCancelEventArgs(0, row));
            // A new editing combo is filled with the column's items and set to the format, then
            // passed as the sender of the page's value-changed handler.
            DataGridViewComboBoxEditingControl combo = new DataGridViewComboBoxEditingControl();
            combo.Items.AddRange(((DataGridViewComboBoxColumn)grid.Columns[0]).Items.Cast<object>().ToArray());
            combo.SelectedItem = format;
            combo.EditingControlFormattedValue = format;
            Invoke(formats, "oCombo_SelectedValueChanged", combo, EventArgs.Empty);
            // The cell value is also set directly, so the grid shows the format whatever the
            // handler did.
            grid[0, row].Value = format;
        }

        /// <summary>The values of a little-endian TIFF's tag of doubles: model pixel scale (33550), model tiepoint (33922).</summary>
        private static double[] GeoTiffTag(byte[] tiff, int tag)
        {
            // "II*" is the little-endian TIFF marker; the first image directory's offset follows
            // at byte 4.
            Assert.Equal("II*", System.Text.Encoding.ASCII.GetString(tiff, 0, 3));
            int directory = BitConverter.ToInt32(tiff, 4);
            // The directory starts with a 16-bit entry count, followed by 12-byte entries.
            for (int i = 0; i < BitConverter.ToUInt16(tiff, directory); i++)
            {
                int entry = directory + 2 + i * 12;
                // Each entry holds the tag at +0, the value count at +4 and the data offset at +8.
                // Doubles are read from that offset.
                if (BitConverter.ToUInt16(tiff, entry) == tag)
                {
                    int offset = BitConverter.ToInt32(tiff, entry + 8);
                    return Enumerable.Range(0, BitConverter.ToInt32(tiff, entry + 4)).Select(k => BitConverter.ToDouble(tiff, offset + 8 * k)).ToArray();
                }
            }
            // The result is null when the first directory lacks the tag.
            return null;
        }

        private static void Invoke(object owner, string method, params object[] args)
        {
            // Looks up a non-public instance method by name on the owner's runtime type and calls
            // it with the arguments.
            owner.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(owner, args);
        }

        private ICKBFile ZipFile()
        {
            // Searches the product's related files for US5TEST.zip and returns null if there is
            // none.
            IPCatEntryFileRelationshipCollection files = ((IPCatEnvironment)ProductLibraryTestSupport.ProductLibrary(m_app).FindComponentByName("PCatEnvironment"))
                .PCatEntryFileRelationshipManager.GetRelationshipsByEntry(m_product);
            for (int i = 0; i < files.Count; i++)
                if (files.Item(i).CKBFile.Name == "US5TEST.zip")
                    return files.Item(i).CKBFile;
            return null;
        }
    }
}
