using System.Linq;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Aviation.WelreTo;
using HostExample;
using Xunit;

namespace Tests.P002
{
    /// <summary>
    /// J2.23 aviation properties page: the production framework's properties dialog offers the pages registered in
    /// its category as tabs under their titles, where the user finds the aviation properties.
    /// </summary>
    public class PropertyPageTitleJobTests
    {
        [Fact]
        public void TheAviationPropertiesPageIsOfferedUnderItsTitle()
        {
            AddInHost.Register(typeof(BELVEDORPropertyPage).Assembly);

            string[] tabs = ComponentRegistry.ClassesIn("PLTSPropertyPages").Select(c => ((IComPropertyPage)ComponentRegistry.CreateInstance(c)).Title).ToArray();

            Assert.Contains("Aviation BELVEDOR Properties", tabs);
        }
    }
}
