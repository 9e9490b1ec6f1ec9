// Stand-in for the vendor framework's MathUtilities: angle conversions.
using System;

namespace ESRI.Production.Engine
{
    public static class MathUtilities
    {
        public static double DegreesToRadians(double dDegrees) { return dDegrees * Math.PI / 180.0; }
        public static double RadiansToDegrees(double dRadians) { return dRadians * 180.0 / Math.PI; }
    }
}
