/*
 * Turns enumeration member names held as strings into ArcGIS enumeration values and COM UIDs,
 * reads XML elements and attributes by case-insensitive local name, and builds text reports of
 * names present in one collection but absent from another. Each string converter matches the exact
 * member name and falls back to a fixed default for null or unrecognised input. Any exception
 * caught in a converter is passed to ExceptionHandler before that default is returned. The members
 * are static and keep no state, so they can be called in any order and independently.
 */
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.XPath;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using UpdateGeodatabaseSchema.Properties;
using System.Reflection;
using ESRI.ArcGIS.esriSystem;


namespace UpdateGeodatabaseSchema
{
    public static class Utilities
    {
        public static esriRelCardinality ConvertStringToRelCardinality(string sRelCardinality)
        {
            // Exceptions are reported through ExceptionHandler with the namespace of
            // FormUpdateGeodatabaseModel as the source label, after which control falls through to
            // the default return below.
            try
            {
                if (sRelCardinality != null)
                {
                    // Matching is exact and case-sensitive: "esriRelCardinalityOneToMany" is
                    // recognised, but "OneToMany" or "esrirelcardinalityonetomany" is not and
                    // reaches the default.
                    switch (sRelCardinality)
                    {
                        case "esriRelCardinalityManyToMany":
                            return esriRelCardinality.esriRelCardinalityManyToMany;

                        case "esriRelCardinalityOneToMany":
                            return esriRelCardinality.esriRelCardinalityOneToMany;

                        case "esriRelCardinalityOneToOne":
                            return esriRelCardinality.esriRelCardinalityOneToOne;
                    }
                }

            }
            catch (Exception ex) { ExceptionHandler.HandleException(typeof(FormUpdateGeodatabaseModel).Namespace, ex); }

            // Shared fallback for null, unmatched and failing input alike, so a returned
            // ManyToMany does not show whether the input actually named that value.
            return esriRelCardinality.esriRelCardinalityManyToMany;
        }


        /// <summary>
        /// Same exact-name lookup as the cardinality converter, over the four notification names;
        /// null or any other text yields esriRelNotificationNone.
        /// </summary>
        public static esriRelNotification ConvertStringToRelNotification(string sRelNotification)
        {
            try
            {
                if (sRelNotification != null)
                {
                    switch (sRelNotification)
                    {
                        case "esriRelNotificationBackward":
                            return esriRelNotification.esriRelNotificationBackward;

                        case "esriRelNotificationBoth":
                            return esriRelNotification.esriRelNotificationBoth;

                        case "esriRelNotificationForward":
                            return esriRelNotification.esriRelNotificationForward;

                        case "esriRelNotificationNone":
                            return esriRelNotification.esriRelNotificationNone;
                    }
                }

            }
            catch (Exception ex) { ExceptionHandler.HandleException(typeof(FormUpdateGeodatabaseModel).Namespace, ex); }

            return esriRelNotification.esriRelNotificationNone;
        }

        /// <summary>
        /// Nine feature type names are recognised, matched exactly.
        /// </summary>
        public static esriFeatureType ConvertStringToFeatureType(string sFeatureType)
        {
            try
            {
                if (sFeatureType != null)
                {
                    switch (sFeatureType)
                    {
                        case "esriFTSimple":
                            return esriFeatureType.esriFTSimple;

                        case "esriFTAnnotation":
                            return esriFeatureType.esriFTAnnotation;

                        case "esriFTComplexEdge":
                            return esriFeatureType.esriFTComplexEdge;

                        case "esriFTComplexJunction":
                            return esriFeatureType.esriFTComplexJunction;

                        case "esriFTCoverageAnnotation":
                            return esriFeatureType.esriFTCoverageAnnotation;

                        case "esriFTDimension":
                            return esriFeatureType.esriFTDimension;

                        case "esriFTRasterCatalogItem":
                            return esriFeatureType.esriFTRasterCatalogItem;

                        case "esriFTSimpleEdge":
                            return esriFeatureType.esriFTSimpleEdge;

                        case "esriFTSimpleJunction":
                            return esriFeatureType.esriFTSimpleJunction;
                    }
                }

                // Reached for null and for any unmatched name, so the final return after the catch
                // is used only once an exception has been reported.
                return esriFeatureType.esriFTSimple;

            }
            catch (Exception ex) { ExceptionHandler.HandleException(typeof(FormUpdateGeodatabaseModel).Namespace, ex); }

            return esriFeatureType.esriFTSimple;
        }

