/*
 * Static helpers for a point-offset renderer. GetIntersectingNavaids fills a dictionary of
 * features keyed by ObjectID from a spatial query. GetClosestIntersectingPoint takes that
 * dictionary and a search polygon, often a circle from CreateSearchShape, and picks the nearest
 * qualifying point. OffsetAirport, GetOffsetPoint, RotatedSymbol, GetSymbol and DrawSymbol
 * position, choose and draw symbols, and the map-index and field-dictionary helpers catalogue
 * maps, layers and fields. Most methods catch every exception, pass it to ExceptionHandler and
 * return a fallback (null, false, an empty string or the input unchanged), so callers must check
 * results rather than rely on exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.ADF;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Display;
using ESRI.Production.Engine;
using ESRI.ArcGIS.Framework;
using ESRI.Production.Aeronautical.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ESRI.Production.Aviation.WelreTo.Properties;

namespace ESRI.Production.Aviation.WelreTo.Point_Offset_Renderer
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("40DF58A7-3A38-4C4A-B0CC-33F0075DA7B8")]
    public static class Utilities
    {
        /// <summary>True when the value is null or the database null.</summary>
        public static bool GetValueIsNull(this object oVal)
        {
            // Compares against the DBNull.Value singleton, so both a missing reference and a
            // database null from a field read count as null.
            return oVal == null || oVal == DBNull.Value;
        }

        /// <summary>
        /// Static, so a single X/Y pair is shared by every caller in the process; whatever writes
        /// it last wins.
        /// </summary>
        public static double g_offsetY;
        public static double g_offsetX;

        #region usable functions

        /// <summary>
        /// Returns the text after the first match of SearchStr, or str unchanged when there is no
        /// match. For After("12,34", ","), IndexOf is 2, iPosition is 3, and Substring(3 + 1 - 1)
        /// gives "34". A null str throws inside the try and the catch returns str, which is null.
        /// </summary>
        public static string After(string str, string SearchStr)
        {
            try
            {
                // IndexOf is shifted by one, so iPosition is zero exactly when the separator is
                // absent.
                int iPosition = str.IndexOf(SearchStr) + 1;
                int iLength = SearchStr.Length;
                if (iPosition != 0)
                    return (str.Substring(iPosition+iLength-1));
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, e);
            }
            return str;
        }

        /// <summary>
        /// Returns the text before the first match of SearchStr. Before("12,34", ",") gives
        /// iPosition 3 and Substring(0, 2) = "12". Unlike After, a missing separator yields an
        /// empty string, not the input.
        /// </summary>
        public static string Before(string str, string SearchStr)
        {
            try
            {
                int iPosition = str.IndexOf(SearchStr) + 1;
                int iLength = SearchStr.Length;
                if (iPosition != 0)
                    return (str.Substring(0,iPosition-1));
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, e);
            }
            return string.Empty;
        }
       
        /// <summary>
        /// Builds a circular polygon of radius dblRadius around pCenterPoint, in the units of the
        /// point's coordinates. pPolygon is set to null first, so the out value is defined when the
        /// method returns false after an exception.
        /// </summary>
        public static bool CreateSearchShape(double dblRadius, IPoint pCenterPoint, out IPolygon pPolygon)
        {
            pPolygon = null;

            try
            {
                var pSegCol = new PolygonClass() as ISegmentCollection;

                // SetCircle replaces the empty polygon's content with one closed circular arc, so
                // the ring needs no densifying.
                pSegCol.SetCircle(pCenterPoint, dblRadius);
                pPolygon = pSegCol as IPolygon;

                if (pPolygon != null)
                    return true;
            }
            catch(Exception e)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, e);
            }
            return false;
        }

        /// <summary>
        /// Chooses among pFeatureDictionary the feature nearest the centroid of pSearchShape,
        /// skipping lngExcOID and keeping only shapes the search shape fully contains. With
        /// blnWPT_NAV_FLG true only features whose wpt_nav_flg equals 1 qualify; with it false,
        /// features whose flag is null or not 1 qualify. The winner is returned only if its
        /// distance is below dblOffsetDist, else null. A non-point winner also yields null through
        /// the IPoint cast.
        /// </summary>
        public static IPoint GetClosestIntersectingPoint(Dictionary<int, IFeature> pFeatureDictionary, IPolygon pSearchShape,
            int lngExcOID, bool blnWPT_NAV_FLG, double dblOffsetDist)
        {
            IFeature pFeature = null;

            try
            {
                if (pFeatureDictionary == null)
                    return null;

                var pRelOp = (pSearchShape as IRelationalOperator);

                IGeometry pShape;
                Dictionary<int, IGeometry> pGeometryDictionary = new Dictionary<int, IGeometry>();
                // -9 marks "not yet looked up", because FindField itself returns -1 for a missing
                // field; the index from the first non-excluded feature is reused for all later
                // ones.
                int iFieldIndex = -9;

                for (int i = 0; i < pFeatureDictionary.Count; i++)
                {
                    pFeature = pFeatureDictionary[pFeatureDictionary.Keys.ElementAt(i)];

                    if (pFeature.OID != lngExcOID)
                    {
                        if(iFieldIndex == -9)
                            iFieldIndex = pFeature.Fields.FindField("wpt_nav_flg");

                        // If the flag field does not exist, no feature is ever added and the
                        // method returns null.
                        if (iFieldIndex != -1)
                        {
                            // ShapeCopy is projected instead of Shape, so the stored feature
                            // geometry is not changed by the projection into the search shape's
                            // spatial reference.
                            pShape = pFeature.ShapeCopy;
                            pShape.Project(pSearchShape.SpatialReference);

                            if (blnWPT_NAV_FLG)
                            {
                                // A non-numeric flag value makes Convert.ToInt32 throw, and the
                                // catch then returns null for the whole call, not just for this
                                // feature.
                                if (!pFeature.Value[iFieldIndex].GetValueIsNull() && Convert.ToInt32(pFeature.Value[iFieldIndex]) == 1
                                    && pRelOp.Contains(pShape))
                                {
                                    pGeometryDictionary.Add(pFeature.OID, pShape);
                                }
                            }
                            else
                            {
                                if (!pFeature.Value[iFieldIndex].GetValueIsNull())
                                {
                                    if (Convert.ToInt32(pFeature.Value[iFieldIndex]) != 1 && pRelOp.Contains(pShape))
                                    {
                                        pGeometryDictionary.Add(pFeature.OID, pShape);
                                    }
                                }
                                else
                                {
                                    if (pRelOp.Contains(pShape))
                                    {
                                        pGeometryDictionary.Add(pFeature.OID, pShape);
                                    }
                                }
                            }
                        }
                    }

                }

                pShape = null;

                // For a circle from CreateSearchShape the centroid is the circle's centre, so
                // distances are measured from the point being searched around.
                var pProxOp = (pSearchShape as IArea).Centroid as IProximityOperator;

                //Begin: TFS 38675 
                double dblDistance;
                // Sentinel larger than any realistic distance; it stays unchanged, with
                // OIDofLessDist at -1, only when no shape qualified.
                double dblStartingDist = 9.99999999999E+11;
                int OIDofLessDist = -1;
                //End: TFS 38675 

                for (int i = 0; i < pGeometryDictionary.Count; i++)
                {
                    pShape = pGeometryDictionary[pGeometryDictionary.Keys.ElementAt(i)];
                    dblDistance = pProxOp.ReturnDistance(pShape);

                    // Strict comparison keeps the first of equally near shapes. Example: distances
                    // 5 and 3 with dblOffsetDist 4 select the shape at 3, which is returned; with
                    // dblOffsetDist 2 the result is null.
                    if (dblDistance < dblStartingDist)
                    {
                        dblStartingDist = dblDistance;
                        OIDofLessDist = pGeometryDictionary.Keys.ElementAt(i);
                    }
                }

                if (dblStartingDist != 9.99999999999E+11 && pGeometryDictionary.Count > 0)
                {
                    if (dblStartingDist < dblOffsetDist)
                    {

                        if (pGeometryDictionary.ContainsKey(OIDofLessDist))
                        {
                            pShape = pGeometryDictionary[OIDofLessDist];
                        }
                        else
                        {
                            pShape = null;
                        }
                    }
                    else
                    {
                        pShape = null;
                    }

                }

                if (pShape != null)
                    return pShape as IPoint;

            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, e);
            }

            return null;
        }


#region Offset Utilities
        #region STP-02 - Aviation FC
        /// <summary>
        /// Returns every feature of pFeatureClass intersecting pSearchShape that also passes the
        /// definition expression of the matching point layer in pMap, so features hidden by the
        /// layer's filter are excluded. The layer is found by the class name without its dataset or
        /// user prefix; if none is found the null layer throws, a message box shows the error and
        /// null is returned.
        /// </summary>
        public static Dictionary<int, IFeature> GetIntersectingNavaids(IFeatureClass pFeatureClass, IGeometry pSearchShape, IMap pMap)
        {
            IFeatureCursor pFeatureCursor = null;
            try
            {
                string strDatasetlessNameofFeatClass = WorkspaceUtilities.GetDatasetLessUser(pFeatureClass as IDataset);
                var pFeatLayer = CartoUtilities.Map_GetFeatureLayerFromFeatureClassName(pMap, strDatasetlessNameofFeatClass,
                    esriGeometryType.esriGeometryPoint, false);
                var pFeatLyrDef = pFeatLayer as IFeatureLayerDefinition;
                string pDEFinition = pFeatLyrDef.DefinitionExpression;
                ISpatialFilter pSpatialFilter = new SpatialFilter();

                pSpatialFilter.Geometry = pSearchShape;
                pSpatialFilter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
                pSpatialFilter.GeometryField = pFeatureClass.ShapeFieldName;
                pSpatialFilter.WhereClause = pDEFinition;

                // Recycling is off, so each IFeature returned is a separate object and can safely
                // be kept in the dictionary after the cursor advances.
                pFeatureCursor = pFeatureClass.Search(pSpatialFilter, false);

                Dictionary<int, IFeature> pFeatureDictionary = new Dictionary<int, IFeature>();

                IFeature pFeature = pFeatureCursor.NextFeature();

                while (pFeature != null)
                {
                    pFeatureDictionary.Add(pFeature.OID, pFeature);
                    pFeature = pFeatureCursor.NextFeature();
                }

                return pFeatureDictionary;
            }
            #endregion
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Resources.PORGetInterSecNavaids, MessageBoxButtons.OK, MessageBoxIcon.Information);
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, e);
            }
            finally
            {
                // The cursor is a COM object; releasing it here frees it on success and failure
                // alike, while the collected features stay usable.
                if (pFeatureCursor != null)
                {
                    Marshal.ReleaseComObject(pFeatureCursor);
                    pFeatureCursor = null;
                }
            }

            return null;
        }

        /// <summary>
        /// Moves pAirport in place to a point dblOffsetDistance along the line from pFixedPoint
        /// through the airport. The line is extended past the airport, so the distance can be
        /// reached even when the airport is nearer than the offset. Example: fixed (0,0), airport
        /// (3,0), offset 5 gives a tangent (3,0)-(8,0), a merged line (0,0)-(8,0), and the airport
        /// moves to (5,0).
        /// </summary>
        public static void OffsetAirport(IPoint pAirport, IPoint pFixedPoint, double dblOffsetDistance)
        {
            try
            {
                ILine pLine = new LineClass();
                pLine.PutCoords(pFixedPoint, pAirport);

                var pPolyline = BuildPolyline(pLine as ISegment) as IPolyline;
                pPolyline.SpatialReference = pAirport.SpatialReference;
                pLine = new LineClass();
                // With asRatio true, distance 1 is the end of the line, that is the airport, and
                // the tangent there runs dblOffsetDistance further in the same direction.
                pPolyline.QueryTangent(esriSegmentExtension.esriNoExtension, 1, true, dblOffsetDistance, pLine);

                var pPolyLine2 = BuildPolyline(pLine as ISegment) as IPolyline;
                pPolyLine2.SpatialReference = pAirport.SpatialReference;


                var pTopoOp = pPolyline as ITopologicalOperator;
                // Both polylines are simplified before Union, since topological operators expect
                // simple geometry.
                pTopoOp.Simplify();
                var pTopoOp2 = pPolyLine2 as ITopologicalOperator;
                pTopoOp2.Simplify();

                var pUnion = pTopoOp.Union(pTopoOp2 as IGeometry);
                pTopoOp = pUnion as ITopologicalOperator;

                pPolyline = pUnion as IPolyline;

                var pPoint = new PointClass();

                // asRatio is false here, so dblOffsetDistance is a true length measured from the
                // start of the merged line.
                pPolyline.QueryPoint(esriSegmentExtension.esriNoExtension, dblOffsetDistance, false, pPoint);
                pAirport.PutCoords(pPoint.X, pPoint.Y);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Resources.POROffsetAirport, MessageBoxButtons.OK, MessageBoxIcon.Information);
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, e);
            }
        }
#endregion
#endregion
        /// <summary>
        /// Returns a copy of pMarkerSymbol rotated by the negated numeric value of field sField. A
        /// blank field name returns null, while a missing field or a null value returns the
        /// original symbol. The clone keeps the shared renderer symbol from being changed for other
        /// features.
        /// </summary>
        public static IMarkerSymbol RotatedSymbol(IPLTSUtils pPLTSUtils, IFeature pFeature, string sField, IMarkerSymbol pMarkerSymbol)
        {
            try
            {
                if (sField.Trim() == string.Empty)
                    return null;

                var lIndexField = pFeature.Fields.FindField(sField);

                if (lIndexField != -1 && !pFeature.Value[lIndexField].GetValueIsNull())
                {
                    var pClone = pMarkerSymbol as IClone;
                    var pTempSymbol = pClone.Clone() as IMarkerSymbol;

                    double dblAngle;

                    try
                    {
                        dblAngle = Convert.ToDouble(pFeature.Value[lIndexField]);
                    }
                    catch
                    {
                        // A value that cannot be converted to a number draws the symbol unrotated
                        // rather than failing the draw.
                        dblAngle = 0;
                    }

                    pTempSymbol.Angle = -1 * dblAngle;

                    return pTempSymbol;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, e);
            }
            return pMarkerSymbol;
        }

        /// <summary>
        /// SetupDC must come before Draw, and ResetDC afterwards releases the display's device
        /// context for other drawing.
        /// </summary>
        public static void DrawSymbol(ISymbol pSymbol, IGeometry pGeometry, IDisplay pDisplay)
        {
            try
            {
                pSymbol.SetupDC(pDisplay.hDC, pDisplay.DisplayTransformation);
                pSymbol.Draw(pGeometry);
                pSymbol.ResetDC();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, e);
            }
        }

        /// <summary>
        /// Rebuilds the unique-value key for pFeature by joining each renderer field's value with
        /// ", ", writing null values as "&lt;NULL&gt;". Fields TYPE = "VOR" and CLASS = null give
        /// "VOR, &lt;NULL&gt;". The key is matched against the renderer values, trimmed and
        /// case-insensitive; no match returns DefaultSymbol. A renderer field missing from the
        /// feature makes the value read throw, and null is returned.
        /// </summary>
        public static ISymbol GetSymbol(IFeature pFeature, IUniqueValueRenderer pUVR)
        {
            try
            {
                int iValueIndex;
                string strUniqueValue = string.Empty;

                for (int lFieldIndex = 0; lFieldIndex < pUVR.FieldCount; lFieldIndex++)
                {
                    if (!pFeature.Value[pFeature.Fields.FindField(pUVR.Field[lFieldIndex])].GetValueIsNull())
                    {
                        if (strUniqueValue == string.Empty)
                            strUniqueValue =
                                pFeature.Value[pFeature.Fields.FindField(pUVR.Field[lFieldIndex])].ToString();
                        else
                            strUniqueValue = strUniqueValue + ", " +
                                             pFeature.Value[pFeature.Fields.FindField(pUVR.Field[lFieldIndex])].ToString();
                    }
                    else
                    {
                        if (strUniqueValue == string.Empty)
                            strUniqueValue = "<NULL>";
                        else
                            strUniqueValue = strUniqueValue + ", <NULL>";
                    }
                }

                for (iValueIndex = 0; iValueIndex < pUVR.ValueCount; iValueIndex++)
                {
                    if (pUVR.Value[iValueIndex].Trim().ToUpper() == strUniqueValue.Trim().ToUpper())
                        return pUVR.Symbol[pUVR.Value[iValueIndex]];
                }

                return pUVR.DefaultSymbol;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, e);
            }

            return null;
        }

        /// <summary>
        /// Reads an offset of the form "x,y" from sFieldName and returns a new point shifted from
        /// pSourceShape. Each component is divided by 100 and by dblMetersPerUnit, then multiplied
        /// by dblMapScale: "12,-5" at scale 50000 with 1 meter per unit shifts by (6000, -2500). A
        /// missing field, a null value, no comma or an unparsable part returns pSourceShape itself,
        /// not a copy.
        /// </summary>
        public static IPoint GetOffsetPoint(IRow pSourceRow, IPoint pSourceShape, string sFieldName, double dblMapScale, double dblMetersPerUnit)
        {
            try
            {
                int iIndex = pSourceRow.Fields.FindField(sFieldName);

                if (iIndex != -1)
                {
                    if (!pSourceRow.Value[iIndex].GetValueIsNull())
                    {
                        var strOffset = pSourceRow.Value[iIndex].ToString();

                        if (strOffset.IndexOf(",") + 1 != 0)
                        {
                            var strXUnit = Before(strOffset, ",");
                            // After keeps everything past the first comma, so "1,2,3" gives "2,3",
                            // which fails to parse and leaves the point unmoved.
                            var strYUnit = After(strOffset, ",");

                            double dblXInUnit;
                            double dblYInUnit;

                            if (double.TryParse(strXUnit, out dblXInUnit) && double.TryParse(strYUnit, out dblYInUnit))
                            {
                                var dblXFactor = dblXInUnit;
                                var dblYFactor = dblYInUnit;

                                dblXFactor = (dblXFactor/100.0)/dblMetersPerUnit*dblMapScale;
                                dblYFactor = (dblYFactor/100.0)/dblMetersPerUnit*dblMapScale;

                                var pSourcePoint = pSourceShape;

                                var dblX = pSourcePoint.X + dblXFactor;
                                var dblY = pSourcePoint.Y + dblYFactor;

                                var pOffsetPoint = new PointClass();

                                pOffsetPoint.PutCoords(dblX, dblY);
                                // The new point takes the source's spatial reference; the source
                                // point itself is never modified.
                                pOffsetPoint.SpatialReference = pSourceShape.SpatialReference;

                                return pOffsetPoint;
                            }
                            return pSourceShape;
                        }
                        else
                        {
                            return pSourceShape;
                        }
                    }
                    else
                    {
                        return pSourceShape;
                    }
                }
                else
                {
                    return pSourceShape;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, e);
            }

            return pSourceShape;
        }

        /// <summary>
        /// Returns a dictionary with a single entry, pMap, whose value maps each valid feature
        /// layer to its rotation and renderer field lists. Composite layers are searched one level
        /// deep only: feature layers directly inside a group are added, but groups nested within
        /// groups are not searched. A layer with no feature class maps to null, and adding the same
        /// layer twice throws, which makes the whole result null.
        /// </summary>
        public static Dictionary<IMap, Dictionary<ILayer, Dictionary<string, List<string>>>> BuildMapFeatureLayerFieldDictionary(IMap pMap)
        {
            try
            {
                var pDictionary = new Dictionary<IMap, Dictionary<ILayer, Dictionary<string, List<string>>>>();

                Dictionary<ILayer, Dictionary<string, List<string>>> pLayerFieldDictionary = new Dictionary<ILayer, Dictionary<string, List<string>>>();

                for (int lIndex = 0; lIndex < pMap.LayerCount; lIndex++)
                {
                    var pLayer = pMap.Layer[lIndex];
                    if (pLayer.Valid)
                    {
                        if (pLayer is IFeatureLayer)
                        {
                            pLayerFieldDictionary.Add(pLayer, BuildLayerFieldDictionary(pLayer as IFeatureLayer));
                        }
                        else if (pLayer is ICompositeLayer)
                        {
                            var pCmpLayer = pLayer as ICompositeLayer;

                            for (int i = 0; i < pCmpLayer.Count; i++)
                            {
                                pLayer = pCmpLayer.Layer[i];

                                if (pLayer.Valid && (pLayer is IFeatureLayer))
                                {
                                    pLayerFieldDictionary.Add(pLayer, BuildLayerFieldDictionary(pLayer as IFeatureLayer));

                                }
                            }
                        }
                    }
                }

                pDictionary.Add(pMap, pLayerFieldDictionary);

                return pDictionary;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, e);
            }

            return null;
        }

        /// <summary>
        /// Finds pMap's position in the document's map list by reference comparison, returning -1
        /// for a null argument or no match.
        /// </summary>
        public static int GetMapIndex(IMxDocument pMxDoc, IMap pMap)
        {
            int iCount = -1;

            try
            {
                if (pMap == null || pMxDoc == null)
                    return iCount;

                for (int i = 0; i < pMxDoc.Maps.Count; i++)
                {
                    if (pMxDoc.Maps[i] == pMap)
                        return i;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, e);
            }

            return iCount;

        }

        /// <summary>
        /// Only indexes above zero and below the map count select a map directly; zero, negative or
        /// out-of-range indexes all fall back to FocusMap. A null document returns null.
        /// </summary>
        public static IMap GetMapAtIndex(IMxDocument pMxDocument, int lIndex)
        {
            try
            {
                if (pMxDocument != null)
                {
                    if (lIndex > 0 && lIndex < pMxDocument.Maps.Count)
                        return pMxDocument.Maps[lIndex];

                    return pMxDocument.FocusMap;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, e);
            }

            return null;
        }

        #region private functions

        /// <summary>
        /// Wraps one segment in a new path and that path in a new polyline for OffsetAirport. The
        /// result has no spatial reference, so callers set it themselves.
        /// </summary>
        private static IPolyline BuildPolyline(ISegment pSegment)
        {
            try
            {
                ISegmentCollection pSeg = new PathClass();
                pSeg.AddSegment(pSegment);

                IGeometryCollection pGeometryCollection = new PolylineClass();
                pGeometryCollection.AddGeometries(1, (pSeg as IGeometry));
                return pGeometryCollection as IPolyline;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, e);
            }

            return null;
        }

        /// <summary>
        /// Returns a two-entry dictionary, "RotationFields" and "RendererFields", listing editable
        /// field names of the layer's feature class, or null if the layer has no feature class. A
        /// string field of length 50 qualifies as a renderer field, while one of length 49 does
        /// not.
        /// </summary>
        private static Dictionary<string, List<string>> BuildLayerFieldDictionary(IFeatureLayer pFeatureLayer)
        {
            try
            {
                Dictionary<string, List<string>> pLayerFieldDictionary = null;

                if (pFeatureLayer.FeatureClass != null)
                {
                    pLayerFieldDictionary = new Dictionary<string, List<string>>();

                    List<string> pRotationFieldList = new List<string>();
                    List<string> pRendererFieldList = new List<string>();

                    IFields pFeatureClassFields = pFeatureLayer.FeatureClass.Fields;

                    for (int lIndex = 0; lIndex < pFeatureClassFields.FieldCount; lIndex++)
                    {
                        IField pField = pFeatureClassFields.get_Field(lIndex);

                        // Fields the class does not allow editing never appear in either list,
                        // whatever their type.
                        if (pField.Editable)
                        {
                            //System.Double fields are added as Rotation Fields
                            if (pField.Type == esriFieldType.esriFieldTypeDouble)
                                pRotationFieldList.Add(pField.Name);

                                //System.String fields with Max length >= 50 as added as Renderer Fields
                            else if (pField.Type == esriFieldType.esriFieldTypeString)
                            {
                                if (pField.Length >= 50)
                                    pRendererFieldList.Add(pField.Name);
                            }
                        }
                    }


                    pLayerFieldDictionary.Add("RotationFields", pRotationFieldList);//All Doubles as Rotation Fields
                    pLayerFieldDictionary.Add("RendererFields", pRendererFieldList);
                }

                return pLayerFieldDictionary;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(typeof(Utilities).Namespace, e);
            }

            return null;
        }

        #endregion
    }
}
