using System.Collections.Generic;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Nautical.GeometricEffects.Diagram;
using Xunit;

namespace Tests.P003
{
    public class DiagramEffectTests
    {
        private const double PointsInMillimetre = 72 / 25.4;

        private static List<IGeometry> Draw(IGeometricEffect effect, IGeometry input)
        {
            List<IGeometry> parts = new List<IGeometry>();
            effect.Reset(input);
            for (IGeometry g = effect.NextGeometry(); g != null; g = effect.NextGeometry())
                parts.Add(g);
            return parts;
        }

        // J3.29: a diagram B point with "A;0;90;2;0;1" (two leading values skipped, then azimuth/speed pairs) is drawn
        // as a dot, a ring and, for each pair, a shaft 3 mm a knot long beyond the 5 mm ring and an arrow head.
        [Fact]
        public void DiagramBDrawsDotRingAndOneArrowForEachAzimuthSpeedPair()
        {
            GeometricEffectDiagramB effect = new GeometricEffectDiagramB();
            ((IGraphicAttributes)effect).set_Value(0, "A;0;90;2;0;1");
            IPoint origin = new PointClass();
            origin.PutCoords(100, 100);

            List<IGeometry> parts = Draw(effect, origin);

            Assert.Equal(6, parts.Count);
            Assert.All(parts, p => Assert.IsAssignableFrom<IPolygon>(p));
            Assert.Equal(100 + 0.5 * PointsInMillimetre, parts[0].Envelope.XMax, 1);
            Assert.Equal(100 + 5.1 * PointsInMillimetre, parts[1].Envelope.XMax, 1);
            // East arrow of 2 knots: shaft to 5 + 6 mm, head (sides 2 mm, base 1.5 mm) on it.
            Assert.Equal(100 + 11.1 * PointsInMillimetre, parts[2].Envelope.XMax, 1);
            Assert.Equal(100 + (11 + System.Math.Sqrt(4 - 0.5625)) * PointsInMillimetre, parts[4].Envelope.XMax, 1);
            Assert.Equal(100, parts[4].Envelope.YMin + 0.75 * PointsInMillimetre, 1);
            // North arrow of 1 knot.
            Assert.Equal(100 + (8 + System.Math.Sqrt(4 - 0.5625)) * PointsInMillimetre, parts[5].Envelope.YMax, 1);
            Assert.Equal(esriGeometryType.esriGeometryNull, ((IGeometricEffect)effect).get_OutputType(esriGeometryType.esriGeometryPolyline));
            Assert.Empty(Draw(effect, new PolylineClass()));
        }

        // Text that is not numbers after the skipped values is refused; the effect's text is saved and loaded back.
        [Fact]
        public void InvalidTextIsIgnoredAndTheTextIsPersisted()
        {
            GeometricEffectDiagramA effect = new GeometricEffectDiagramA();
            IGraphicAttributes attributes = effect;
            attributes.set_Value(0, "45;2");
            attributes.set_Value(0, "45;fast");
            Assert.Equal("45;2", attributes.get_Value(0));
            IPoint origin = new PointClass();
            origin.PutCoords(0, 0);
            Assert.Equal(4, Draw(effect, origin).Count);

            ListStream stream = new ListStream();
            ((IPersistVariant)effect).Save(stream);
            GeometricEffectDiagramA loaded = new GeometricEffectDiagramA();
            ((IPersistVariant)loaded).Load(stream);
            Assert.Equal("45;2", ((IGraphicAttributes)loaded).get_Value(0));
            Assert.Equal(4, Draw(loaded, origin).Count);
        }

        private class ListStream : IVariantStream
        {
            private readonly Queue<object> m_values = new Queue<object>();
            public object Read() { return m_values.Dequeue(); }
            public void Write(object Value) { m_values.Enqueue(Value); }
        }
    }
}