        /// <summary>
        /// Twenty geometry type names are matched exactly; an unmatched or null name gives
        /// esriGeometryNull, the same value the explicit "esriGeometryNull" case returns, so the
        /// result alone does not distinguish the two.
        /// </summary>
        public static esriGeometryType ConvertStringToGeometryType(string sGeometryType)
        {
            try
            {
                if (sGeometryType != null)
                {
                    switch (sGeometryType)
                    {
                        case "esriGeometryNull":
                            return esriGeometryType.esriGeometryNull;

                        case "esriGeometryPoint":
                            return esriGeometryType.esriGeometryPoint;

                        case "esriGeometryMultipoint":
                            return esriGeometryType.esriGeometryMultipoint;

                        case "esriGeometryLine":
                            return esriGeometryType.esriGeometryLine;

                        case "esriGeometryCircularArc":
                            return esriGeometryType.esriGeometryCircularArc;

                        case "esriGeometryEllipticArc":
                            return esriGeometryType.esriGeometryEllipticArc;

                        case "esriGeometryBezier3Curve":
                            return esriGeometryType.esriGeometryBezier3Curve;

                        case "esriGeometryPath":
                            return esriGeometryType.esriGeometryPath;

                        case "esriGeometryPolyline":
                            return esriGeometryType.esriGeometryPolyline;

                        case "esriGeometryRing":
                            return esriGeometryType.esriGeometryRing;

                        case "esriGeometryPolygon":
                            return esriGeometryType.esriGeometryPolygon;

                        case "esriGeometryEnvelope":
                            return esriGeometryType.esriGeometryEnvelope;

                        case "esriGeometryAny":
                            return esriGeometryType.esriGeometryAny;

                        case "esriGeometryBag":
                            return esriGeometryType.esriGeometryBag;

                        case "esriGeometryMultiPatch":
                            return esriGeometryType.esriGeometryMultiPatch;

                        case "esriGeometryTriangleStrip":
                            return esriGeometryType.esriGeometryTriangleStrip;

                        case "esriGeometryTriangleFan":
                            return esriGeometryType.esriGeometryTriangleFan;

                        case "esriGeometryRay":
                            return esriGeometryType.esriGeometryRay;

                        case "esriGeometrySphere":
                            return esriGeometryType.esriGeometrySphere;

                        case "esriGeometryTriangles":
                            return esriGeometryType.esriGeometryTriangles;
                    }
                }

                // Fallback inside the try for null and unrecognised names.
                return esriGeometryType.esriGeometryNull;

            }
            catch (Exception ex) { ExceptionHandler.HandleException(typeof(FormUpdateGeodatabaseModel).Namespace, ex); }

            return esriGeometryType.esriGeometryNull;
        }

