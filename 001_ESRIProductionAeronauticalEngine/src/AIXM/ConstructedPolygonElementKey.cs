/*
 * Holds, for one corridor-style polygon element, the names of the child elements that carry its
 * width, its width unit and its vertices; the geometry creator looks these up by element name.
 */
namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    internal class ConstructedPolygonElementKey
    {
        public string ElementName { get; private set; }
        public string WidthKey { get; private set; }
        public string UomKey { get; private set; }
        public string PointKey { get; private set; }

        public ConstructedPolygonElementKey(string element, string width, string uom, string point)
        {
            ElementName = element;
            WidthKey = width;
            UomKey = uom;
            PointKey = point;
        }
    }

}
