// Stand-in for the host's UnitConverter coclass (system library): converts lengths between units
// (decimal degrees at 111319.49079 m a degree, the equatorial degree of WGS 1984).
using System;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.esriSystem
{
    [ComVisible(true), Guid("7B9D1F3A-5C6E-4A82-B4E0-9D1F3A5C7E84")]
    public class UnitConverterClass : IUnitConverter
    {
        public static double Meters(esriUnits u)
        {
            switch (u)
            {
                case esriUnits.esriInches: return 0.0254;
                case esriUnits.esriPoints: return 0.0254 / 72.0;
                case esriUnits.esriFeet: return 0.3048;
                case esriUnits.esriYards: return 0.9144;
                case esriUnits.esriMiles: return 1609.344;
                case esriUnits.esriNauticalMiles: return 1852.0;
                case esriUnits.esriMillimeters: return 0.001;
                case esriUnits.esriCentimeters: return 0.01;
                case esriUnits.esriMeters: return 1.0;
                case esriUnits.esriKilometers: return 1000.0;
                case esriUnits.esriDecimalDegrees: return 111319.49079327357;
                case esriUnits.esriDecimeters: return 0.1;
                default: throw new COMException("Unknown unit: " + u, unchecked((int)0x80070057));
            }
        }

        public double ConvertUnits(double dValue, esriUnits inUnits, esriUnits outUnits)
        {
            if (inUnits == outUnits) return dValue;
            return dValue * Meters(inUnits) / Meters(outUnits);
        }
    }
}
