using System;
using System.IO;
using ESRI.ArcGIS.Geodatabase;
using ESRI.PLTS.Aeronautical.Desktop.Aeronautical.Forms;
using Tests.P001;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// J2.16, its data form (FrontPanelDataUpdateCommand opens FrontPanelDataUpdateForm): the rows of
    /// FrontPanelInformation are shown, an edited value is written back, a store without the table is refused
    /// with a message that begins with "Table" (which the command reports as a missing table).
    /// </summary>
    public class FrontPanelDataJobTests
    {
        [Fact]
        public void TheFormEditsTheFrontPanelInformationRows()
        {
            string dir = TestStore.NewDirectory();
            string path = Path.Combine(dir, "charts.gdb");
            IFeatureWorkspace workspace = TestStore.Create(path, "FrontPanelInformation:table:Class,Series,Product,NSN,ECN_Date=t");
            TestStore.Add(workspace, "FrontPanelInformation", null, "Class", "VFR", "Series", "TPC", "Product", "TPC-G1", "NSN", "7641014400001");
            TestStore.Add(workspace, "FrontPanelInformation", null, "Class", "VFR", "Series", "TPC", "Product", "TPC-G2", "NSN", "7641014400002");

            using (FrontPanelDataUpdateForm form = new FrontPanelDataUpdateForm())
            {
                Assert.False(form.Initialize(null));
                Assert.True(form.Initialize((IWorkspace)workspace));
                Assert.Equal(2, form.Data.Rows.Count);
                Assert.True(form.Data.Columns["OBJECTID"].ReadOnly);
                form.Data.Rows[1]["NSN"] = "7641014400099";
                Assert.Equal(1, form.SaveChanges());
            }

            ITable table = TestStore.Reopen(path).OpenTable("FrontPanelInformation");
            Assert.Equal("7641014400099", table.GetRow(2).get_Value(table.FindField("NSN")));
            Assert.Equal("7641014400001", table.GetRow(1).get_Value(table.FindField("NSN")));

            IFeatureWorkspace empty = TestStore.Create(Path.Combine(dir, "empty.gdb"));
            using (FrontPanelDataUpdateForm form = new FrontPanelDataUpdateForm())
            {
                Exception e = Assert.ThrowsAny<Exception>(() => form.Initialize((IWorkspace)empty));
                Assert.StartsWith("Table", e.Message);
            }
        }
    }
}
