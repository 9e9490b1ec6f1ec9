/*
 * Reads one obstacle feature's attributes and converts its accuracy, height and elevation values
 * to metres. It computes the obstacle top as elevation plus height, flags whether that top reaches
 * a given surface elevation, and projects the feature's point into the supplied spatial reference.
 * All of this work happens once, in the constructor, which fills properties with private setters.
 * ToJSONArray and ToJSONObject then write the same fields, rounded to the configured precision.
 * Field positions come from a caller-supplied dictionary keyed by field name, so every key the
 * constructor reads must be present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.esriSystem;


namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    #region Obstacle Point

    public class ObstaclePoint
    {

        #region Properties

        public string Type_Code { get; private set; }

        public double HorizontalAccuracy { get; private set; }

        public double VerticalAccuracy { get; private set; }

        public double Height { get; private set; }

        public double NormalDistance { get; private set; }

        public double Offset { get; private set; }

        public double Elevation_FromData { get; private set; }

        public double GNDElevation { get; private set; }

        public double Z { get; private set; }

        public bool Penetrates { get; private set; }

        public OISJSONPoint Point { get; private set; }

        #endregion

        /// <summary>
        /// Number of decimals passed to each AddDoubleEx call; the constructor always overwrites it
        /// with its precision argument.
        /// </summary>
        private int m_iDoublePrecision = 4;

        /// <summary>
        /// The field index dictionary must hold TYPE_CODE, HORIZACC_VAL, HORIZACC_UOM, VERTACC_VAL,
        /// VERTACC_UOM, DISTVERT_UOM, HEIGHT_VAL and ELEV_VAL, or the indexer throws
        /// KeyNotFoundException. dOISElevation is used only to set Penetrates and is not stored.
        /// </summary>
        public ObstaclePoint(IFeature ipObstacleFeature, Dictionary<string, int> ipFieldIndices, double dblNormalDistance, double dOffset, double dGNDElevation, double dOISElevation, Dictionary<string, string> ipObstacleTypeDictionary, ISpatialReference ipWGS84SpatialReference, int precision = 4)
        {
            this.m_iDoublePrecision = precision;

            #region Type Code

            // For a null field, GetValue tries to cast the boxed -1 to string, which throws inside
            // its try and yields null, so the type falls through to Unknown.
            string sTypeCode = GetValue<string>(ipObstacleFeature, ipFieldIndices["TYPE_CODE"], -1);

            // The raw code is mapped to its display value through the supplied dictionary; empty
            // or unmapped codes become Unknown.
            if (!string.IsNullOrEmpty(sTypeCode) && ipObstacleTypeDictionary.ContainsKey(sTypeCode))
            {
                this.Type_Code = ipObstacleTypeDictionary[sTypeCode];
            }
            else
            {
                this.Type_Code = "Unknown";
            }

            #endregion

            #region Horizontal Accuracy

            // The default 0 is a boxed int, so unboxing it as double throws and GetValue returns
            // default(double), which is still 0. A stored value that is not boxed as double also
            // comes back as 0.
            double dHorizontalAccuracy = GetValue<double>(ipObstacleFeature, ipFieldIndices["HORIZACC_VAL"], 0);
            string sHorizontalAccUOM = GetValue<string>(ipObstacleFeature, ipFieldIndices["HORIZACC_UOM"], "M");

            // For example, 10 with unit FT becomes 3.048.
            this.HorizontalAccuracy = GetAccuracyInM(dHorizontalAccuracy, sHorizontalAccUOM);

            #endregion

            #region Vertical Accuracy

            double dVerticalAccuracy = GetValue<double>(ipObstacleFeature, ipFieldIndices["VERTACC_VAL"], 0);
            string sVerticalAccUOM = GetValue<string>(ipObstacleFeature, ipFieldIndices["VERTACC_UOM"], "M");

            this.VerticalAccuracy = GetAccuracyInM(dVerticalAccuracy, sVerticalAccUOM);
            #endregion

            #region Height and Elevation

            //QC UOM only use one UOM
            string sDistanceUOM = GetValue<string>(ipObstacleFeature, ipFieldIndices["DISTVERT_UOM"], "M");

            // Height and elevation share the single DISTVERT_UOM unit.
            double dHeight = GetValue<double>(ipObstacleFeature, ipFieldIndices["HEIGHT_VAL"], 0);
            double dHeightInM = GetAccuracyInM(dHeight, sDistanceUOM);

            double dElevation = GetValue<double>(ipObstacleFeature, ipFieldIndices["ELEV_VAL"], 0);
            double dElevationInM = GetAccuracyInM(dElevation, sDistanceUOM);

            this.Height = dHeightInM;
            this.Elevation_FromData = dElevationInM;

            #endregion

            #region Point

            this.GNDElevation = dGNDElevation;

            this.NormalDistance = dblNormalDistance;
            this.Offset = dOffset;

            // Z is the obstacle top in metres. For example, an elevation of 100 FT and a height of
            // 50 FT give 30.48 + 15.24 = 45.72.
            this.Z = this.Elevation_FromData + this.Height;

            // The comparison is inclusive, so a top exactly equal to dOISElevation counts as
            // penetrating. dOISElevation is compared as passed, with no unit conversion.
            this.Penetrates = this.Z >= dOISElevation;

            // If the shape is not a point, the cast yields null and the Clone call below throws
            // NullReferenceException.
            IPoint ipOriginalpoint = ipObstacleFeature.ShapeCopy as IPoint;
            IPoint ipProjectedPoint = (ipOriginalpoint as IClone).Clone() as IPoint;

            // Project changes the cloned point in place, so X and Y below are in the supplied
            // spatial reference.
            ipProjectedPoint.Project(ipWGS84SpatialReference);

            // The fourth value is NormalDistance, so the point's PolygonID holds that distance.
            this.Point = GetJSONPoint(ipProjectedPoint.X, ipProjectedPoint.Y, this.Z, this.NormalDistance);



            #endregion

        }

        /// <summary>
        /// Get Obstacle point x,y,z,polygon id
        /// </summary>
        private OISJSONPoint GetJSONPoint(double dblX, double dblY, double dblZ, double dPolygonID)
        {
            return new OISJSONPoint { X = dblX, Y = dblY, Z = dblZ, PolygonID = dPolygonID };
        }

        /// <summary>
        /// The unit is upper-cased before matching, so ft and Ft both convert. Any other unit,
        /// including M, returns the value unchanged. A null unit makes ToUpper throw.
        /// </summary>
        private double GetAccuracyInM(double dHAcc, string sHorizontalAccUOM)
        {
            double dZ = dHAcc;

            switch (sHorizontalAccUOM.ToUpper())
            {
                case "FT":
                    dZ = dHAcc * 0.3048;
                    break;
                case "KM":
                    dZ = dHAcc * 1000;
                    break;
            }

            return dZ;
        }

        /// <summary>
        /// Gets a Cast-safe value from an IRow's Values collection.
        /// </summary>
        /// <typeparam name="T">Type to cast to.</typeparam>
        /// <param name="ipRow">Row that contains values.</param>
        /// <param name="iIndex">Index of the desired value.</param>
        /// <param name="oDefault">If value is null or cannot be cast, returns this. Default is null.</param>
        /// <returns>Cast-safe value.</returns>
        private static T GetValue<T>(IRow ipRow, int iIndex, object oDefault = null)
        {
            object oVal = ipRow.Value[iIndex];

            try
            {
                // Unboxing needs the exact stored type, so oDefault must already be a T. Any
                // failed cast is swallowed and default(T) is returned.
                return (oVal == null || oVal == DBNull.Value) ? (oDefault == null ? default(T) : (T)oDefault) : (T)oVal;
            }
            catch { }

            return default(T);
        }

        /// <summary>
        /// Wraps one object holding every field in a single-element array.
        /// </summary>
        public IJSONArray ToJSONArray()
        {
            IJSONArray m_oObstacleArray = new JSONArrayClass();
            IJSONObject oObstacleStats = new JSONObjectClass();

            oObstacleStats.AddString("Type_Code", this.Type_Code);
            oObstacleStats.AddDoubleEx("HACCM", this.HorizontalAccuracy, this.m_iDoublePrecision);
            oObstacleStats.AddDoubleEx("VACCM", this.VerticalAccuracy, this.m_iDoublePrecision);
            oObstacleStats.AddDoubleEx("Height", this.Height, this.m_iDoublePrecision);
            oObstacleStats.AddDoubleEx("Elev", this.Elevation_FromData, this.m_iDoublePrecision);
            oObstacleStats.AddDoubleEx("GNDElev", this.GNDElevation, this.m_iDoublePrecision);
            oObstacleStats.AddDoubleEx("NormalDist", this.NormalDistance, this.m_iDoublePrecision);
            oObstacleStats.AddDoubleEx("Offset", this.Offset, this.m_iDoublePrecision);
            oObstacleStats.AddDoubleEx("ZVM", this.Z, this.m_iDoublePrecision);
            oObstacleStats.AddDoubleEx("X", this.Point.X, this.m_iDoublePrecision);
            oObstacleStats.AddDoubleEx("Y", this.Point.Y, this.m_iDoublePrecision);
            // ZVMC adds height to the ground elevation passed in, while ZVM above uses the
            // elevation read from the feature.
            oObstacleStats.AddDoubleEx("ZVMC", this.GNDElevation + this.Height, this.m_iDoublePrecision);
            oObstacleStats.AddBoolean("Penetrates", this.Penetrates);

            m_oObstacleArray.AddJSONObject(oObstacleStats);

            return m_oObstacleArray;
        }

        /// <summary>
        /// Writes the same keys as ToJSONArray but returns the object itself. The array it fills is
        /// not returned.
        /// </summary>
        public IJSONObject ToJSONObject()
        {
            IJSONArray m_oObstacleArray = new JSONArrayClass();
            IJSONObject oObstacleStats = new JSONObjectClass();

            oObstacleStats.AddString("Type_Code", this.Type_Code);
            oObstacleStats.AddDoubleEx("HACCM", this.HorizontalAccuracy, this.m_iDoublePrecision);
            oObstacleStats.AddDoubleEx("VACCM", this.VerticalAccuracy, this.m_iDoublePrecision);
            oObstacleStats.AddDoubleEx("Height", this.Height, this.m_iDoublePrecision);
            oObstacleStats.AddDoubleEx("Elev", this.Elevation_FromData, this.m_iDoublePrecision);
            oObstacleStats.AddDoubleEx("GNDElev", this.GNDElevation, this.m_iDoublePrecision);
            oObstacleStats.AddDoubleEx("NormalDist", this.NormalDistance, this.m_iDoublePrecision);
            oObstacleStats.AddDoubleEx("Offset", this.Offset, this.m_iDoublePrecision);
            oObstacleStats.AddDoubleEx("ZVM", this.Z, this.m_iDoublePrecision);
            oObstacleStats.AddDoubleEx("X", this.Point.X, this.m_iDoublePrecision);
            oObstacleStats.AddDoubleEx("Y", this.Point.Y, this.m_iDoublePrecision);
            oObstacleStats.AddDoubleEx("ZVMC", this.GNDElevation + this.Height, this.m_iDoublePrecision);
            oObstacleStats.AddBoolean("Penetrates", this.Penetrates);

            m_oObstacleArray.AddJSONObject(oObstacleStats);

            return oObstacleStats;
        }

        /// <summary>
        /// Writes X, Y, Z and PolygonID in that order as a flat numeric array, each rounded to the
        /// configured precision.
        /// </summary>
        private IJSONArray GetOISPointJSONArray(OISJSONPoint oPoint)
        {
            IJSONArray m_oOISArray = new JSONArrayClass();

            m_oOISArray.AddDoubleEx(oPoint.X, this.m_iDoublePrecision);
            m_oOISArray.AddDoubleEx(oPoint.Y, this.m_iDoublePrecision);
            m_oOISArray.AddDoubleEx(oPoint.Z, this.m_iDoublePrecision);
            m_oOISArray.AddDoubleEx(oPoint.PolygonID, this.m_iDoublePrecision);

            return m_oOISArray;
        }
    }

    #endregion

}
