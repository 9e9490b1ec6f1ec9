// Stand-in for the vendor framework's GeodesyUtilities coclass: angle and distance unit conversions (a degree of arc
// as the length of a degree on the WGS 1984 equator) and angle normalisation.
using System;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Engine
{
    public class GeodesyUtilitiesClass : IGeodesyUtilities
    {
        /// <summary>Meters in one degree of arc on the WGS 1984 equator.</summary>
        internal const double MetersPerDegree = 6378137.0 * Math.PI / 180.0;

        public double ConvertAngle(double dAngle, esriDirectionUnits eFromUnits, esriDirectionUnits eToUnits)
        {
            return dAngle * RadiansPer(eFromUnits) / RadiansPer(eToUnits);
        }

        private static double RadiansPer(esriDirectionUnits eUnits)
        {
            switch (eUnits)
            {
                case esriDirectionUnits.esriDURadians:
                    return 1.0;
                case esriDirectionUnits.esriDUGradians:
                case esriDirectionUnits.esriDUGons:
                    return Math.PI / 200.0;
                default:
                    return Math.PI / 180.0;
            }
        }

        public double ConvertDistance(double dDistance, pltsFBLinearUnits eFromUnits, pltsFBLinearUnits eToUnits)
        {
            return dDistance * MetersPer(eFromUnits) / MetersPer(eToUnits);
        }

        internal static double MetersPer(pltsFBLinearUnits eUnits)
        {
            switch (eUnits)
            {
                case pltsFBLinearUnits.pltsFBLinearUnitsNauticalMiles:
                    return 1852.0;
                case pltsFBLinearUnits.esriFBLUDegrees:
                    return MetersPerDegree;
                default:
                    return 1.0;
            }
        }

        public double NormalizeRadians0To2pi(double dRadians)
        {
            double dTwoPi = 2 * Math.PI;
            double dResult = dRadians % dTwoPi;
            return dResult < 0 ? dResult + dTwoPi : dResult;
        }
    }
}