        /// <summary>
        /// The listed types are recognised. Any other name (a geometry field, for one), including a
        /// null one, becomes esriFieldTypeString.
        /// </summary>
        public static esriFieldType ConvertFieldTypeValue(string value)
        {
            try
            {
                if (value != null)
                {
                    switch (value)
                    {
                        case "esriFieldTypeDouble":
                            return esriFieldType.esriFieldTypeDouble;

                        case "esriFieldTypeInteger":
                            return esriFieldType.esriFieldTypeInteger;

                        case "esriFieldTypeOID":
                            return esriFieldType.esriFieldTypeOID;

                        case "esriFieldTypeSingle":
                            return esriFieldType.esriFieldTypeSingle;

                        case "esriFieldTypeSmallInteger":
                            return esriFieldType.esriFieldTypeSmallInteger;

                        case "esriFieldTypeString":
                            return esriFieldType.esriFieldTypeString;

                        case "esriFieldTypeDate":
                            return esriFieldType.esriFieldTypeDate;

                        case "esriFieldTypeGUID":
                            return esriFieldType.esriFieldTypeGUID;

                        case "esriFieldTypeGlobalID":
                            return esriFieldType.esriFieldTypeGlobalID;

                        case "esriFieldTypeBlob":
                            return esriFieldType.esriFieldTypeBlob;

                        case "esriFieldTypeRaster":
                            return esriFieldType.esriFieldTypeRaster;

                        case "esriFieldTypeXML":
                            return esriFieldType.esriFieldTypeXML;
                    }
                }

                return esriFieldType.esriFieldTypeString;

            }
            catch (Exception ex) { ExceptionHandler.HandleException(typeof(FormUpdateGeodatabaseModel).Namespace, ex); }

            // Reached only after an exception has been passed to the handler.
            return esriFieldType.esriFieldTypeString;
        }

        /// <summary>
        /// Twenty-nine dataset type names are matched exactly; null or unmatched input returns
        /// esriDTAny, which is also what "esriDTAny" itself maps to.
        /// </summary>
        public static esriDatasetType ConvertStringToDatasetType(string sDatasetType)
        {
            try
            {
                if (sDatasetType != null)
                {
                    switch (sDatasetType)
                    {
                        case "esriDTAny":
                            return esriDatasetType.esriDTAny;

                        case "esriDTCadastralFabric":
                            return esriDatasetType.esriDTCadastralFabric;

                        case "esriDTCadDrawing":
                            return esriDatasetType.esriDTCadDrawing;

                        case "esriDTContainer":
                            return esriDatasetType.esriDTContainer;

                        case "esriDTFeatureClass":
                            return esriDatasetType.esriDTFeatureClass;

                        case "esriDTFeatureDataset":
                            return esriDatasetType.esriDTFeatureDataset;

                        case "esriDTGeo":
                            return esriDatasetType.esriDTGeo;

                        case "esriDTGeometricNetwork":
                            return esriDatasetType.esriDTGeometricNetwork;

                        case "esriDTLasDataset":
                            return esriDatasetType.esriDTLasDataset;

                        case "esriDTLayer":
                            return esriDatasetType.esriDTLayer;

                        case "esriDTLocator":
                            return esriDatasetType.esriDTLocator;

                        case "esriDTMap":
                            return esriDatasetType.esriDTMap;

                        case "esriDTMosaicDataset":
                            return esriDatasetType.esriDTMosaicDataset;

                        case "esriDTNetworkDataset":
                            return esriDatasetType.esriDTNetworkDataset;

                        case "esriDTPlanarGraph":
                            return esriDatasetType.esriDTPlanarGraph;

                        case "esriDTRasterBand":
                            return esriDatasetType.esriDTRasterBand;

                        case "esriDTRasterCatalog":
                            return esriDatasetType.esriDTRasterCatalog;

                        case "esriDTRasterDataset":
                            return esriDatasetType.esriDTRasterDataset;

                        case "esriDTRelationshipClass":
                            return esriDatasetType.esriDTRelationshipClass;

                        case "esriDTRepresentationClass":
                            return esriDatasetType.esriDTRepresentationClass;

                        case "esriDTSchematicDataset":
                            return esriDatasetType.esriDTSchematicDataset;

                        case "esriDTStyle":
                            return esriDatasetType.esriDTStyle;

                        case "esriDTTable":
                            return esriDatasetType.esriDTTable;

                        case "esriDTTerrain":
                            return esriDatasetType.esriDTTerrain;

                        case "esriDTText":
                            return esriDatasetType.esriDTText;

                        case "esriDTTin":
                            return esriDatasetType.esriDTTin;

                        case "esriDTTool":
                            return esriDatasetType.esriDTTool;

                        case "esriDTToolbox":
                            return esriDatasetType.esriDTToolbox;

                        case "esriDTTopology":
                            return esriDatasetType.esriDTTopology;

                    }
                }

                return esriDatasetType.esriDTAny;

            }
            catch (Exception ex) { ExceptionHandler.HandleException(typeof(FormUpdateGeodatabaseModel).Namespace, ex); }

            return esriDatasetType.esriDTAny;
        }

