/*
 * Drives the chart product wizards through their real forms to check how a chart panel is added.
 * Each test fills a product library with one AOI carrying a compilation scale, builds the entry
 * properties with the bands 22000, 50000 and 90000, then opens a modal new instance wizard. A
 * modal form blocks the calling line until it closes, so a WinForms timer started just before that
 * call fires inside the dialog's message loop and works the instance wizard's pages. Afterwards
 * the tests read the panel's scale, its AOI and its extraction query back from the entry
 * properties.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Controls;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Controls;
using ESRI.Production.Nautical.Dialogs;
using ESRI.Production.Nautical.Engine;
using ESRI.Production.Nautical.Metadata;
using Xunit;
using Constants = ESRI.Production.Nautical.Constants;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class ChartPanelTests
    {
        // J3.2: a chart product gets its panel through the chart panel page: Add opens the new instance wizard, where the
        // panel's AOI is picked and its title given; the panel's scale comes from the AOI, its extraction query from the
        // scale band, and the product's metadata holds the panel when the product wizard is finished.
        [Fact]
        public void AChartPanelIsAddedThroughTheInstanceWizard()
        {
            string chartClass = ProductLibraryTestSupport.ChartClass;
            IFeatureWorkspace pl = ProductLibraryTestSupport.Library(chartClass, ProductLibraryTestSupport.Square(0, 0, 1), new[] { "Chart 100" },
                "PL_" + chartClass + "_AOI:polygon:Name,UseData=i,CompilationScale=i");
            NauticalStore.Add(pl, "PL_" + chartClass + "_AOI", ProductLibraryTestSupport.Square(0.2, 0.2, 0.3), "Name", "Approaches", "UseData", -1, "CompilationScale", 50000);
            var app = ProductLibraryTestSupport.Application(NauticalStore.Create("Nautical/LIGHTS:point:OBJNAM"), pl);
            INauticalMetadata product = new NauticalMetadataClass(NauticalSolutionType.CSType, false);
            product.SetItem("EDTN", new MetadataItemClass("EDTN", 1));
            product.SetItem("ChartTitle", new MetadataItemClass("ChartTitle", "Harbour approaches"));
            INauticalEntryProperties entry = new NauticalEntryPropertiesClass
            {
                PCatEntry = ProductLibraryTestSupport.Entry(app, ProductLibraryTestSupport.Solution(app) + "::" + chartClass + "::Charts"),
                ProductLibrary = ProductLibraryTestSupport.ProductLibrary(app),
                Metadata = product,
                ActiveWizardType = nauticalActiveWizardType.naCreateWizard,
                ScaleBands = new BandCollectionClass(new[] { 22000.0, 50000, 90000 })
            };
            ProductLibraryTestSupport.LoadWindowFunctions();

            NewProductWizard wizard = new NewProductWizard();
            Assert.True(wizard.Initialize(app, 0, entry));
            wizard.Show();
            // DoEvents lets the shown wizard handle its pending messages, so its first page is in
            // place before ActivePage is read.
            Application.DoEvents();
            // The overview page may or may not come first; it is passed only when shown, so the
            // test reaches the metadata page either way.
            if (wizard.ActivePage is NewProductOverviewPage)
                Assert.True(wizard.PressNext());
            Assert.IsType<NewChartProductOnlyMetadataPage>(wizard.ActivePage);
            Assert.True(wizard.PressNext());
            ChartPanelCreationPage panels = Assert.IsType<ChartPanelCreationPage>(wizard.ActivePage);

            // Set on the first tick that finds the instance wizard, so later ticks, which keep
            // firing while the modal loop runs, do not drive it a second time; it is also asserted
            // below to prove the timer ran at all.
            bool driven = false;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // Only a modal instance wizard counts; until the Add click has opened one, the
                    // tick finds none and returns.
                    NewInstanceWizard instance = Application.OpenForms.OfType<NewInstanceWizard>().FirstOrDefault(f => f.Modal);
                    if (instance == null || driven)
                        return;
                    driven = true;
                    NewProductAOISelectionPage aois = ProductLibraryTestSupport.Field<NewProductAOISelectionPage>(instance, "m_oNewProductAOISelectionPage");
                    IMap map = ProductLibraryTestSupport.Field<AxMapControl>(aois, "axMapControl1").ActiveView.FocusMap;
                    // Selecting feature 1 of the AOI class in the page's map is how the AOI is
                    // picked; its CompilationScale of 50000 becomes the panel scale asserted
                    // below.
                    map.SelectFeature(ProductLibraryTestSupport.Field<ILayer>(aois, "m_ipAOILayer"), pl.OpenFeatureClass("PL_" + chartClass + "_AOI").GetFeature(1));
                    Assert.True(instance.PressNext());
                    Application.DoEvents();
                    NewProductMetadataAndCompScalePage metadataPage = ProductLibraryTestSupport.Field<NewProductMetadataAndCompScalePage>(instance, "m_oNewInstanceMetadataPage");
                    MetadataControl grid = ProductLibraryTestSupport.Field<MetadataControl>(metadataPage, "metadataPropertyGrid");
                    // Single fails unless exactly one grid property is named PanelTitle.
                    MetadataCustomProperty title = Enumerable.Range(0, grid.MetadataProperties.Count).Select(i => grid.MetadataProperties[i]).Single(p => p.Name == "PanelTitle");
                    grid.SetValue(title, "Panel A");
                    Assert.True(instance.PressFinish());
                };
                timer.Start();
                // PerformClick returns only once the modal instance wizard has closed, so
                // everything after the using block sees the finished panel; leaving the block
                // disposes the timer and stops further ticks.
                ProductLibraryTestSupport.Field<Button>(panels, "addButton").PerformClick();
            }

            Assert.True(driven);
            // The panel list's first cell holds the title typed in the instance wizard.
            Assert.Equal("Panel A", ProductLibraryTestSupport.Field<DataGridView>(panels, "dataGridView1")[0, 0].Value);
            Assert.True(wizard.PressNext());
            Assert.IsType<NewProductSummaryPage>(wizard.ActivePage);
            Assert.True(wizard.PressFinish());
            Assert.False(wizard.WasCanceled);

            // The product started with no panels, so the first instance metadata is the one just
            // added.
            INauticalMetadata panel = ((IInstanceMetadataManager)entry.Metadata).GetAllInstanceMetadata().Next();
            Assert.Equal("Panel A", ((IInstanceChartMetadata)panel).PanelTitle.Value);
            Assert.Equal(50000, ((IInstanceChartMetadata)panel).PanelScale.Value);
            // The instance ID ties the panel to its AOI and its extraction query, both checked
            // below.
            string instanceId = (string)((IInstanceCommonMetadata)panel).InstanceID.Value;
            Assert.Equal(Constants.NAUTICAL_CREATION_TYPE_DOMAIN_NEW_CELL, ((IProductCommonMetadata)entry.Metadata).CreationType.Value);
            // The AOI set and the query collection are enumerators; Reset puts each at its start
            // before Next.
            entry.NauticalAOISet.Reset();
            Assert.Equal(instanceId, ((INauticalAOI)entry.NauticalAOISet.Next()).PCatInstanceID);
            entry.ExtractionQueries.Reset();
            INauticalExtractionInfo query = (INauticalExtractionInfo)entry.ExtractionQueries.Next();
            Assert.Equal(instanceId, query.InstanceID);
            // The 50000 AOI falls in the band that starts at 50000, so the query spans 50000 up to
            // the next band, 90000.
            Assert.Contains("PLTS_COMP_SCALE >= 50000 AND PLTS_COMP_SCALE < 90000", query.SQLStatement.WhereClause);
            Assert.Contains("NIS_PRODUCTS IN (1,3)", query.SQLStatement.WhereClause);
            wizard.Dispose();
        }

        // J3.2: a new panel of an existing chart product, through the instance wizard controller the engine creates: the
        // panel's AOI picked, its scale and extraction query from the AOI, the panel added to the product's metadata.
        [Fact]
        public void APanelIsAddedToAProductThroughTheController()
        {
            string chartClass = ProductLibraryTestSupport.ChartClass;
            IFeatureWorkspace pl = ProductLibraryTestSupport.Library(chartClass, ProductLibraryTestSupport.Square(0, 0, 1), new[] { "Chart 100" },
                "PL_" + chartClass + "_AOI:polygon:Name,UseData=i,CompilationScale=i");
            NauticalStore.Add(pl, "PL_" + chartClass + "_AOI", ProductLibraryTestSupport.Square(0.5, 0.5, 0.2), "Name", "Inset", "UseData", -1, "CompilationScale", 22000);
            var app = ProductLibraryTestSupport.Application(NauticalStore.Create("Nautical/LIGHTS:point:OBJNAM"), pl);
            IProductLibrary library = ProductLibraryTestSupport.ProductLibrary(app);
            IPCatProduct chart = ((IPCatProductCollection)((IPCatEnvironment)library.FindComponentByName("PCatEnvironment"))
                .GetDescendants(pcatEntryLevel.pcatEntryLevelProduct, null)).Item(0);
            // The product already holds one panel, "Main" at 50000, so adding the inset makes two
            // panels.
            INauticalMetadata product = ProductLibraryTestSupport.Metadata(NauticalSolutionType.CSType, "EDTN", 1, "ChartTitle", "Harbour",
                "Instance.PanelTitle", "Main", "Instance.PanelScale", 50000);
            INauticalMetadata inset = new NauticalMetadataClass(NauticalSolutionType.CSType, true);
            // The inset's fixed InstanceID is how the added panel and its query are told apart
            // from the existing one.
            inset.SetItem("InstanceID", new MetadataItemClass("InstanceID", "{INSET}"));
            ProductLibraryTestSupport.LoadWindowFunctions();

            ESRI.Production.Nautical.Wizards.NIW.NewInstanceWizardController controller = new ESRI.Production.Nautical.Wizards.NIW.NewInstanceWizardController();
            INauticalEntryProperties entry = controller.NauticalEntryProperties;
            entry.PCatEntry = (IPCatEntry)chart;
            entry.ProductLibrary = library;
            entry.Metadata = product;
            entry.ActiveWizardType = nauticalActiveWizardType.nauticalActiveWizardType_NPP;
            entry.ScaleBands = new BandCollectionClass(new[] { 22000.0, 50000, 90000 });
            bool driven = false;
            bool finished;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    NewInstanceWizard wizard = Application.OpenForms.OfType<NewInstanceWizard>().FirstOrDefault(f => f.Modal);
                    if (wizard == null || driven)
                        return;
                    driven = true;
                    NewProductAOISelectionPage aois = ProductLibraryTestSupport.Field<NewProductAOISelectionPage>(wizard, "m_oNewProductAOISelectionPage");
                    IMap map = ProductLibraryTestSupport.Field<AxMapControl>(aois, "axMapControl1").ActiveView.FocusMap;
                    map.SelectFeature(ProductLibraryTestSupport.Field<ILayer>(aois, "m_ipAOILayer"), pl.OpenFeatureClass("PL_" + chartClass + "_AOI").GetFeature(1));
                    Assert.True(wizard.PressNext());
                    Application.DoEvents();
                    Assert.True(wizard.PressFinish());
                };
                timer.Start();
                // DoModal blocks like the Add click above; the timer drives the wizard within it,
                // and the result is whether the wizard finished.
                finished = controller.DoModal(app, 0, inset);
            }

            Assert.True(driven);
            Assert.True(finished);
            INauticalMetadataCollection panels = ((IInstanceMetadataManager)entry.Metadata).GetAllInstanceMetadata();
            Assert.Equal(2, panels.Count);
            // Next is called Count times to walk the fresh collection; Single fails unless exactly
            // one panel carries the inset's ID.
            INauticalMetadata added = Enumerable.Range(0, panels.Count).Select(i => panels.Next())
                .Single(m => "{INSET}".Equals(((IInstanceCommonMetadata)m).InstanceID.Value));
            Assert.Equal(22000, ((IInstanceChartMetadata)added).PanelScale.Value);
            entry.ExtractionQueries.Reset();
            INauticalExtractionInfo query = (INauticalExtractionInfo)entry.ExtractionQueries.Next();
            Assert.Equal("{INSET}", query.InstanceID);
            // The inset AOI's scale of 22000 picks the lowest band, so the query spans 22000 up to
            // 50000.
            Assert.Contains("PLTS_COMP_SCALE >= 22000 AND PLTS_COMP_SCALE < 50000", query.SQLStatement.WhereClause);
        }
    }
}
