/*
 * Imports an AMXM message as new features. The whole message is loaded. Each root member whose
 * first child element maps to a table becomes one container, with fields from the mappings, a
 * fresh GFID and a client key. Overrides registered beforehand see each feature and may add more.
 * Each container not held back gets its geometry, drops its XML and goes to an insert queue.
 * Whatever the overrides still hold is flushed before the queue shuts down, even when reading
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ESRI.Production.Aeronautical.Engine.AIXM.AMXM
{
    /// <summary>
    /// Reads an AMXM (aerodrome mapping) message: each member of the root holds one feature, whose
    /// element names its table through the mappings; its values, GFID and GML geometry are read and
    /// the features are inserted through the queue.
    /// </summary>
    internal class AMXMMessageParser
    {
        private const string _c_gfid = "gfid";
        private static readonly string[] _memberNames = { "hasmember", "member", "featuremember" };

        private readonly AIXMMappings _mappings;
        private readonly List<IAIXMLogicOverride> _overrides = new List<IAIXMLogicOverride>();

        public AMXMMessageParser(AIXMMappings mappings)
        {
            _mappings = mappings;
        }

        public void RegisterOverride(IAIXMLogicOverride logicOverride)
        {
            _overrides.Add(logicOverride);
        }

        public void ProcessAIXMMessage(string amxmMessagePath, string workspaceName, string logPath, List<string> includedTables)
        {
            XDocument message = XDocument.Load(amxmMessagePath);
            // The root's id attribute, in any namespace, becomes the source text of every feature;
            // without one, it is empty.
            XAttribute origin = message.Root.Attributes().FirstOrDefault(a => a.Name.LocalName.ToLower() == "id");
            string sourceText = origin == null ? "" : origin.Value;

            InternalAIXM51GeometryCreator geometryCreator = new InternalAIXM51GeometryCreator(amxmMessagePath);
            AIXMSingleThreadedQueue queue = new AIXMSingleThreadedQueue(workspaceName, includedTables, CursorType.AIXM51Insert, logPath, AIXM_ImportVersion.AIXM51);
            try
            {
                foreach (XElement member in message.Root.Elements().Where(o => _memberNames.Contains(o.Name.LocalName.ToLower())))
                {
                    // Only a member's first child element is read; further children are ignored.
                    XElement featureElement = member.Elements().FirstOrDefault();
                    if (featureElement == null)
                        continue;

                    string elementName = featureElement.Name.LocalName.ToLower();
                    string tableName;
                    // Elements with no table mapping are skipped without error.
                    if (!_mappings.TableMappings.TryGetValue(elementName, out tableName))
                        continue;

                    AIXMFeatureContainer feature = new AIXMFeatureContainer(featureElement, tableName, UpdateType.New, sourceText, GetClientKey(featureElement), elementName);
                    _mappings.ParseFeatureFields(feature, null, "");
                    // Set after the field parse, so a new braced upper-case GUID replaces any gfid
                    // the mappings read.
                    feature.FieldData[_c_gfid] = Guid.NewGuid().ToString("B").ToUpper();

                    List<AIXMFeatureContainer> features = new List<AIXMFeatureContainer>() { feature };
                    foreach (IAIXMLogicOverride logicOverride in _overrides)
                    {
                        // Each override sees only the original feature, not those added by earlier
                        // overrides.
                        features.AddRange(logicOverride.ApplyOverride(feature));
                    }

                    // Features flagged DelayWrite, the original included, are not queued here;
                    // they reach the queue only if an override returns them from FlushRemaining.
                    foreach (AIXMFeatureContainer written in features.Where(o => !o.DelayWrite))
                    {
                        geometryCreator.CreateGeometry(written);
                        // Geometry is built first because it reads FeatureXML, which is cleared
                        // only afterwards.
                        written.FeatureXML = null;
                        queue.EnqueueFeature(written);
                    }
                }
            }
            finally
            {
                foreach (IAIXMLogicOverride logicOverride in _overrides)
                {
                    foreach (AIXMFeatureContainer feature in logicOverride.FlushRemaining())
                    {
                        geometryCreator.CreateGeometry(feature);
                        feature.FeatureXML = null;
                        queue.EnqueueFeature(feature);
                    }
                }
                // Runs after the flush, so held features reach the queue before it shuts down.
                queue.ShutdownQueue();
            }
        }

        /// <summary>
        /// The feature's identifier, or else its id attribute.
        /// </summary>
        private static string GetClientKey(XElement featureElement)
        {
            // Only direct children are searched; a found identifier is trimmed.
            XElement identifier = featureElement.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == "identifier");
            if (identifier != null)
                return identifier.Value.Trim();
            XAttribute id = featureElement.Attributes().FirstOrDefault(a => a.Name.LocalName.ToLower() == "id");
            // With neither, the key is a random GUID, so it differs on every import.
            return id == null ? Guid.NewGuid().ToString() : id.Value;
        }
    }
}
