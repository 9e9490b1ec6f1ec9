/*
 * Runs the label helper against a small workspace that holds one product, one unit conversion and
 * one rounding rule with two value bands, in an edit session on that workspace. The test then
 * checks the rounded strings the helper produces, a conversion through its wrapper, and the result
 * for a rule id that is not stored.
 */
using ESRI.ArcGIS.Editor;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Nautical;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class LabelHelperTests
    {
        // J3.32: a label expression rounds a depth by a rounding rule of the edited product, and converts it, through
        // the label helper and its wrappers.
        [Fact]
        public void LabelExpressionRoundsAndConvertsByTheEditedProductsRules()
        {
            IFeatureWorkspace ws = NauticalStore.Create("PLTS_PRODUCT:table:PRSP=i",
                "PLTS_UCE_CONVERSIONS:table:CONVERSION_ID=i,FACTOR=d",
                "PLTS_UCE_ROUNDINGRULES:table:ROUNDING_RULE_ID=i,UNITS=i,PRIMARY_MAPPINGS,PRIMU_2_SECU_CONVERSION_ID=i",
                "PLTS_UCE_MAPPINGS:table:MAPPING_ID=i,MIN_VALUE=d,MAX_VALUE=d,INTERVAL_PRECISION=d",
                "Nautical/SOUNDG:point:VALSOU=d");
            NauticalStore.Add(ws, "PLTS_PRODUCT", null, "PRSP", 1);
            NauticalStore.Add(ws, "PLTS_UCE_CONVERSIONS", null, "CONVERSION_ID", 3, "FACTOR", 1 / 1.8288);
            NauticalStore.Add(ws, "PLTS_UCE_ROUNDINGRULES", null, "ROUNDING_RULE_ID", 1, "UNITS", 1, "PRIMARY_MAPPINGS", "1,2", "PRIMU_2_SECU_CONVERSION_ID", 0);
            NauticalStore.Add(ws, "PLTS_UCE_MAPPINGS", null, "MAPPING_ID", 1, "MIN_VALUE", 0.0, "MAX_VALUE", 31.0, "INTERVAL_PRECISION", 0.1);
            NauticalStore.Add(ws, "PLTS_UCE_MAPPINGS", null, "MAPPING_ID", 2, "MIN_VALUE", 31.0, "MAX_VALUE", 11000.0, "INTERVAL_PRECISION", 1.0);
            var app = NauticalStore.Application(ws);
            // The editor extension is added and editing started on the workspace, because the
            // helper reads its rules from the product being edited.
            app.AddExtension(new EditExtensionClass());
            ((IEditor)app.FindExtensionByName("ESRI Object Editor")).StartEditing((IWorkspace)ws);

            ILabelHelper helper = new LabelHelperClass();
            string shallow, deep;
            // Rule 1 maps 12.37 into the 0 to 31 band, whose precision is 0.1, so the value keeps
            // one decimal. With a space as delimiter the expected string is "12 3".
            helper.GetUnitsRounder(1).Round(12.37).GetDelimitedValueString(" ", out shallow);
            // 45.8 falls in the 31 to 11000 band, whose precision is 1.0. The expected "45" shows
            // the value is cut down to the band's step rather than rounded to the nearest.
            helper.GetUnitsRounder(1).Round(45.8).GetDelimitedValueString(" ", out deep);
            IUnitsConverterWrapper converter = helper.GetUnitsConverter();

            Assert.Equal("12 3", shallow);
            Assert.Equal("45", deep);
            // Conversion 3 has the factor 1 / 1.8288, so 18.288 × (1 / 1.8288) = 10, checked to
            // six decimals.
            Assert.Equal(10.0, converter.ConvertSpecial(3, 18.288), 6);
            // No rounding rule has id 9, so the helper is expected to give back null rather than a
            // rounder.
            Assert.Null(helper.GetUnitsRounder(9));
        }
    }
}
