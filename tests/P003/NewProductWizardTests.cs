/*
 * Drives the new-product wizard from start to finish against a product library with one existing
 * cell and one area of interest, then checks what the wizard wrote back into the entry properties.
 * The test writes a product configuration file into a fresh folder under the solution directory
 * and builds metadata with a single instance. It sets up an entry for the create wizard with four
 * scale bands, then pages through the wizard inside NauticalStore.Run. Along the way it picks the
 * area on the page's map and fills in the naming controls. Afterwards it reads the entry's area
 * set, metadata and extraction queries, and compares them with the picked feature, the typed name
 * and the instance ID captured up front.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Controls;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Dialogs;
using ESRI.Production.Nautical.Engine;
using Xunit;
using Constants = ESRI.Production.Nautical.Constants;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class NewProductWizardTests
    {
        /// <summary>The agency's product configuration: harbour cells named agency, "5", cell name.</summary>
        private const string Products = "<NauticalProducts><Products><Product value=\"5\" description=\"Harbour cell\" position=\"1\"><Properties>"
            + "<Property description=\"Producing agency\" controltype=\"combo\" domaintag=\"Agencies\" field=\"agen\" valueinproductname=\"t\"/>"
            + "<Property description=\"Intended usage\" controltype=\"combo\" domaintag=\"Usages\" field=\"intu\" valueinproductname=\"f\"/>"
            + "<Property description=\"Cell name\" controltype=\"alphanumerictext\" length=\"5\" field=\"name\" valueinproductname=\"t\" case=\"u\"/>"
            + "</Properties></Product></Products>"
            + "<Agencies><Agency value=\"US\" description=\"United States\"/></Agencies><Usages><Usage value=\"5\" description=\"Harbour\"/></Usages></NauticalProducts>";

        // J3.1: a new S-57 cell is defined as the user goes through the wizard: the AOI picked on the map, the cell named from
        // the agency's product configuration, the compilation scale and dates filled in from the AOI, and its extraction
        // query built for the scale band; all handed back in the entry properties.
        [Fact]
        public void ANewCellIsDefinedFromTheAreaPicked()
        {
            // The library holds one existing product, US5OLD, over the unit square, plus an extra
            // polygon class PL_ENC_AOI whose UseData and CompilationScale are integer fields.
            IFeatureWorkspace pl = ProductLibraryTestSupport.Library("ENC", ProductLibraryTestSupport.Square(0, 0, 1), new[] { "US5OLD" },
                "PL_ENC_AOI:polygon:Name,UseData=i,CompilationScale=i");
            // The area feature is the first row of PL_ENC_AOI, so it gets OID 1. It stores UseData
            // as -1 and CompilationScale as 22000, and both show up later in the asserted area and
            // instance scale.
            NauticalStore.Add(pl, "PL_ENC_AOI", ProductLibraryTestSupport.Square(0.2, 0.2, 0.3), "Name", "Harbour", "UseData", -1, "CompilationScale", 22000);
            var app = ProductLibraryTestSupport.Application(NauticalStore.Create("Nautical/LIGHTS:point:OBJNAM"), pl);
            // A unique folder name keeps runs from sharing a products.xml; only this relative name
            // goes into the settings below.
            string folder = "p003b-" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.Combine(ResourceUtilities.GetDirectoryPath(productionDirectoryPath.Solution), folder));
            File.WriteAllText(Path.Combine(ResourceUtilities.GetDirectoryPath(productionDirectoryPath.Solution), folder, "products.xml"), Products);
            IPropertyManager settings = new PropertyManagerClass();
            // These settings point at the folder and file written above and give the agency in the
            // "code - description" form; the "US" half is what ends up in AGEN and at the front of
            // the cell name.
            settings.SetStringProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_PRODUCT_XML_DIRECTORY, folder);
            settings.SetStringProperty(Constants.PM_PROJECT_NAUTICAL_SOLUTION, Constants.PM_PROPERTY_PRODUCTS_CONFIG_FILENAME, "products.xml");
            settings.SetStringProperty(Constants.PM_PROJECT_NAUTICAL_PROPERTIES, Constants.PM_PROPERTY_AGENCY, "US - United States");

            // The instance starts with CSCL 0, so the 22000 asserted at the end can only come from
            // the picked area.
            NauticalMetadataClass metadata = ProductLibraryTestSupport.Metadata(pltsSolution.ENCSolutionType, "EDTN", 1, "UPDN", 0,
                "Instance.CSCL", 0, "Instance.DUNI", 1, "Instance.HUNI", 1, "Instance.PUNI", 1);
            // The instance ID is captured now because the area and the extraction query must both
            // carry this same ID once the wizard finishes.
            string instanceId = (string)((IInstanceCommonMetadata)metadata.GetAllInstanceMetadata().Next()).InstanceID.Value;
            // The entry's catalog path ends at the Charts series, where the new product goes. The
            // bands 12000, 22000, 45000 and 90000 decide the scale range the extraction query
            // gets.
            INauticalEntryProperties entry = new NauticalEntryPropertiesClass
            {
                PCatEntry = ProductLibraryTestSupport.Entry(app, ProductLibraryTestSupport.Solution(app) + "::ENC::Charts"),
                ProductLibrary = ProductLibraryTestSupport.ProductLibrary(app),
                Metadata = metadata,
                ActiveWizardType = nauticalActiveWizardType.naCreateWizard,
                ScaleBands = new BandCollectionClass(new[] { 12000.0, 22000, 45000, 90000 })
            };

            // The window functions must be loaded before the wizard form is constructed.
            ProductLibraryTestSupport.LoadWindowFunctions();
            NewProductWizard wizard = new NewProductWizard();
            Assert.True(wizard.Initialize(app, 0, entry));
            // All paging happens inside NauticalStore.Run, and the collection it returns must be
            // empty.
            Assert.Empty(NauticalStore.Run(() =>
            {
                // Show plus DoEvents lets the form create its handles and run its load handling
                // before any page is left.
                wizard.Show();
                Application.DoEvents();
                Assert.True(wizard.PressNext());
                // The page and its map and layer are private fields, read by reflection the way
                // the user would reach them on screen.
                NewProductAOISelectionPage aois = ProductLibraryTestSupport.Field<NewProductAOISelectionPage>(wizard, "m_oNewProductAOISelectionPage");
                IMap map = ProductLibraryTestSupport.Field<AxMapControl>(aois, "axMapControl1").ActiveView.FocusMap;
                // Selecting feature 1 on the AOI layer stands in for the user clicking the area on
                // the map.
                map.SelectFeature(ProductLibraryTestSupport.Field<ILayer>(aois, "m_ipAOILayer"), pl.OpenFeatureClass("PL_ENC_AOI").GetFeature(1));
                Assert.True(wizard.PressNext());
                // DoEvents lets the naming page build its property controls before they are read.
                Application.DoEvents();
                NewProductS57ProductNameDefinitionPage naming = ProductLibraryTestSupport.Field<NewProductS57ProductNameDefinitionPage>(wizard, "m_oNewProductS57ProductNameDefinitionPage");
                // The controls follow the configuration's order: 0 agency, 1 intended usage, 2
                // cell name. The agency combo is left alone and takes its value from the agency
                // setting.
                NPWPropertyControlArray controls = ProductLibraryTestSupport.Field<NPWPropertyControlArray>(naming, "m_propertyControlArray");
                ((ComboBox)controls[1]).SelectedIndex = 0;
                // With case "u", "test1" becomes TEST1. Joined to agency US and product value 5,
                // that gives the name US5TEST1 asserted below.
                controls[2].Text = "test1";
                // Next only enables once every required naming value is filled in.
                Assert.True(wizard.NextButton.Enabled);
                Assert.True(wizard.PressNext());
                Application.DoEvents();
                Assert.True(wizard.PressNext());
                Application.DoEvents();
                Assert.True(wizard.PressFinish());
            }));

            Assert.False(wizard.WasCanceled);
            // Each enumerator is reset before Next so that it reads from its first item.
            entry.NauticalAOISet.Reset();
            INauticalAOI aoi = (INauticalAOI)entry.NauticalAOISet.Next();
            Assert.Equal(1, aoi.Feature.OID);
            // The stored UseData of -1 comes back as true.
            Assert.True(aoi.UseData);
            Assert.Equal(instanceId, aoi.PCatInstanceID);
            IProductS57Metadata product = (IProductS57Metadata)entry.Metadata;
            Assert.Equal("US5TEST1", product.DSNM.Value);
            Assert.Equal("US", product.AGEN.Value);
            Assert.Equal(105, product.INTU.Value);
            // The issue date is set to the day the wizard runs.
            Assert.Equal(DateTime.Today, product.ISDT.Value);
            INauticalMetadata instance = ((IInstanceMetadataManager)entry.Metadata).GetAllInstanceMetadata().Next();
            Assert.Equal(22000, ((IInstanceS57Metadata)instance).CSCL.Value);
            Assert.Equal("US5TEST1", ((IInstanceS57Metadata)instance).DSNM.Value);
            entry.ExtractionQueries.Reset();
            INauticalExtractionInfo query = (INauticalExtractionInfo)entry.ExtractionQueries.Next();
            Assert.Equal(instanceId, query.InstanceID);
            // CSCL 22000 falls in the band that starts at 22000, so the query selects scales from
            // 22000 up to, but not including, the next band, 45000.
            Assert.Contains("PLTS_COMP_SCALE >= 22000 AND PLTS_COMP_SCALE < 45000", query.SQLStatement.WhereClause);
            wizard.Dispose();
        }
    }
}
