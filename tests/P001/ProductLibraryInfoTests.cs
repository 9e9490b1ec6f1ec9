using System.IO;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.Production.Aeronautical.Engine.Utilities;
using ESRI.Production.Engine;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// J1.15 (the rule its input rests on): product-library information is read only from a workspace holding the
    /// product library's tables; for any other workspace every map id asked for gets the same error.
    /// </summary>
    public class ProductLibraryInfoTests
    {
        [Fact]
        public void PopulateProductLibraryInfo_NamesAnInvalidWorkspaceForEachMapId()
        {
            string gdb = Path.Combine(TestStore.NewDirectory(), "notpl.gdb");
            TestStore.Create(gdb, "PL_Solution:table:NAME");
            IBSTRArray mapIds = new BSTRArrayClass();
            mapIds.Add("Aero|ENR|ENR-1");
            mapIds.Add("Aero|ENR|ENR-2");

            IPropertySet info = new ProductLibraryInfoUtility().PopulateProductLibraryInfo(gdb, mapIds);

            Assert.Equal(2, info.Count);
            foreach (string mapId in new[] { "Aero|ENR|ENR-1", "Aero|ENR|ENR-2" })
            {
                IPropertySet perMap = (IPropertySet)info.GetProperty(mapId);
                Assert.Equal("Invalid Product Library Workspace", perMap.GetProperty(ProductLibraryInfoUtility.c_str_PropertyError));
            }
        }
    }
}
