/*
 * Loads the coverage of an S-57 cell as an AOI into a product library store. The store holds one
 * PCAT_INSTANCE whose instance name matches the cell file's name. The test writes the cell with a
 * compilation scale and a rectangular coverage, then drives the loader command's dialog: it adds
 * the cell and checks the first product class. It then reads back the single AOI feature and
 * checks its name, scale and area.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;
using ESRI.Production.Nautical.Commands;
using ESRI.Production.Nautical.Dialogs;
using Xunit;

namespace Tests.P003
{
    [Collection(NauticalStore.Collection)]
    public class AOILoaderTests
    {
        // J3.5: the coverage of an S-57 cell becomes an AOI of the product class chosen, in the product library.
        [Fact]
        public void CellCoverageIsLoadedAsAnAOIOfTheChosenClass()
        {
            IFeatureWorkspace pl = NauticalStore.Create(
                "PCAT_INSTANCE:polygon:SOLUTION,CLASSNAME,SERIESNAME,PRODUCTNAME,INSTANCENAME,PATH",
                "PL_ENC_AOI:polygon:GFID,CompilationScale=i,Creator,Name,Alias,UseData=i", "PCAT_CLASS:table:NAME");
            IEnvelope extent = new EnvelopeClass();
            // A rectangle 2 wide and 1 high, with an area of 2, which is the value checked on the
            // AOI at the end.
            extent.PutCoords(0, 0, 2, 1);
            IPolygon area = new PolygonClass();
            ((ISegmentCollection)area).SetRectangle(extent);
            NauticalStore.Add(pl, "PCAT_INSTANCE", area, "SOLUTION", "Nautical", "CLASSNAME", "ENC", "SERIESNAME", "Harbour",
                "PRODUCTNAME", "US5", "INSTANCENAME", "US5TEST", "PATH", "Nautical::ENC::Harbour::US5::US5TEST");
            // A unique temporary folder for each run. The file name US5TEST matches INSTANCENAME,
            // and the AOI is later named US5TEST_Cov.
            string cell = Path.Combine(Path.GetTempPath(), "p003c-" + Guid.NewGuid().ToString("N"), "US5TEST.000");
            Directory.CreateDirectory(Path.GetDirectoryName(cell));
            // The coverage ring traces the same 0..2 by 0..1 rectangle, closing at (0, 0).
            FormAndCellTestSupport.WriteCell(cell, 22000, new[] { 0.0, 0, 2, 0, 2, 1, 0, 1, 0, 0 });
            var app = NauticalStore.Application(pl);
            app.AddExtension(new FrameworkExtensionClass(new ProductLibraryClass((IWorkspace)pl, "")));

            PLAOILoaderCommand command = new PLAOILoaderCommand();
            command.OnCreate(app);
            // Drive returns the titles of the forms shown. The handler acts only on the loader
            // dialog and returns false for any other form.
            var forms = FormAndCellTestSupport.Drive(command.OnClick, form =>
            {
                if (!(form is PLAOILoaderDialog)) return false;
                ((ListBox)FormAndCellTestSupport.Field(form, "m_lstCells")).Items.Add(cell);
                ((CheckedListBox)FormAndCellTestSupport.Field(form, "m_lstPCatClasses")).SetItemChecked(0, true);
                FormAndCellTestSupport.Click(form, "m_btnOK");
                return true;
            });

            Assert.Equal(new[] { "Load AOIs from S-57 Cells" }, forms);
            IFeatureClass aois = pl.OpenFeatureClass("PL_ENC_AOI");
            Assert.Equal(1, aois.FeatureCount(null));
            IFeature aoi = aois.GetFeature(1);
            Func<string, object> value = field => aoi.get_Value(aoi.Fields.FindField(field));
            Assert.Equal("US5TEST_Cov", value("Name"));
            Assert.Equal(22000, Convert.ToInt32(value("CompilationScale")));
            Assert.Equal(-1, Convert.ToInt32(value("UseData")));
            // Taking the absolute value makes the check independent of the ring's orientation.
            Assert.Equal(2.0, Math.Abs(((IArea)aoi.Shape).Area), 6);
        }
    }
}
