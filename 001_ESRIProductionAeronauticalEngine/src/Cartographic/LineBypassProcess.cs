using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Display;
using ESRI.Production.Aeronautical.Engine.Cartographic;
using ESRI.Production.Engine;
using ESRI.Production.Aeronautical.Engine.Utilities;

namespace ESRI.Production.Aeronautical.Engine.Cartographic
{
    /// <summary>
    /// This class defines a feature layer to query and its attribute filter.
    /// </summary>
    public class LineBypassFeatureLayerDefinition
    {
        /// <summary>
        /// The feature layer to query.
        /// </summary>
        public IFeatureLayer FeatureLayer { get; private set; }

        /// <summary>
        /// The where clause to query the feature layer.
        /// </summary>
        public string WhereClause { get; set; }

        /// <summary>
        /// Initialize a new instance of LineBypassFeatureLayerDefinition class.
        /// </summary>
        public LineBypassFeatureLayerDefinition(IFeatureLayer ipFeatureLayer, string sWhereClause)
        {
            FeatureLayer = ipFeatureLayer;
            WhereClause = sWhereClause;
        }

        /// <summary>
        /// Gets a <see cref="System.String"/> that represents the current <see cref="LineBypassFeatureLayerDefinition"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // Throws if the definition was created with a null layer.
            return FeatureLayer.Name;
        }
    }

    /// <summary>
    /// This class defines line information and the output geometry for the line bypass.
    /// </summary>
    public class LineBypassLine
    {
        #region fields

        // Tells if this line is using AIS.
        private bool m_blnIsAIS;

        #endregion


        #region properties

        /// <summary>
        /// The object ID of the line.
        /// </summary>
        public int ObjectId { get; private set; }

        /// <summary>
        /// The master ID of the line.
        /// </summary>
        public string MasterID { get; private set; }

        /// <summary>
        /// The cartographic modified value of the line.
        /// </summary>
        public int CartoModified { get; private set; }

        /// <summary>
        /// The starting point identifier of the line.
        /// </summary>
        public string StartPointID { get; private set; }

        /// <summary>
        /// The ending point identifier of the line.
        /// </summary>
        public string EndPointID { get; private set; }

        /// <summary>
        /// The ATS Identifier of the line.
        /// </summary>
        public string ATSIdent { get; private set; }

        public string DirectionCode { get; private set; }

        /// <summary>
        /// The cartographic geometry of the line.
        /// </summary>
        public IPolyline CartoGeometry { get; set; }

        /// <summary>
        /// The master geometry of the line.
        /// </summary>
        public IPolyline MasterGeometry { get; set; }

        /// <summary>
        /// The line bypass geometry of the line.
        /// </summary>
        public IPolyline ByPassGeometry { get; set; }

        /// <summary>
        /// The buffered bypass geometry of the line.
        /// </summary>
        public IGeometry BufferedGeometry { get; set; }

        /// <summary>
        /// The geometry of where the cut line will be.
        /// </summary>
        public IPolyline CutLineGeometry { get; set; }

        /// <summary>
        /// The geometry that was cleared.
        /// </summary>
        public IPolyline ClearedGeometry { get; set; }

        /// <summary>
        /// Tells whether the carto line is a straight line.
        /// </summary>
        public bool IsGeometryStarightLine { get; private set; }


        // Data needed to be calculated first and stored first to use when calculating the bypass geometry

        /// <summary>
        /// A temporary distance for calculating the line bypass.
        /// </summary>
        public double Distance { get; set; }

        /// <summary>
        /// A temporary distance ratio for calculating the line bypass.
        /// </summary>
        public double DistanceRatio { get; set; }

        /// <summary>
        /// A temporary point distance for calculating the line bypass.
        /// </summary>
        public double PointDistance { get; set; }

        /// <summary>
        /// Tells if the nearest edge to query point is on the right side of a pair of line segments.
        /// </summary>
        public bool IsRightSide { get; set; }

        /// <summary>
        /// Tells whether a bypass has been created.
        /// </summary>
        public bool BypassCreated { get; set; }

        /// <summary>
        /// The line length of the original line.
        /// </summary>
        public double LineLength { get; set; }

        public string LineBypassOptions { get; set; }

        #endregion


        #region functions

        /// <summary>
        /// Resets the variables used for calculating the bypass geometry.
        /// </summary>
        public void Reset()
        {
            // Reset must be called between calculations because these fields carry state from one
            // bypass computation to the next. The side defaults to right.
            Distance = 0;
            PointDistance = 0;
            DistanceRatio = 0;
            IsRightSide = true;
        }

        /// <summary>
        /// Tells whether the line has been modified cartographically.
        /// </summary>
        /// <returns></returns>
        public bool Updated(LineByPassProcess eLBProcess)
        {
            // Any exception is logged and reported as "not updated", so a geometry failure never
            // reads as a change.
            try
            {
                IPolyline ipPolyline = CartoGeometry;
                ITopologicalOperator ipTopoOp = ipPolyline as ITopologicalOperator;

                IPolyline ipBypassPolyline = ByPassGeometry;

                // Clear compares against the same bypass geometry as Bypass. A process value
                // outside the four cases keeps the ByPassGeometry default set above.
                switch (eLBProcess)
                {
                    case LineByPassProcess.Bypass:
                        ipBypassPolyline = ByPassGeometry;
                        break;
                    case LineByPassProcess.Cutline:
                        ipBypassPolyline = CutLineGeometry;
                        break;
                    case LineByPassProcess.Clear:
                        ipBypassPolyline = ByPassGeometry;
                        break;
                    case LineByPassProcess.Reset:
                        ipBypassPolyline = MasterGeometry;
                        break;
                }

                // With no geometry to compare against, for example no master row has been applied
                // before a Reset check, the line counts as unchanged.
                if (ipBypassPolyline != null)
                {
                    // The symmetric difference is empty only when both polylines cover the same
                    // path. This makes the test independent of vertex count and direction, so a
                    // reversed but otherwise identical line still counts as unchanged.
                    IGeometry ipGeometry = ipTopoOp.SymmetricDifference(ipBypassPolyline);
                    return !ipGeometry.IsEmpty;
                }

                return false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return false;
        }

        #endregion


        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="LineBypassLine"/> class.
        /// </summary>
        /// <param name="ipRow">the row.</param>
        /// <param name="ipFieldIndexDictionary">The field index dictionary.</param>
        /// <param name="blnIsAIS">Tells whether the line geometry is using AIS.</param>
        /// <param name="ipMapSpatialReference">The map spatial reference.</param>
        public LineBypassLine(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary, bool blnIsAIS, ISpatialReference ipMapSpatialReference, esriFieldType eBypassOptionFieldType)
        {
            try
            {
                // The dictionary must hold OBJECTID and the ID field for the chosen mode. A
                // missing key throws, and the catch below then leaves the instance only partly
                // filled.
                ObjectId = WorkspaceUtilities.GetValue<int>(ipRow, ipFieldIndexDictionary["OBJECTID"]);
                MasterID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary[blnIsAIS ? "MASTER_ID" : "CLIENT_KEY"], "");

                // Options stored as a blob are read from a persisted property set under the
                // "BypassOptions" key. Other field types are read as plain text. Either way the
                // value falls back to an empty string when the field is absent. A property set
                // without that key can leave it null.
                if (eBypassOptionFieldType == esriFieldType.esriFieldTypeBlob)
                {
                    LineBypassOptions = "";
                    if (ipFieldIndexDictionary.ContainsKey("BypassOptions"))
                    {
                        IPropertySet ipPropSet = GetPropset(ipRow, ipFieldIndexDictionary["BypassOptions"]);
                        if (ipPropSet != null)
                        {
                            LineBypassOptions = ipPropSet.GetProperty("BypassOptions") as string;
                        }
                    }
                }
                else
                {
                    // An index of -1 is passed when the field is absent, which relies on GetValue
                    // returning the default "".
                    LineBypassOptions = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary.ContainsKey("BypassOptions") ? ipFieldIndexDictionary["BypassOptions"] : -1, "");
                }
                // Some lines have a null value for cartomodified code.
                CartoModified = blnIsAIS ? WorkspaceUtilities.GetValue<int>(ipRow, ipFieldIndexDictionary["CARTOMODIFIED_CODE"], 0) : -1;

                m_blnIsAIS = blnIsAIS;

                // Get Cartographic Geometry
                CartoGeometry = ((ipRow as IFeature).ShapeCopy as IPolyline);
                // This is the same object as CartoGeometry, not a copy. It is only read below.
                IPolyline ipCartoGeom = CartoGeometry;
                // ClearBypass() modifies the geometry passed onto it, so pass in a new variable.
                ByPassGeometry = ClearBypass(CartoGeometry);
                BypassCreated = false;

                ITopologicalOperator ipTopoOp = ipCartoGeom as ITopologicalOperator;
                // The comparison runs before either geometry is projected, so both are still in
                // the same spatial reference. Projecting one of them first would make every line
                // look bent.
                IGeometry ipGeometry = ipTopoOp.SymmetricDifference(ByPassGeometry);
                // True means the chart line already matches its straight form, i.e. it carries no
                // bypass.
                IsGeometryStarightLine = ipGeometry.IsEmpty;

                // Both lines are projected into the map spatial reference. Everything after this
                // point, including LineLength, is in map units.
                CartoGeometry.Project(ipMapSpatialReference);
                ByPassGeometry.Project(ipMapSpatialReference);

                //Clearing Bypass Data
                ClearedGeometry = ((ByPassGeometry as IClone).Clone() as IPolyline);
                CutLineGeometry = ((CartoGeometry as IClone).Clone() as IPolyline);
                LineLength = CartoGeometry.Length;
                // The master-side values start empty and are filled only by UpdateMaster. Until
                // then, ToString falls back to MasterID.
                StartPointID = "";
                EndPointID = "";
                DirectionCode = "";
                ATSIdent = "";
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        /// <summary>
        /// Returns null when the field does not hold a blob stream, for example a null value. The
        /// caller then keeps an empty options string.
        /// </summary>
        public static IPropertySet GetPropset(IRow row, int idx)
        {
            IMemoryBlobStream pBlob = row.get_Value(idx) as IMemoryBlobStream;
            if (pBlob == null)
                return null;
            // The blob is copied through a variant into a fresh memory stream. The property set is
            // then loaded from that copy, which leaves the row's own value untouched.
            object variantValue;
            ((IMemoryBlobStreamVariant)pBlob).ExportToVariant(out variantValue);
            IMemoryBlobStream pBlob2 = new MemoryBlobStreamClass();
            ((IMemoryBlobStreamVariant)pBlob2).ImportFromVariant(variantValue);
            IPersistStream p = new PropertySetClass();
            p.Load((IStream)pBlob2);
            return p as IPropertySet;
        }

        /// <summary>
        /// Gets the values of the master line and updates this instance of the line.
        /// </summary>
        public void UpdateMaster(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary, bool blnIsAIS, double dblBufferDistance, ISpatialReference ipMapSpatialReference)
        {
            try
            {
                // The field names depend on the mode. AIS uses STARTPOINT_ID, ENDPOINT_ID,
                // DIRECTION_CODE and IDENT_TXT, while the other mode uses WPT1_KEY, WPT2_KEY,
                // DIRECTION and ATS_IDENT. All four keys must be in the dictionary, or the method
                // stops at the first one missing.
                StartPointID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary[blnIsAIS ? "STARTPOINT_ID" : "WPT1_KEY"], "");
                EndPointID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary[blnIsAIS ? "ENDPOINT_ID" : "WPT2_KEY"], "");
                DirectionCode = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary[blnIsAIS ? "DIRECTION_CODE" : "DIRECTION"], "");

                // Get Master Geometry
                MasterGeometry = ((ipRow as IFeature).ShapeCopy as IPolyline);
                // The master geometry is projected like the chart geometry, so the Updated(Reset)
                // comparison works in one spatial reference.
                MasterGeometry.Project(ipMapSpatialReference);
                ATSIdent = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary[blnIsAIS ? "IDENT_TXT" : "ATS_IDENT"], "");
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        #endregion


        #region private functions

        /// <summary>
        /// Clears the bypass and also clears the x and y coordinates if necessary.
        /// </summary>
        /// <param name="ipPolyline">The polyline.</param>
        /// <returns></returns>
        private IPolyline ClearBypass(IPolyline ipPolyline)
        {
            try
            {
                // If the straight line cannot be built, the input polyline itself is returned.
                // ByPassGeometry then shares its object with CartoGeometry.
                IPolyline ipPolylineNew = AeroGeometryUtilities.GetStraightLineFromPolyline(ipPolyline);
                return ipPolylineNew;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return ipPolyline;
        }

        /// <summary>
        /// Constructs the buffer polygon using the geometry and offset value supplied.
        /// </summary>
        /// <param name="ipGeometry">The geometry.</param>
        /// <param name="dblOffset">The offset.</param>
        /// <returns></returns>
        private IGeometry ConstructBuffer(IGeometry ipGeometry, double dblOffset)
        {
            // Stays null if any step fails, so callers must handle a null buffer.
            IGeometry ipPolygon = null;

            try
            {
                IPolyline ipPolyLineClone, ipPolyLineClone2;

                // The offsets are built from clones so the source geometry is never changed.
                ipPolyLineClone = (ipGeometry as IClone).Clone() as IPolyline;
                ipPolyLineClone2 = (ipGeometry as IClone).Clone() as IPolyline;
                object oMissing = Type.Missing;
                IConstructCurve ipNewCurve = new PolylineClass();
                object oOffsetHow = esriConstructOffsetEnum.esriConstructOffsetMitered;
                // The line is offset the same distance to both sides with mitered corners. With an
                // offset of 5 the band is 10 map units wide, and corners stay sharp instead of
                // rounded.
                ipNewCurve.ConstructOffset(ipPolyLineClone, dblOffset * -1, ref oOffsetHow, ref oMissing);
                IConstructCurve ipNewCurve2 = new PolylineClass();
                oOffsetHow = esriConstructOffsetEnum.esriConstructOffsetMitered;
                ipNewCurve2.ConstructOffset(ipPolyLineClone2, dblOffset, ref oOffsetHow, ref oMissing);

                ipPolyLineClone = ipNewCurve as IPolyline;
                ipPolyLineClone2 = ipNewCurve2 as IPolyline;

                //Reverse the direction of original line
                ipPolyLineClone.ReverseOrientation();

                //Connect the buffered curves to form a polygon
                ISegmentCollection ipPolygon2 = new PolygonClass();
                ipPolygon2.AddSegmentCollection(ipPolyLineClone2 as ISegmentCollection);

                // This closing segment joins the end of the first offset to the start of the
                // reversed second offset, capping the band across the line's end.
                IPolyline ipPolylineMC = new PolylineClass();
                ipPolylineMC.FromPoint = ipPolyLineClone2.ToPoint;
                ipPolylineMC.ToPoint = ipPolyLineClone.FromPoint;
                ipPolylineMC.SpatialReference = ipGeometry.SpatialReference;
                ipPolygon2.AddSegmentCollection(ipPolylineMC as ISegmentCollection);

                ipPolygon2.AddSegmentCollection(ipPolyLineClone as ISegmentCollection);

                // This one caps the start of the line, joining back to the first point of the
                // ring.
                IPolyline ipPolyLineClosed = new PolylineClass();
                ipPolyLineClosed.FromPoint = ipPolyLineClone.ToPoint;
                ipPolyLineClosed.ToPoint = ipPolyLineClone2.FromPoint;
                ipPolyLineClosed.SpatialReference = ipGeometry.SpatialReference;
                ipPolygon2.AddSegmentCollection(ipPolyLineClosed as ISegmentCollection);

                IPolygon ipPoly = ipPolygon2 as IPolygon;
                // Closing the ring makes it a valid polygon even if the cap segments leave a tiny
                // gap.
                ipPoly.Close();

                ipPolygon = ipPoly;
                return ipPolygon;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
            return ipPolygon;
        }
        #endregion


        #region overrides

        /// <summary>
        /// Gets a <see cref="System.String"/> that represents the current <see cref="LineBypassLine"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // The ATS identifier is preferred once UpdateMaster has set it. Before that, the
            // master or client key is shown.
            return string.IsNullOrEmpty(ATSIdent) ? MasterID : ATSIdent;
        }

        #endregion
    }

    /// <summary>
    /// This class defines point information and the output geometry for the line bypass.
    /// </summary>
    public class LineByPassPoint
    {
        #region fields

        // Tells if this point is using AIS.
        private bool m_blnIsAIS;
        #endregion


        #region properties

        /// <summary>
        /// The object ID of the point.
        /// </summary>
        public int ObjectId { get; private set; }

        /// <summary>
        /// The master ID of the point.
        /// </summary>
        public string MasterID { get; private set; }

        /// <summary>
        /// The cartographic geometry of the point.
        /// </summary>
        public IPoint CartoGeometry { get; private set; }

        /// <summary>
        /// The buffered bypass geometry of the point.
        /// </summary>
        public IGeometry BufferedGeometry { get; private set; }

        /// <summary>
        /// The width of the symbol used to draw the point.
        /// </summary>
        public double SymbolWidth { get; private set; }

        /// <summary>
        /// The feature identifier of the point.
        /// </summary>
        public string Ident { get; set; }

        #endregion


        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="LineByPassPoint"/> class.
        /// </summary>
        /// <param name="ipRow">the row.</param>
        /// <param name="ipFieldIndexDictionary">The field index dictionary.</param>
        /// <param name="blnIsAIS">Tells whether the point geometry is using AIS.</param>
        /// <param name="ipMapSpatialReference">The map spatial reference.</param>
        /// <param name="dblBufferDistance">The buffer distance.</param>
        public LineByPassPoint(IRow ipRow, Dictionary<string, int> ipFieldIndexDictionary, bool blnIsAIS, ISpatialReference ipMapSpatialReference, double dblBufferDistance, double dSymbolWidth)
        {
            try
            {
                ObjectId = WorkspaceUtilities.GetValue<int>(ipRow, ipFieldIndexDictionary["OBJECTID"]);
                MasterID = WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary[blnIsAIS ? "MASTER_ID" : "CLIENT_KEY"], "");
                m_blnIsAIS = blnIsAIS;

                // Get Cartographic Geometry
                CartoGeometry = ((ipRow as IFeature).ShapeCopy as IPoint);
                CartoGeometry.Project(ipMapSpatialReference);

                // The buffer is a circle of radius dblBufferDistance in map units, because the
                // point is projected first. The symbol width is stored separately and does not
                // affect this buffer.
                BufferedGeometry = (CartoGeometry as ITopologicalOperator).Buffer(dblBufferDistance);
                SymbolWidth = dSymbolWidth;

                // IDENT_TXT is optional here. Without it the identifier is empty and ToString
                // shows MasterID.
                Ident = ipFieldIndexDictionary.ContainsKey("IDENT_TXT") ? WorkspaceUtilities.GetValue<string>(ipRow, ipFieldIndexDictionary["IDENT_TXT"]) : "";
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(GetType().Namespace, ex);
            }
        }

        #endregion


        #region overrides

        /// <summary>
        /// Gets a <see cref="System.String"/> that represents the current <see cref="LineByPassPoint"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            return string.IsNullOrEmpty(Ident) ? MasterID : Ident;
        }

        #endregion
    }
}
