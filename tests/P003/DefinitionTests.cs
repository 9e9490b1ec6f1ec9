/*
 * Opens the product library's unit-conversion and rounding-rule definition dialogs through their
 * commands, edits them through their private controls, presses OK, and reads the tables back. Each
 * test builds a store and wraps it as the product library extension on the application, so the
 * dialogs read and write that store. OnClick is run under FormAndCellTestSupport.Drive. Its
 * callback handles the definition dialog and returns false for any other form. Assert.Single then
 * requires that Drive reported exactly one dialog.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Commands;
using ESRI.Production.Nautical.Dialogs;
using Infragistics.Win.UltraWinDataSource;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class DefinitionTests
    {
        // J3.10: a unit conversion added in the definition dialog is stored in the product library's conversions
        // table with the next free conversion id.
        [Fact]
        public void ConversionAddedInTheDialogIsStoredWithTheNextId()
        {
            IFeatureWorkspace pl = NauticalStore.Create("PLTS_UCE_CONVERSIONS:table:NAME,FACTOR=d,FROM_UNITS=i,TO_UNITS=i,CONVERSION_ID=i",
                "PLTS_UCE_ROUNDINGRULES:table:NAME,CONVERSION_ID=i,ROUNDING_RULE_ID=i");
            // The seeded conversion has id 7, so the next free id the dialog should assign is 8.
            NauticalStore.Add(pl, "PLTS_UCE_CONVERSIONS", null, "NAME", "Feet to metres", "FACTOR", 0.3048, "FROM_UNITS", 3, "TO_UNITS", 1, "CONVERSION_ID", 7);
            var app = NauticalStore.Application(pl);
            // The product library is built over the same workspace pl, which is why the table
            // reads below see what the dialog saved.
            app.AddExtension(new FrameworkExtensionClass(new ProductLibraryClass((IWorkspace)pl, "")));

            UnitConversionDefinitionCommand command = new UnitConversionDefinitionCommand();
            command.OnCreate(app);
            var dialogs = FormAndCellTestSupport.Drive(command.OnClick, form =>
            {
                // Only the definition dialog is driven here; any other form is left to Drive by
                // returning false.
                if (!(form is UnitConversionDefinitionDialog)) return false;
                FormAndCellTestSupport.Click(form, "m_buttonAddConversion");
                // Add Conversion appends a row after the seeded one, so the new row is at index 1
                // of the private data source.
                UltraDataRow row = ((UltraDataSource)FormAndCellTestSupport.Field(form, "m_Source")).Rows[1];
                // Cells are set by index rather than column name, so a change in the data source's
                // column order moves these values into other fields.
                row.SetCellValue(1, "Fathoms to metres");
                row.SetCellValue(2, 1.8288);
                row.SetCellValue(3, 2);
                row.SetCellValue(4, 1);
                FormAndCellTestSupport.Click(form, "m_buttonOK");
                return true;
            });

            Assert.Single(dialogs);
            ITable conversions = pl.OpenTable("PLTS_UCE_CONVERSIONS");
            // The new row is found by its name, because its object id is not fixed by the test.
            IRow added = conversions.Search(new QueryFilterClass { WhereClause = "NAME = 'Fathoms to metres'" }, false).NextRow();
            // 7 + 1 = 8: the highest existing CONVERSION_ID plus one.
            Assert.Equal(8, Convert.ToInt32(added.get_Value(conversions.FindField("CONVERSION_ID"))));
            Assert.Equal(1.8288, Convert.ToDouble(added.get_Value(conversions.FindField("FACTOR"))));
            // The seeded row plus the added one; any extra row means the dialog wrote more than
            // the single conversion.
            Assert.Equal(2, conversions.RowCount(null));
        }

        // J3.10: a rounding rule created in the definition dialog, with one interval, is stored in the rounding rules table.
        [Fact]
        public void RoundingRuleCreatedInTheDialogIsStored()
        {
            // Besides the rules table, a mappings table is created; the dialog stores the rule's
            // interval there.
            IFeatureWorkspace pl = NauticalStore.Create("PLTS_UCE_CONVERSIONS:table:NAME,FACTOR=d,FROM_UNITS=i,TO_UNITS=i,CONVERSION_ID=i",
                "PLTS_UCE_MAPPINGS:table:MAPPING_ID=i,MAPPING,MIN_INCLUSIVE=i,MIN_VALUE=d,MAX_VALUE=d,MAX_INCLUSIVE=i",
                "PLTS_UCE_ROUNDINGRULES:table:NAME,ROUNDING_RULE_ID=i,UNITS=i,MIN_INCLUSIVE=i,MIN_VALUE=d,MAX_VALUE=d,MAX_INCLUSIVE=i,"
                + "INTERVAL_PRECISION=d,PRESERVE_LEADING_ZERO=i,PRESERVE_TRAILING_ZEROS=i,PRIMARY_MAPPINGS=i,SECONDARY_MAPPINGS=i,PRIMU_2_SECU_CONVERSION_ID=i");
            var app = NauticalStore.Application(pl);
            app.AddExtension(new FrameworkExtensionClass(new ProductLibraryClass((IWorkspace)pl, "")));

            RoundingRuleDefinitionCommand command = new RoundingRuleDefinitionCommand();
            command.OnCreate(app);
            var dialogs = FormAndCellTestSupport.Drive(command.OnClick, form =>
            {
                if (!(form is RoundingRuleDefinitionDialog)) return false;
                ((System.Windows.Forms.TextBox)FormAndCellTestSupport.Field(form, "m_textBoxNew")).Text = "Depths";
                // Create, Add Interval and then Primary Add, in that order: the rule must exist
                // before it gets an interval, and the interval before it is added to the primary
                // mappings.
                FormAndCellTestSupport.Click(form, "m_buttonCreate");
                FormAndCellTestSupport.Click(form, "m_buttonAddInterval");
                FormAndCellTestSupport.Click(form, "m_buttonPrimaryAdd");
                FormAndCellTestSupport.Click(form, "m_buttonOK");
                return true;
            });

            Assert.Single(dialogs);
            ITable rules = pl.OpenTable("PLTS_UCE_ROUNDINGRULES");
            Assert.Equal(1, rules.RowCount(null));
            // As the only row, the rule is read by object id 1.
            IRow rule = rules.GetRow(1);
            Assert.Equal("Depths", rule.get_Value(rules.FindField("NAME")));
            // No unit is picked in the dialog, yet the stored UNITS is expected to be 1.
            Assert.Equal(1, Convert.ToInt32(rule.get_Value(rules.FindField("UNITS"))));
            ITable mappings = pl.OpenTable("PLTS_UCE_MAPPINGS");
            Assert.Equal(1, mappings.RowCount(null));
            // The rule's PRIMARY_MAPPINGS must equal the MAPPING_ID of the single mappings row,
            // linking the rule to its interval.
            Assert.Equal(Convert.ToInt32(rule.get_Value(rules.FindField("PRIMARY_MAPPINGS"))), Convert.ToInt32(mappings.GetRow(1).get_Value(mappings.FindField("MAPPING_ID"))));
        }
    }
}
