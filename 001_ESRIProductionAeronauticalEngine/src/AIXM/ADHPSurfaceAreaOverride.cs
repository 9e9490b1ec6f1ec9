using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// This class creates artificial SurfaceCharacteristics based on elements specified in the AIXML file.
    /// A new SurfaceCharacteristic is created if:
    /// <list type="bullet">For apg</list>
    ///  <item>
    ///   <description>There is an apg element which contains a surfacePreparation element.</description>
    ///  </item>
    /// <list type="bullet">For rpg,fpg,tla,tsa</list>
    ///  <item>
    ///   <description>There is a rpg element which contains a surfacePreparation element.</description>
    ///  </item>
    ///  <item>
    ///   <description>There is a fpg element which contains a surfacePreparation element.</description>
    ///  </item>
    ///  <item>
    ///   <description>There is a tla element which contains a surfacePreparation element.</description>
    ///  </item>
    ///  <item>
    ///   <description>There is a tsa element which contains a surfacePreparation element.</description>
    ///  </item>
    /// <list type="bullet">For Runways</list>
    ///  <item>
    ///   <description>There is a rwy element which contains a surfacePreparation element.</description>
    ///  </item>
    /// </list>
    /// Geometries matching these artificial Characteristics are then found and the
    /// surfacecharacteristic_id is set to the new Characteristic's clientkey.
    /// </summary>
    internal class ADHPSurfaceAreaOverride : IAIXMLogicOverride
    {
        #region Constants
        private const string _gfidName = "gfid";
        private const string _linkedIdName = "surfacecharacteristic_id";
        private const string _adhpSurfaceAreaName = "adhpsurfacearea";
        private const string _surfaceCharacteristicName = "surfacecharacteristic";
        private const string _c_runwayElement = "rwy";
        private const string _c_ceterpointElement = "rcp";
        #endregion

        private readonly AIXMMappings _mappings;
        private readonly Dictionary<string, string> _geometryElementMappings;
        // Store for features which are awaiting a corresponding geometry
        private Dictionary<string, AIXMFeatureContainer> _features = new Dictionary<string, AIXMFeatureContainer>();
        // Store for geometries which are awaiting a containing feature
        private Dictionary<string, AIXMFeatureContainer> _geometries = new Dictionary<string, AIXMFeatureContainer>();
        private Dictionary<string, AixmRunwayGrouping> _runwayGeometries = new Dictionary<string, AixmRunwayGrouping>(); 
        
        /// <summary>
        /// Create a new override for ADHP Surface Areas which builds SurfaceCharacteristic data
        /// from the child surface characteristics.
        /// </summary>
        public ADHPSurfaceAreaOverride(AIXMMappings mappings)
        {
            _mappings = mappings;
            _geometryElementMappings = new Dictionary<string, string>
            {
                { "apn", "apg" },
                { "rpa", "rpg" },
                { "fpa", "fpg" },
                { "tla", "tlg" },
                { "tsa", "tsg" }
            };
        }

        /// <summary>
        /// Create a new SurfaceCharacteristic if the feature meets certain conditions
        /// </summary>
        /// <param name="feature">The feature to apply the override to</param>
        /// <returns>A list of new SurfaceCharacteristics</returns>
        public List<AIXMFeatureContainer> ApplyOverride(AIXMFeatureContainer feature)
        {
            var result = new List<AIXMFeatureContainer>();
            // Surface areas, runway centre points, area elements and their geometry elements all
            // enter here; anything else passes through with an empty result and no side effects.
            if ((feature.TableName.ToLower() == _adhpSurfaceAreaName || feature.ElementName == _c_ceterpointElement || _geometryElementMappings.ContainsKey(feature.ElementName)) 
                || _geometryElementMappings.ContainsValue(feature.ElementName))
            {
                // The whole feature XML is reparsed as a surfacecharacteristic so that any surface
                // preparation fields present on the area or runway are picked up.
                AIXMFeatureContainer newFeature = new AIXMFeatureContainer(feature.FeatureXML, _surfaceCharacteristicName, feature.Update, feature.Source, null, null);
                _mappings.ParseFeatureFields(newFeature, null, "");
                // A characteristic is emitted only when at least one parsed field is a
                // surfacecharacteristic field; otherwise no link id is set on the source feature.
                if (ContainsSurfaceCharacteristicData(newFeature, _mappings.FieldMappings[_surfaceCharacteristicName]))
                {
                    // The same new id goes into the source feature's link field and the new
                    // characteristic's gfid, which is what ties the two rows together.
                    string newGuid = NewGuid();
                    feature.FieldData[_linkedIdName] = newGuid;
                    newFeature.FieldData[_gfidName] = newGuid;
                    // Errors raised while parsing the full feature under the characteristic's
                    // mappings are cleared, because most of those fields belong to the source
                    // feature rather than the characteristic.
                    newFeature.Errors.Clear();
                    newFeature.OldClientKey = feature.OldClientKey;
                    result.Add(newFeature);
                }
                // Geometry matching runs whether or not a characteristic was created, so released
                // features can come back alongside the new characteristic.
                result.AddRange(MatchGeometry(feature));
            }
            return result;            
        }

        /// <summary>
        /// Returns true if the newFeature contains SurfaceCharacteristic fields 
        /// </summary>
        /// <param name="newFeature">The feature to test</param>
        /// <param name="fieldMapping">The fields which relate to SurfaceCharacteristics</param>
        /// <returns>True if newFeature contains SurfaceCharacteristic fields</returns>
        private bool ContainsSurfaceCharacteristicData(AIXMFeatureContainer newFeature, AIXMFieldMapping fieldMapping)
        {
            foreach (string field in newFeature.FieldData.Keys)
            {
                if (fieldMapping.Fields.ContainsValue(field))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Find matching SurfaceCharacteristic and Geometries based on the same generated UID
        /// </summary>
        /// <param name="feature">The feature to match</param>
        /// <returns>All matching features</returns>
        private IEnumerable<AIXMFeatureContainer> MatchGeometry(AIXMFeatureContainer feature)
        {
            var result = new List<AIXMFeatureContainer>();
            string UID = GetFeatureUID(feature);
            if (feature.ElementName == _c_runwayElement || feature.ElementName == _c_ceterpointElement)
            {
                // Only the first two colon-separated parts of the UID are kept, so a runway and
                // its centre points share one grouping key; for example "a:b:c" becomes "a:b".
                var runwayUid = string.Join(":", UID.Split(":".ToCharArray()), 0, 2);
                if (_runwayGeometries.ContainsKey(runwayUid))
                {
                    _runwayGeometries[runwayUid].AddFeature(feature);
                }
                else
                {
                    _runwayGeometries[runwayUid] = new AixmRunwayGrouping(runwayUid, feature);
                }
                // Runways are held until flush so every centre point can be attached first; centre
                // points are not held.
                feature.DelayWrite = feature.ElementName == _c_runwayElement;
            }
            else
            {
                if (_geometryElementMappings.ContainsKey(feature.ElementName))
                {
                    // When the geometry arrived first, it is appended straight into the area,
                    // which is then written without delay.
                    if (_geometries.ContainsKey(UID))
                    {
                        feature.FeatureXML.Add(_geometries[UID].FeatureXML);
                        _geometries.Remove(UID);
                    }
                    else
                    {
                        // An area without its geometry is held only when no other feature with the
                        // same UID is already waiting; a duplicate is written without being held.
                        if (_features.AddIfMissing(UID, feature))
                            feature.DelayWrite = true;
                    }
                }
                else if (_geometryElementMappings.ContainsValue(feature.ElementName))
                {
                    // A geometry element is never written by itself; its XML is only ever merged
                    // into the matching area.
                    feature.DelayWrite = true;
                    if (_features.ContainsKey(UID))
                    {
                        var matchingFeature = _features[UID];
                        matchingFeature.FeatureXML.Add(feature.FeatureXML);
                        matchingFeature.DelayWrite = false;
                        // The area held earlier is released now that its geometry has been
                        // appended to it.
                        result.Add(matchingFeature);
                        _features.Remove(UID);
                    }
                    else
                    {
                        // A geometry whose area has not appeared yet is parked; a duplicate UID
                        // keeps the first geometry.
                        _geometries.AddIfMissing(UID, feature);
                    }
                }
            }
            return result;
        }

        private string GetFeatureUID(AIXMFeatureContainer feature)
        {
            // This strips the "<element>uid:" prefix from the lower-cased UID, so areas and
            // geometries can be matched on the remaining key.
            return feature.UID.ToLower().Replace(feature.ElementName + "uid:", "");
        }

        /// <summary>
        /// Generate a new Guid
        /// </summary>
        /// <returns>The Guid as a string</returns>
        private string NewGuid()
        {
            IUID Id = new UIDClass();
            Id.Generate();
            return Id.Value.ToString();
        }

        /// <summary>
        /// Flushes all features still awaiting a matching container
        /// </summary>
        public List<AIXMFeatureContainer> FlushRemaining()
        {
            List<AIXMFeatureContainer> result = new List<AIXMFeatureContainer>();
            foreach (AIXMFeatureContainer feature in _features.Values)
            {
                // Only areas that are still waiting are released, without any geometry; parked
                // geometries are dropped.
                if (_geometryElementMappings.ContainsKey(feature.ElementName) || feature.ElementName == _c_runwayElement)
                {
                    result.Add(feature);
                }
            }
            // Runway groupings are written only here, after the whole input has been read, with
            // every collected centre point appended; groupings that have centre points but no
            // runway produce nothing.
            foreach (var runway in _runwayGeometries.Values)
            {
                if (runway.Runway != null)
                {
                    if (runway.CenterlinePoints.Count > 0)
                    {
                        foreach (XElement geomElem in runway.CenterlinePoints)
                        {
                            runway.Runway.FeatureXML.Add(geomElem);
                        }
                    }
                    runway.Runway.DelayWrite = false;
                    result.Add(runway.Runway);
                }
            }

            return result;
        }
    }
}
