using System.IO;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Aeronautical.Engine.AeroSignage;
using Xunit;

namespace Tests.P001
{
    /// <summary>
    /// J1.10 (sign text): a sign text element written to a stream reads back with its text and leader reference scale.
    /// </summary>
    public class SignTextTests
    {
        [Fact]
        public void AeroSignTextElement_SavesAndLoadsItsText()
        {
            TestStore.NewDirectory();
            AeroSignTextElement element = new AeroSignTextElement();
            element.Text = "EADD";
            element.LeaderReferenceScale = 50000;
            IPoint anchor = new PointClass();
            anchor.PutCoords(10, 50);
            ((IElement)element).Geometry = anchor;
            // As in a layout, the element is activated on the display (which builds it) before it is saved.
            ((IElement)element).Activate(new ESRI.ArcGIS.Display.ScreenDisplayClass());

            MemoryBlobStreamClass stream = new MemoryBlobStreamClass();
            element.Save(stream, 1);
            stream.Stream.Position = 0;

            AeroSignTextElement loaded = new AeroSignTextElement();
            loaded.Load(stream);

            Assert.Equal("EADD", loaded.Text);
            Assert.Equal(50000, loaded.LeaderReferenceScale);
            Assert.Equal(stream.Stream.Length, stream.Stream.Position);
        }
    }
}
