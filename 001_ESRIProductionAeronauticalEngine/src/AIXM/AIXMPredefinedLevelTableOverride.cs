/*
 * Holds back predefined level table features (element plb) and their column features (plc) while
 * the message is parsed, so neither is written when first seen. At flush, each column is matched
 * to its table by a UID built from the column's PlbUid element and takes on the table's field
 * values. Only the columns are returned for writing; the table features themselves are never
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    class AIXMPredefinedLevelTableOverride : IAIXMLogicOverride
    {
        private const string _gfidName = "gfid";
        private const string _clientKey = "clientkey_id";
        private const string _mid = "mid";
        private const string _tableElementName = "plb";
        private const string _columnElementName = "plc";
        private const string _tableUIDElement = "PlbUid";
        private const string _populatedIdent = "directionident_txt";
        private const string _populatedRemarks = "columnremarks_txt";
        private const string _destinationIdent = "tableident_txt";
        private const string _destinationRemarks = "tableremarks_txt";

        /// <summary>
        /// Table features keyed by UID; a later feature with the same UID replaces the earlier one.
        /// </summary>
        private readonly Dictionary<string, AIXMFeatureContainer> _tableFeatures;
        private readonly List<AIXMFeatureContainer> _columnFeatures;
        
        public AIXMPredefinedLevelTableOverride()
        {
            _tableFeatures = new Dictionary<string, AIXMFeatureContainer>();
            _columnFeatures = new List<AIXMFeatureContainer>();
        }

        #region IAIXMLogicOverride Members

        /// <summary>
        /// Returns no new features. It marks plb and plc features DelayWrite so the parser skips
        /// them, and keeps them for FlushRemaining. Their FeatureXML is still set because the
        /// parser clears it only when queueing.
        /// </summary>
        public List<AIXMFeatureContainer> ApplyOverride(AIXMFeatureContainer feature)
        {
            List<AIXMFeatureContainer> results = new List<AIXMFeatureContainer>();

            if (feature.ElementName == _tableElementName)
            {
                feature.DelayWrite = true;
                _tableFeatures[feature.UID] = feature;
            }

            if (feature.ElementName == _columnElementName)
            {
                feature.DelayWrite = true;
                _columnFeatures.Add(feature);
            }

            return results;
        }

        /// <summary>
        /// The held lists are not cleared, so a second call returns the same columns again.
        /// </summary>
        public List<AIXMFeatureContainer> FlushRemaining()
        {
            return AssociateColumns(_columnFeatures, _tableFeatures);
        }

        #endregion

        /// <summary>
        /// Columns without a matching table are still returned, without any table fields. The
        /// parameters hide the fields of the same names.
        /// </summary>
        private List<AIXMFeatureContainer> AssociateColumns(List<AIXMFeatureContainer> _columnFeatures, Dictionary<string, AIXMFeatureContainer> _tableFeatures)
        {
            foreach (AIXMFeatureContainer column in _columnFeatures)
            {
                string uid = GetAssociatedTableUID(column);
                if (_tableFeatures.ContainsKey(uid))
                {
                    TransferFields(column, _tableFeatures[uid]);
                }
            }

            return _columnFeatures;
        }

        /// <summary>
        /// Copies every table field onto the column and overwrites same-named values, except gfid,
        /// clientkey_id and mid, which the column keeps. directionident_txt and columnremarks_txt
        /// are written as tableident_txt and tableremarks_txt. Keys are matched ignoring case, but
        /// other fields are copied under their original spelling.
        /// </summary>
        private void TransferFields(AIXMFeatureContainer to, AIXMFeatureContainer from)
        {
            foreach (var kvp in from.FieldData)
            {
                switch (kvp.Key.ToLower())
                {
                    case _gfidName:
                    case _clientKey:
                    case _mid:
                        continue;
                    case _populatedIdent:
                        to.FieldData[_destinationIdent] = kvp.Value;
                        continue;
                    case _populatedRemarks:
                        to.FieldData[_destinationRemarks] = kvp.Value;
                        continue;
                }
                to.FieldData[kvp.Key] = kvp.Value;
            }
        }

        /// <summary>
        /// Joins the element's local name and every descendant text value with colons, in document
        /// order: &lt;PlbUid&gt;&lt;a&gt;X&lt;/a&gt;&lt;b&gt;Y&lt;/b&gt;&lt;/PlbUid&gt; gives
        /// PlbUid:X:Y. A null element gives "".
        /// </summary>
        private string ConstructUID(XElement element)
        {
            if (element == null)
                return "";

            List<string> names = new List<string>();
            names.Add(element.Name.LocalName);
            foreach (XNode node in element.DescendantNodes())
            {
                if (node is XText)
                {
                    names.Add((node as XText).Value);
                }
            }
            
            return string.Join(":", names.ToArray());
        }

        /// <summary>
        /// Takes the first PlbUid descendant by exact, namespace-free name; a column without one
        /// gets the UID "".
        /// </summary>
        private string GetAssociatedTableUID(AIXMFeatureContainer column)
        {
            return ConstructUID(column.FeatureXML.Descendants(_tableUIDElement).FirstOrDefault());
        }
    }
}
