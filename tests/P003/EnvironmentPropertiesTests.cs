/*
 * Sets a chart class's production database (CDR) workspace, owner and BSB flag through
 * NauticalEnvironmentProperties and saves them. A second page object then reads them back, and the
 * nautical engine utilities resolve them for a chart product under that class. Save must happen
 * before the second page is created, since the second page only sees stored values.
 */
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.PropertyPages;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class EnvironmentPropertiesTests
    {
        // J3.12: the production database (CDR), its owner and the BSB use set on a chart class are kept with the class,
        // read back by the page and found by the engine for the class's products.
        [Fact]
        public void ClassSettingsAreSavedAndFoundForItsProducts()
        {
            // The CDR store holds only a data model version table.
            IFeatureWorkspace cdr = NauticalStore.Create("PD_DataModelVersion:table:VERSION");
            IFeatureWorkspace pl = ProductLibraryTestSupport.Library(ProductLibraryTestSupport.ChartClass, ProductLibraryTestSupport.Square(0, 0, 1), "Chart1");
            var app = ProductLibraryTestSupport.Application(cdr, pl);
            // The chart entry is found by its path under the first solution; its grandparent entry
            // is the chart class the settings go on.
            IPCatEntry chart = ProductLibraryTestSupport.Entry(app, ProductLibraryTestSupport.Path(SolutionOf(app), ProductLibraryTestSupport.ChartClass, "Chart1"));
            IPCatEntry chartClass = chart.ParentEntry.ParentEntry;

            NauticalEnvironmentProperties properties = new NauticalEnvironmentProperties(chartClass);
            properties.CDRWorkspace = (IWorkspaceName)((IDataset)cdr).FullName;
            properties.CDROwner = "NIS";
            properties.UseBSB = true;
            properties.Save();

            // A new page object, so the values come from what Save stored and not from the first
            // object's fields.
            NauticalEnvironmentProperties page = new NauticalEnvironmentProperties(chartClass);
            page.RefreshPropertyValues();
            Assert.Equal(((IWorkspace)cdr).PathName, page.CDRWorkspace.PathName);
            Assert.Equal("NIS", page.CDROwner);
            Assert.True(page.UseBSB);
            // CDRPrivileges is never set, but is expected to read back as true.
            Assert.True(page.CDRPrivileges);
            INauticalEngineUtils engine = new NauticalEngineUtilsClass();
            // The engine is asked about the chart, not the class, so the class's settings must be
            // found from a product below it.
            Assert.Equal(((IWorkspace)cdr).PathName, engine.GetCDRWorkspace(chart).PathName);
            Assert.True(engine.IsBsbEnabled(chart));
        }

        private static string SolutionOf(ESRI.ArcGIS.Framework.IApplication app)
        {
            // The PCatEnvironment component's first solution entry gives the name used in the
            // chart's path.
            IPCatEnvironment pcat = (IPCatEnvironment)ProductLibraryTestSupport.ProductLibrary(app).FindComponentByName("PCatEnvironment");
            return pcat.Solutions.Entry(0).Name;
        }
    }
}
