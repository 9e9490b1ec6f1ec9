using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// This class creates artificial AircraftCharacteristic, FlightCharateristic, AircraftCapability and
    /// AdhpUsageCondition information based on elements specified in the AIXML file.
    /// </summary>
    internal class ADHPUsageOverride : IAIXMLogicOverride
    {
        #region Values
        private const string _adhpUsageLim = "adhpusagelim";
        private const string _aircraftCharacteristic = "aircraftcharacteristic";
        private const string _flightCharacteristic = "flightcharacteristic";
        private const string _adhpUsageCond = "adhpusagecond";
        private const string _aircraftCapability = "aircraftcapability";
        private const string _gfidName = "gfid";
        private const string _c_clientKey = "clientkey_id";
        private const string _embeddedDeleteMarker = "embedded_delete";
        private const string _adhpID = "adhp_id";
        private const string _capCodeField = "acftcap_code";
        private const string _aircraftCharacteristicId = "aircraftcharacteristic_id";
        private const string _flightCharacteristicId = "flightcharacteristic_id";
        private const string _adhpUsageLimId = "adhpusagelim_id";
        private const string _aircraftCharacteristicElement = "AircraftClass";
        private const string _flightCharacteristicElement = "FlightClass";
        private const string _usageLimitationElement = "UsageLimitation";
        private const string _usageConditionElement = "UsageCondition";
        #endregion

        private readonly AIXMMappings _mappings;
        private readonly AIXMDomainOverride _domainOverrides;

        /// <summary>
        /// Create a new Override for AdhpUsageLimitations
        /// </summary>
        /// <param name="mappings">Existing mappings that will be applied.</param>
        public ADHPUsageOverride(AIXMMappings mappings, AIXMDomainOverride domainOverrides)
        {
            _mappings = mappings;
            _domainOverrides = domainOverrides;
        }
        
        /// <summary>
        /// Apply the Override to a feature
        /// </summary>
        /// <param name="feature">The feature to apply the override to</param>
        /// <returns>A list of additional features containing new AircraftCharacteristic, FlightCharacteristic, AircraftCapability and AdhpUsageCondition data</returns>
        public List<AIXMFeatureContainer> ApplyOverride(AIXMFeatureContainer feature)
        {
            var result = new List<AIXMFeatureContainer>();
            // Each UsageLimitation inside an adhpusagelim feature becomes its own record; the
            // parent feature is held and never returned by this override.
            if(feature.TableName.ToLower() == _adhpUsageLim)
            {
                foreach (var usageLimitation in feature.FeatureXML.Descendants(_usageLimitationElement))
                {
                    AIXMFeatureContainer usageLimChild = CreateUsageLimitation(feature, usageLimitation);
                    // A withdrawn limitation yields only embedded-delete records for the four
                    // child tables; the limitation itself and its conditions are not emitted.
                    if (usageLimChild.Update == UpdateType.Withdrawn)
                    {
                        result.AddRange(CreateDeleteFeatures(usageLimChild));
                    }
                    else
                    {
                        result.Add(usageLimChild);
                        foreach (var usageCondition in usageLimChild.FeatureXML.Descendants(_usageConditionElement))
                        {
                            var aircraftCharacteristic = CreateAircraftCharacteristic(usageLimChild, usageCondition);
                            var flightCharacteristic = CreateFlightCharacteristic(usageLimChild, usageCondition);

                            // A usage condition record is written only when it links to at least
                            // one characteristic, because it exists to join them to the
                            // limitation.
                            if (aircraftCharacteristic != null || flightCharacteristic != null)
                            {
                                // The condition is created after both characteristics so it can
                                // copy their generated gfid values into its link fields.
                                var usageCond = CreateUsageCond(usageLimChild, usageCondition, aircraftCharacteristic, flightCharacteristic);
                                result.Add(usageCond);
                            }
                            if (aircraftCharacteristic != null)
                            {
                                // A capability is kept only when parsing produced a capability
                                // code; one built from an AircraftClass without a code is dropped.
                                var capability = CreateAircraftCapability(usageLimChild, usageCondition, aircraftCharacteristic);
                                if (capability != null)
                                    if (capability.FieldData.ContainsKey(_capCodeField))
                                        result.Add(capability);
                            }
                            if (aircraftCharacteristic != null)
                                result.Add(aircraftCharacteristic);
                            if (flightCharacteristic != null)
                                result.Add(flightCharacteristic);
                        }
                    }
                }
                feature.DelayWrite = true;
            }
            return result;
        }

        private List<AIXMFeatureContainer> CreateDeleteFeatures(AIXMFeatureContainer feature)
        {
            var list = new List<AIXMFeatureContainer>();
            // Each delete record carries the withdrawn limitation's UID and the embedded delete
            // marker so the rows that belong to it can be removed.
            list.Add(new AIXMFeatureContainer(feature.FeatureXML, _aircraftCharacteristic, feature.Update, feature.Source, feature.UID, _embeddedDeleteMarker));
            list.Add(new AIXMFeatureContainer(feature.FeatureXML, _flightCharacteristic, feature.Update, feature.Source, feature.UID, _embeddedDeleteMarker));
            list.Add(new AIXMFeatureContainer(feature.FeatureXML, _aircraftCapability, feature.Update, feature.Source, feature.UID, _embeddedDeleteMarker));
            list.Add(new AIXMFeatureContainer(feature.FeatureXML, _adhpUsageCond, feature.Update, feature.Source, feature.UID, _embeddedDeleteMarker));
            return list;
        }

        /// <summary>
        /// Attempts to create an new AdhpUsageCondition feature for the Override
        /// </summary>
        /// <param name="feature">The feature which the new AdhpUsageCondition will be linked to</param>
        /// <param name="element">The UsageCondition element in the feature's Xml</param>
        /// <param name="aircraftCharacteristic">The new aircraftCharacteristic which will be linked by this AdhpUsageCondition</param>
        /// <param name="flightCharacteristic">The new flightCharacteristic which will be linked by this AdhpUsageCondition</param>
        /// <returns>The new AdhpUsageCondition feature</returns>
        private AIXMFeatureContainer CreateUsageCond(AIXMFeatureContainer feature, XElement element, 
                AIXMFeatureContainer aircraftCharacteristic, AIXMFeatureContainer flightCharacteristic)
        {
            // The condition is built from the UsageCondition element, but all its link fields are
            // set directly: the limitation gfid plus whichever characteristic gfids exist.
            var adhpUsageCond = new AIXMFeatureContainer(element, _adhpUsageCond, feature.Update, feature.Source, null, null);

            adhpUsageCond.FieldData[_adhpUsageLimId] = feature.FieldData[_gfidName];
            if(aircraftCharacteristic != null)
                adhpUsageCond.FieldData[_aircraftCharacteristicId] = aircraftCharacteristic.FieldData[_gfidName];
            if (flightCharacteristic != null)
                adhpUsageCond.FieldData[_flightCharacteristicId] = flightCharacteristic.FieldData[_gfidName];
            adhpUsageCond.FieldData[_gfidName] = NewGuid();
            // Every generated child copies the parent's clientkey_id, UID and OldClientKey so that
            // it is written against the same source record.
            adhpUsageCond.FieldData[_c_clientKey] = feature.FieldData[_c_clientKey];
            adhpUsageCond.UID = feature.UID;
            adhpUsageCond.OldClientKey = feature.OldClientKey;
            return adhpUsageCond;
        }
        /// <summary>
        /// Attempts to create a new AdhpUsageLim feature for the Override.
        /// </summary>
        /// <param name="feature">The feature to contain the new AdhpUsageLimitation</param>
        /// <param name="element">The AdhpUsageLimitation element contained within the feature's Xml</param>
        /// <returns>The new AdhpUsageLimitation feature</returns>
        private AIXMFeatureContainer CreateUsageLimitation(AIXMFeatureContainer feature, XElement element)
        {
            // For a null element, null is returned; ApplyOverride passes only elements taken from
            // Descendants, so that path is not reached from there.
            if (element != null)
            {
                var usageLimitation = new AIXMFeatureContainer(element, _adhpUsageLim, feature.Update, feature.Source, null, null);
                _mappings.ParseFeatureFields(usageLimitation, element, "");

                usageLimitation.FieldData[_gfidName] = NewGuid();
                usageLimitation.FieldData[_c_clientKey] = feature.FieldData[_c_clientKey];
                usageLimitation.UID = feature.UID;
                usageLimitation.OldClientKey = feature.OldClientKey;
                // The aerodrome link is copied only when the parent has one; no empty value is
                // written.
                if (feature.FieldData.ContainsKey(_adhpID))
                {
                    usageLimitation.FieldData[_adhpID] = feature.FieldData[_adhpID];
                }
                // Domain overrides are applied after the generated ids are set, so they act on the
                // complete record.
                _domainOverrides.ApplyOverride(usageLimitation);
                return usageLimitation;
            }
           return null;
        }

        /// <summary>
        /// Attempts to create a new AircraftCapability feature for the Override
        /// </summary>
        /// <remarks>If the UsageCondition doesn't contain an AircraftClass element, null will be returned.</remarks>
        /// <param name="feature">The feature to contain the new AircraftCapability</param>
        /// <param name="conditionElement">The UsageCondition element contained within the feature's Xml</param>
        /// <param name="aircraftCharacteristic">The new aircraftCharacteristic to be linked by the capability</param>
        /// <returns>The new AircraftCapability feature</returns>
        private AIXMFeatureContainer CreateAircraftCapability(AIXMFeatureContainer feature, XElement conditionElement,
                                                            AIXMFeatureContainer aircraftCharacteristic)
        {
            // Only the first AircraftClass in the condition is used, the same one chosen for the
            // aircraft characteristic, so the capability links to that characteristic.
            XElement aircraftCharacteristicElement = conditionElement.Descendants(_aircraftCharacteristicElement).FirstOrDefault();
            if (aircraftCharacteristicElement != null)
            {
                // The capability keeps the whole UsageCondition as its XML, but its fields come
                // only from the first AircraftClass element.
                var aircraftCapability = new AIXMFeatureContainer(conditionElement, _aircraftCapability, feature.Update, feature.Source, null, null);
                _mappings.ParseFeatureFields(aircraftCapability, aircraftCharacteristicElement, "");

                if (aircraftCharacteristic != null)
                    aircraftCapability.FieldData[_aircraftCharacteristicId] = aircraftCharacteristic.FieldData[_gfidName];
                // Each generated record gets its own fresh gfid, so running the same input again
                // creates new ids instead of reusing the old ones.
                aircraftCapability.FieldData[_gfidName] = NewGuid();
                aircraftCapability.FieldData[_c_clientKey] = feature.FieldData[_c_clientKey];
                aircraftCapability.UID = feature.UID;
                aircraftCapability.OldClientKey = feature.OldClientKey;
                return aircraftCapability;
            }
            return null;
        }

        /// <summary>
        /// Attempts to create a new FlightCharacteristic feature for the Override
        /// </summary>
        /// <remarks>If the UsageCondition doesn't contain an FlightClass element, null will be returned.</remarks>
        /// <param name="feature">The feature to contain the new FlightCharacteristic</param>
        /// <param name="conditionElement">The UsageCondition element contained within the feature's Xml</param>
        /// <returns>The new FlightCharacteristic feature</returns>
        private AIXMFeatureContainer CreateFlightCharacteristic(AIXMFeatureContainer feature, XElement conditionElement)
        {
            // Only the first FlightClass in the condition is used; any others are ignored.
            XElement flightCharacteristicElement = conditionElement.Descendants(_flightCharacteristicElement).FirstOrDefault();
            if (flightCharacteristicElement != null)
            {
                var flightCharacteristic = new AIXMFeatureContainer(flightCharacteristicElement, _flightCharacteristic, feature.Update, feature.Source, null, null);
                _mappings.ParseFeatureFields(flightCharacteristic, flightCharacteristicElement, "");

                flightCharacteristic.FieldData[_gfidName] = NewGuid();
                flightCharacteristic.FieldData[_c_clientKey] = feature.FieldData[_c_clientKey];
                flightCharacteristic.UID = feature.UID;
                flightCharacteristic.OldClientKey = feature.OldClientKey;
                _domainOverrides.ApplyOverride(flightCharacteristic);
                return flightCharacteristic;
            }
            return null;
        }

        /// <summary>
        /// Attempts to create an new AircraftCharacteristic feature for the Override
        /// </summary>
        /// <remarks>If the UsageCondition doesn't contain an AircraftClass element, null will be returned.</remarks>
        /// <param name="feature">The feature which the new AdhpUsageCondition will be linked to</param>
        /// <param name="conditionElement">The UsageCondition element contained within the feature's Xml</param>
        /// <returns>The new AircraftCharacteristic feature</returns>
        private AIXMFeatureContainer CreateAircraftCharacteristic(AIXMFeatureContainer feature, XElement conditionElement)
        {
            XElement captristicClass = conditionElement.Descendants(_aircraftCharacteristicElement).FirstOrDefault();
            if (captristicClass != null)
            {
                var aircraftCharacteristic = new AIXMFeatureContainer(captristicClass, _aircraftCharacteristic, feature.Update, feature.Source, null, null);
                _mappings.ParseFeatureFields(aircraftCharacteristic, captristicClass, "");

                aircraftCharacteristic.FieldData[_gfidName] = NewGuid();
                aircraftCharacteristic.FieldData[_c_clientKey] = feature.FieldData[_c_clientKey];
                aircraftCharacteristic.UID = feature.UID;
                aircraftCharacteristic.OldClientKey = feature.OldClientKey;
                _domainOverrides.ApplyOverride(aircraftCharacteristic);
                return aircraftCharacteristic;
            }
            return null;
        }
        /// <summary>
        /// Generates a new Guid
        /// </summary>
        /// <returns>The Guid as a string</returns>
        private string NewGuid()
        {
            IUID Id = new UIDClass();
            Id.Generate();
            return Id.Value.ToString();
        }

        /// <summary>
        /// Returns an empty list.
        /// </summary>
        /// <returns>An empty list.</returns>
        public List<AIXMFeatureContainer> FlushRemaining()
        {
            return new List<AIXMFeatureContainer>();
        }
    }
}
