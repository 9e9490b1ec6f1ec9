/*
 * Checks the toolbar drop-down for the S-57 depth unit. A one-product store is opened for editing,
 * and a unit is picked in the drop-down's combo box. The pick is then read back twice: from the
 * project properties and from the unit conversion object in the edit extension's product
 * configuration.
 */
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Nautical;
using ESRI.Production.Nautical.Commands;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class UnitDropdownTests
    {
        // J3.9: the S-57 depth unit picked in the toolbar drop-down is kept for the project and handed to the edited
        // product's unit conversion.
        [Fact]
        public void PickedDepthUnitIsKeptAndGivenToTheProductsUnitConversion()
        {
            // SOUNDG sits in the Nautical dataset, and the single PLTS_PRODUCT row has PRSP 1.
            IFeatureWorkspace ws = NauticalStore.Create("PLTS_PRODUCT:table:PRSP=i", "Nautical/SOUNDG:point:VALSOU=d");
            NauticalStore.Add(ws, "PLTS_PRODUCT", null, "PRSP", 1);
            var app = NauticalStore.Application(ws);
            EditExtensionClass extension = new EditExtensionClass();
            // The extension is kept in a variable because its ProductConfiguration is read at the
            // end.
            app.AddExtension(extension);
            ((IEditor)app.FindExtensionByName("ESRI Object Editor")).StartEditing((IWorkspace)ws);

            DUNIUnitDropdown dropdown = new DUNIUnitDropdown();
            dropdown.OnCreate(app);
            // The drop-down's window must hold exactly one combo box, or Single fails the test.
            ComboBox units = Control.FromHandle(new System.IntPtr(dropdown.hWnd)).Controls.OfType<ComboBox>().Single();
            // Only the first four items are compared, in order, so items after them do not affect
            // the test.
            Assert.Equal(new[] { "Metres", "Fathoms and feet", "Feet", "Fathoms and fractions" }, units.Items.Cast<string>().Take(4));
            units.SelectedItem = "Feet";

            // A fresh PropertyManager is used, so the pick must be stored in the project
            // properties, not only held by the drop-down.
            IPropertyManager properties = new ESRI.Production.Engine.PropertyManager();
            Assert.Equal((int)pltsNauticalUnits.pltsFeet, properties.GetLongProperty("PLTS unit selection project", "PLTS unit selection DUNI property"));
            IPopulateCustomFieldsCollection custom = (IPopulateCustomFieldsCollection)extension.ProductConfiguration;
            // The custom fields collection must hold exactly one unit conversion object.
            Assert.Equal(pltsNauticalUnits.pltsFeet, Enumerable.Range(0, custom.Count).Select(i => custom.Item(i)).OfType<IUnitConversionCustObj>().Single().DUNI);
        }
    }
}