        /// <summary>
        /// Builds a COM UID object from a GUID string. Null or empty input returns null rather than
        /// a UID, so callers must check the result before use.
        /// </summary>
        public static ESRI.ArcGIS.esriSystem.UIDClass ConvertStringToUID(string strUID)
        {
            try
            {
                if (string.IsNullOrEmpty(strUID))
                {
                    return null;
                }
                else
                {
                    ESRI.ArcGIS.esriSystem.UIDClass oRetVal = new ESRI.ArcGIS.esriSystem.UIDClass();

                    // Braces are added unless both are already present: "ABC" becomes "{ABC}",
                    // while "{ABC}" is kept as is. Only the presence of each brace is tested, not
                    // its position or the GUID format.
                    if (!(strUID.Contains("{") && strUID.Contains("}")))
                    {
                        oRetVal.Value = "{" + strUID + "}";
                    }
                    else
                    {
                        oRetVal.Value = strUID;
                    }

                    return oRetVal;
                }

            }
            catch (Exception ex) { ExceptionHandler.HandleException(typeof(FormUpdateGeodatabaseModel).Namespace, ex); }

            // Reached only when creating the UID or assigning its Value threw and the exception
            // was reported.
            return null;
        }

        /// <summary>
        /// Searches all descendants, excluding the element itself, and compares local names only,
        /// so namespace prefixes are ignored and case does not matter. The query is deferred: it
        /// runs each time the result is enumerated and sees the tree as it is at that moment.
        /// </summary>
        public static IEnumerable<XElement> GetAttributeElements(XElement oElement, string elementName)
        {
            return oElement.Descendants().Where(o => o != null && o.Name.LocalName.ToLower() == elementName.ToLower());
        }

        /// <summary>
        /// Walks the element first and then its descendants in document order, returning the first
        /// attribute whose local name matches ignoring case. An attribute on the element itself
        /// therefore wins over one deeper down, and null means no element in the subtree carries
        /// it.
        /// </summary>
        public static XAttribute GetAttribute(XElement oElement, string attributeName)
        {
            foreach (XElement element in oElement.DescendantsAndSelf())
            {
                XAttribute oAttribute = element.Attributes().FirstOrDefault(o => o.Name.LocalName.ToLower() == attributeName.ToLower());
                if (oAttribute != null)
                {
                    return oAttribute;
                }
            }

            return null;
        }

        /// <summary>
        /// Looks only at direct children, not deeper descendants, and takes the first child whose
        /// local name matches ignoring case. Its Value joins all text nodes inside that child.
        /// </summary>
        public static string GetElementValue(XElement oParentElement, string elementName)
        {
            XElement oChildElement = oParentElement.Elements().FirstOrDefault(o => o.Name.LocalName.ToLower() == elementName.ToLower());

            if (oChildElement != null)
            {
                return oChildElement.Value;
            }
            else
            {
                // A missing child and an empty one both give an empty string, so callers cannot
                // tell them apart.
                return "";
            }

        }

