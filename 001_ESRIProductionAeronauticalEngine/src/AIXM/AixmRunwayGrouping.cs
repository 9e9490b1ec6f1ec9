using System.Collections.Generic;
using System.Xml.Linq;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// A runway and the XML of its centre line points, gathered under the runway's key until the
    /// message is read, so the points can be added to the runway before it is written.
    /// </summary>
    internal class AixmRunwayGrouping
    {
        private const string _c_runwayElement = "rwy";

        public string UID { get; private set; }
        public AIXMFeatureContainer Runway { get; private set; }
        public List<XElement> CenterlinePoints { get; private set; }

        public AixmRunwayGrouping(string uid, AIXMFeatureContainer feature)
        {
            UID = uid;
            CenterlinePoints = new List<XElement>();
            AddFeature(feature);
        }

        public void AddFeature(AIXMFeatureContainer feature)
        {
            if (feature.ElementName == _c_runwayElement)
            {
                Runway = feature;
            }
            else if (feature.FeatureXML != null)
            {
                CenterlinePoints.Add(new XElement(feature.FeatureXML));
            }
        }
    }
}
