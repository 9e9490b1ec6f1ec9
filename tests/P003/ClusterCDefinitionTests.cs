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
    public class ClusterCDefinitionTests
    {
        // J3.10: a unit conversion added in the definition dialog is stored in the product library's conversions
        // table with the next free conversion id.
        [Fact]
        public void ConversionAddedInTheDialogIsStoredWithTheNextId()
        {
            IFeatureWorkspace pl = NauticalStore.Create("PLTS_UCE_CONVERSIONS:table:NAME,FACTOR=d,FROM_UNITS=i,TO_UNITS=i,CONVERSION_ID=i",
                "PLTS_UCE_ROUNDINGRULES:table:NAME,CONVERSION_ID=i,ROUNDING_RULE_ID=i");
            NauticalStore.Add(pl, "PLTS_UCE_CONVERSIONS", null, "NAME", "Feet to metres", "FACTOR", 0.3048, "FROM_UNITS", 3, "TO_UNITS", 1, "CONVERSION_ID", 7);
            var app = NauticalStore.Application(pl);
            app.AddExtension(new FrameworkExtensionClass(new ProductLibraryClass((IWorkspace)pl, "")));

            UnitConversionDefinitionCommand command = new UnitConversionDefinitionCommand();
            command.OnCreate(app);
            var dialogs = ClusterCTestSupport.Drive(command.OnClick, form =>
            {
                if (!(form is UnitConversionDefinitionDialog)) return false;
                ClusterCTestSupport.Click(form, "m_buttonAddConversion");
                UltraDataRow row = ((UltraDataSource)ClusterCTestSupport.Field(form, "m_Source")).Rows[1];
                row.SetCellValue(1, "Fathoms to metres");
                row.SetCellValue(2, 1.8288);
                row.SetCellValue(3, 2);
                row.SetCellValue(4, 1);
                ClusterCTestSupport.Click(form, "m_buttonOK");
                return true;
            });

            Assert.Single(dialogs);
            ITable conversions = pl.OpenTable("PLTS_UCE_CONVERSIONS");
            IRow added = conversions.Search(new QueryFilterClass { WhereClause = "NAME = 'Fathoms to metres'" }, false).NextRow();
            Assert.Equal(8, Convert.ToInt32(added.get_Value(conversions.FindField("CONVERSION_ID"))));
            Assert.Equal(1.8288, Convert.ToDouble(added.get_Value(conversions.FindField("FACTOR"))));
            Assert.Equal(2, conversions.RowCount(null));
        }
    }
}
