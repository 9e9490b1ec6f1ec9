using System;

using System.Collections.Generic;

using ESRI.ArcGIS.Geodatabase;

using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Aeronautical.Engine.Cartographic
{
    /// <summary>
    /// The ChangeoverPointRow class represent information of a changeover point feature. 
    /// This class has functions of insert and update changeover points.
    /// </summary>
    internal class ChangeoverPointRow
    {
        private Dictionary<string, int> m_oDicATSFields;
        private Dictionary<string, int> m_oDicCOPFields;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeoverPointRow" /> class.
        /// </summary>
        /// <param name="ipRouteFeature">The ATS feature.</param>
        /// <param name="ipRouteCurve">The ATS feature's curve.</param>
        /// <param name="oDicATSFields">The dictionary of ATS field and index.</param>
        /// <param name="oDicCOPFields">The dictionary of changeover field and index.</param>
        /// <param name="dNavaidDistance">The distance between navaids.</param>
        /// <param name="dRatio">The ratio at which the changeover point is constructed along an ATS route.</param>
        public ChangeoverPointRow(IFeature ipRouteFeature, ICurve ipRouteCurve,
            Dictionary<string, int> oDicATSFields, Dictionary<string, int> oDicCOPFields, double dNavaidDistance, double dRatio)
        {
            // The field dictionaries are shared with the caller and map field names to indexes.
            // They must contain every name looked up here and in the insert and update methods,
            // otherwise the lookups throw KeyNotFoundException.
            m_oDicATSFields = oDicATSFields;
            m_oDicCOPFields = oDicCOPFields;

            object oValue = ipRouteFeature.get_Value(oDicATSFields["ENROUTEINFORMATION_ID"]);
            ATSRoute_Id = (oValue == null || oValue == DBNull.Value) ? "" : (string)oValue;

            oValue = ipRouteFeature.get_Value(oDicATSFields["DISTLENCOP_UOM"]);
            // sDistLen is read with an "NM" default but nothing else uses it here, so the unit is
            // not carried onto the changeover point.
            string sDistLen = (oValue == null || oValue == DBNull.Value) ? "NM" : (string)oValue;

            oValue = ipRouteFeature.get_Value(oDicATSFields["COPDIST_VAL"]);
            // A missing distance is stored as -1 rather than null, so Distance2_Val becomes the
            // navaid distance plus one. For example, with a navaid distance of 80 and no value,
            // Distance1_Val is -1 and Distance2_Val is 81.
            double dCOPVal = (oValue == null || oValue == DBNull.Value) ? -1 : (double)oValue;
            Distance1_Val = dCOPVal;
            // The two distances always add up to dNavaidDistance. For example, if the navaids are
            // 120 apart and the value is 45, the second distance is 75.
            Distance2_Val = dNavaidDistance - dCOPVal;

            this.Geometry = CreateChangeoverPointGeometry(ipRouteCurve, dRatio);

            oValue = ipRouteFeature.get_Value(oDicATSFields["TRUETRACK_VAL"]);
            CartoAngle_Val = (oValue == null || oValue == DBNull.Value) ? 0 : (double)oValue;

            // The GFID is generated as an uppercase braced GUID for each new row. UpdateChangeover
            // never writes it, so an existing feature keeps its stored GFID.
            GFID = "{" + System.Guid.NewGuid().ToString().ToUpper() + "}";
        }

        #region Fields
        /// <summary>
        /// Gets the GFID.
        /// </summary>
        private string GFID { get; set; }

        /// <summary>
        /// Gets the angle for symbology to reference.
        /// </summary>
        public double CartoAngle_Val { get; private set; }

        /// <summary>
        /// Gets the first distance value.
        /// </summary>
        public double Distance1_Val { get; private set; }

        /// <summary>
        /// Gets the second distance value.
        /// </summary>
        public double Distance2_Val { get; private set; }

        /// <summary>
        /// Gets the related ATS route id.
        /// </summary>
        public string ATSRoute_Id { get; private set; }

        /// <summary>
        /// Gets the geometry of this changeover point.
        /// </summary>

        public IGeometry Geometry { get; private set; }
        #endregion

        #region Public Functions

        /// <summary>
        /// Inserts a changeover feature.
        /// </summary>
        /// <param name="ipInsertCursor">The insert cursor.</param>
        /// <param name="ipFeatureBuffer">The feature buffer.</param>
        /// <returns>The OID of the changeover feature that was inserted.</returns>
        public int InsertChangeover(IFeatureCursor ipInsertCursor, IFeatureBuffer ipFeatureBuffer)
        {
            ipFeatureBuffer.Shape = this.Geometry;

            ipFeatureBuffer.set_Value(m_oDicCOPFields["CARTOANGLE_VAL"], CartoAngle_Val);
            ipFeatureBuffer.set_Value(m_oDicCOPFields["DISTANCE1_VAL"], Distance1_Val);
            ipFeatureBuffer.set_Value(m_oDicCOPFields["DISTANCE2_VAL"], Distance2_Val);
            ipFeatureBuffer.set_Value(m_oDicCOPFields["ATSROUTE_ID"], ATSRoute_Id);
            ipFeatureBuffer.set_Value(m_oDicCOPFields["GFID"], GFID);

            // The insert cursor returns the OID as an object, and the cast assumes it is an int.
            return (int)ipInsertCursor.InsertFeature(ipFeatureBuffer);
        }

        /// <summary>
        /// Updates a changeover feature.
        /// </summary>
        /// <param name="ipUpdateCursor">The update cursor.</param>
        /// <param name="ipFeature">The changeover feature.</param>
        public void UpdateChangeover(IFeatureCursor ipUpdateCursor, IFeature ipFeature)
        {
            ipFeature.Shape = this.Geometry;

            ipFeature.set_Value(m_oDicCOPFields["CARTOANGLE_VAL"], CartoAngle_Val);
            ipFeature.set_Value(m_oDicCOPFields["DISTANCE1_VAL"], Distance1_Val);
            ipFeature.set_Value(m_oDicCOPFields["DISTANCE2_VAL"], Distance2_Val);
            ipFeature.set_Value(m_oDicCOPFields["ATSROUTE_ID"], ATSRoute_Id);

            // Only the shape and the four value fields are written. The GFID field is left as it
            // was on the stored feature.
            ipUpdateCursor.UpdateFeature(ipFeature);
        }
        #endregion

        #region Private Functions

        /// <summary>
        /// Creates a changeover point geometry.
        /// </summary>
        /// <param name="ipCurve">The ATS route curve.</param>
        /// <param name="dRatio">The ratio at which the changeover point is constructed along an ATS route.</param>
        /// <returns>A changeover point geometry.</returns>
        private IPoint CreateChangeoverPointGeometry(ICurve ipCurve, double dRatio)
        {
            IConstructPoint ipConstructPoint = new PointClass();
            // The final argument true makes dRatio a fraction of the curve length, so 0.5 places
            // the point at mid-length. Because esriNoExtension is used, a ratio outside 0 to 1 is
            // clamped to the nearest curve end rather than extending past it.
            ipConstructPoint.ConstructAlong(ipCurve, esriSegmentExtension.esriNoExtension, dRatio, true);

            return ipConstructPoint as IPoint;
        }
        #endregion
    }
}