        /// <summary>
        /// Reports subtype names present in the first set but absent from the second, compared
        /// ignoring case; a null first set gives an empty string. Example: caption "Subtypes",
        /// first {A, B, C}, second {b} gives "Subtypes Missing from Input Database ----- A C",
        /// because the format call yields " ----- " and names are joined by single spaces.
        /// </summary>
        public static string CompareSubtype(DatabaseSubtypes oDatabaseSubtypes1, DatabaseSubtypes oDatabaseSubtypes2, string sCaption)
        {
            string sRetVal = "";

            List<string> oErrorMessageList = new List<string>();

            List<string> oAdditionalNamesList = new List<string>();

            if (oDatabaseSubtypes1 == null)
            {
                return sRetVal;
            }
            else
            {
                // With no second set there is nothing to compare against, so every name of the
                // first is listed. If the first has no coded values, the message still appears
                // with an empty name list.
                if (oDatabaseSubtypes1 != null && oDatabaseSubtypes2 == null)
                {
                    oErrorMessageList.Add($"{sCaption} Missing from Input Database{string.Format("{0}-----{0}", " ")}{String.Join(" ", oDatabaseSubtypes1.CodedValues.Select(o => o.SubtypeName).ToList())}");
                }
                else
                {
                    // Keeps each name from the first set for which no name in the second matches
                    // case-insensitively; the second set is scanned once per name of the first.
                    oAdditionalNamesList = oDatabaseSubtypes1.CodedValues.Where(o => oDatabaseSubtypes2.CodedValues.Count(j => j.SubtypeName.ToLower() == o.SubtypeName.ToLower()) == 0).Select(o => o.SubtypeName).ToList();
                }

            }

            // At most one message is ever added, because this list stays empty when the
            // null-second-set branch ran.
            if (oAdditionalNamesList.Count > 0)
            {
                oErrorMessageList.Add($"{sCaption} Missing from Input Database{string.Format("{0}-----{0}", " ")}{String.Join(" ", oAdditionalNamesList.ToArray())}");
            }

            if (oErrorMessageList.Count > 0)
            {
                // Messages are separated by three spaces; with the single message possible here,
                // the result is just that message.
                sRetVal = String.Join(string.Format("{0}{0}{0}", " "), oErrorMessageList.ToArray());
            }



            return sRetVal;
        }

        /// <summary>
        /// Same report as CompareSubtype, but over the Source values of two mapping lists. Both
        /// lists and every Source must be non-null, since they are dereferenced without checks.
        /// </summary>
        public static string CompareDataMappingLists(List<DataMapping> ipDataMapping1, List<DataMapping> ipDataMapping2, string sCaption)
        {
            string sRetVal = "";

            // Example: sources "Roads" and "Rivers" against a second list holding "ROADS" give
            // ["Rivers"]. An empty first list gives no names and therefore an empty result.
            List<string> oAdditionalNamesList = ipDataMapping1.Where(o => ipDataMapping2.Count(j => j.Source.ToLower() == o.Source.ToLower()) == 0).Select(o => o.Source).ToList();

            List<string> oErrorMessageList = new List<string>();
                   
            if (oAdditionalNamesList.Count > 0)
            {
                oErrorMessageList.Add($"{sCaption} Missing from Input Database{string.Format("{0}-----{0}", " ")}{String.Join(" ", oAdditionalNamesList.ToArray())}");
            }


            if (oErrorMessageList.Count > 0)
            {
                sRetVal = String.Join(string.Format("{0}{0}{0}", " "), oErrorMessageList.ToArray());
            }




            return sRetVal;
        }

        /// <summary>
        /// Chooses the culture from the text. A string containing the invariant decimal separator
        /// "." is parsed invariantly, so "1.5" gives 1.5 on any machine. Otherwise the current
        /// culture is used, so "1,5" gives 1.5 where the comma is the local decimal separator.
        /// </summary>
        public static double ParseDouble(string value)
        {
            try
            {
                if (!string.IsNullOrEmpty(value) && value.Contains(System.Globalization.CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator))
                {
                    // A string such as "1.2.3" contains the separator but fails here, so it goes
                    // to the invariant retry below, which fails the same way.
                    return Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                }
                else
                {
                    // A null value takes this branch and converts to 0. An empty string throws
                    // here and goes to the retry below.
                    return Convert.ToDouble(value, System.Globalization.CultureInfo.CurrentCulture.NumberFormat);
                }

            }
            catch
            {
            }

            // Retries with the invariant culture after any failure. If this parse also fails, its
            // exception is not caught and reaches the caller, so input such as "abc" or an empty
            // string throws.
            return Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
        }
    }
}
