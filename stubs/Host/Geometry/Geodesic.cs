// Stand-in helper for the host's projection engine: geodesic distance/azimuth (inverse) and destination (direct)
// on a spheroid, by Vincenty's formulas (a sphere when the flattening is zero). Angles in radians.
using System;

namespace ESRI.ArcGIS.Geometry
{
    internal static class Geodesic
    {
        internal static void Inverse(double a, double f, double lat1, double lon1, double lat2, double lon2, out double distance, out double azimuth)
        {
            if (lat1 == lat2 && lon1 == lon2)
            {
                distance = 0;
                azimuth = 0;
                return;
            }
            double b = a * (1 - f);
            double L = lon2 - lon1;
            double U1 = Math.Atan((1 - f) * Math.Tan(lat1)), U2 = Math.Atan((1 - f) * Math.Tan(lat2));
            double sinU1 = Math.Sin(U1), cosU1 = Math.Cos(U1), sinU2 = Math.Sin(U2), cosU2 = Math.Cos(U2);
            double lambda = L, lambdaP, sinSigma, cosSigma, sigma, sinAlpha, cos2Alpha, cos2SigmaM;
            int iter = 0;
            do
            {
                double sinLambda = Math.Sin(lambda), cosLambda = Math.Cos(lambda);
                sinSigma = Math.Sqrt(Sq(cosU2 * sinLambda) + Sq(cosU1 * sinU2 - sinU1 * cosU2 * cosLambda));
                if (sinSigma == 0)
                {
                    distance = 0;
                    azimuth = 0;
                    return;
                }
                cosSigma = sinU1 * sinU2 + cosU1 * cosU2 * cosLambda;
                sigma = Math.Atan2(sinSigma, cosSigma);
                sinAlpha = cosU1 * cosU2 * sinLambda / sinSigma;
                cos2Alpha = 1 - sinAlpha * sinAlpha;
                cos2SigmaM = cos2Alpha != 0 ? cosSigma - 2 * sinU1 * sinU2 / cos2Alpha : 0;
                double C = f / 16 * cos2Alpha * (4 + f * (4 - 3 * cos2Alpha));
                lambdaP = lambda;
                lambda = L + (1 - C) * f * sinAlpha * (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));
            }
            while (Math.Abs(lambda - lambdaP) > 1e-12 && ++iter < 200);
            double uSq = cos2Alpha * (a * a - b * b) / (b * b);
            double A = 1 + uSq / 16384 * (4096 + uSq * (-768 + uSq * (320 - 175 * uSq)));
            double B = uSq / 1024 * (256 + uSq * (-128 + uSq * (74 - 47 * uSq)));
            double deltaSigma = B * sinSigma * (cos2SigmaM + B / 4 * (cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)
                - B / 6 * cos2SigmaM * (-3 + 4 * sinSigma * sinSigma) * (-3 + 4 * cos2SigmaM * cos2SigmaM)));
            distance = b * A * (sigma - deltaSigma);
            azimuth = Math.Atan2(cosU2 * Math.Sin(lambda), cosU1 * sinU2 - sinU1 * cosU2 * Math.Cos(lambda));
        }

        internal static void Direct(double a, double f, double lat1, double lon1, double azimuth, double distance, out double lat2, out double lon2)
        {
            double b = a * (1 - f);
            double sinAlpha1 = Math.Sin(azimuth), cosAlpha1 = Math.Cos(azimuth);
            double tanU1 = (1 - f) * Math.Tan(lat1), cosU1 = 1 / Math.Sqrt(1 + tanU1 * tanU1), sinU1 = tanU1 * cosU1;
            double sigma1 = Math.Atan2(tanU1, cosAlpha1);
            double sinAlpha = cosU1 * sinAlpha1, cos2Alpha = 1 - sinAlpha * sinAlpha;
            double uSq = cos2Alpha * (a * a - b * b) / (b * b);
            double A = 1 + uSq / 16384 * (4096 + uSq * (-768 + uSq * (320 - 175 * uSq)));
            double B = uSq / 1024 * (256 + uSq * (-128 + uSq * (74 - 47 * uSq)));
            double sigma = distance / (b * A), sigmaP, cos2SigmaM, sinSigma, cosSigma;
            int iter = 0;
            do
            {
                cos2SigmaM = Math.Cos(2 * sigma1 + sigma);
                sinSigma = Math.Sin(sigma);
                cosSigma = Math.Cos(sigma);
                double deltaSigma = B * sinSigma * (cos2SigmaM + B / 4 * (cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)
                    - B / 6 * cos2SigmaM * (-3 + 4 * sinSigma * sinSigma) * (-3 + 4 * cos2SigmaM * cos2SigmaM)));
                sigmaP = sigma;
                sigma = distance / (b * A) + deltaSigma;
            }
            while (Math.Abs(sigma - sigmaP) > 1e-12 && ++iter < 200);
            double tmp = sinU1 * sinSigma - cosU1 * cosSigma * cosAlpha1;
            lat2 = Math.Atan2(sinU1 * cosSigma + cosU1 * sinSigma * cosAlpha1, (1 - f) * Math.Sqrt(sinAlpha * sinAlpha + tmp * tmp));
            double lambda = Math.Atan2(sinSigma * sinAlpha1, cosU1 * cosSigma - sinU1 * sinSigma * cosAlpha1);
            double C = f / 16 * cos2Alpha * (4 + f * (4 - 3 * cos2Alpha));
            double L = lambda - (1 - C) * f * sinAlpha * (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));
            lon2 = lon1 + L;
            while (lon2 > Math.PI)
                lon2 -= 2 * Math.PI;
            while (lon2 < -Math.PI)
                lon2 += 2 * Math.PI;
        }

        private static double Sq(double v)
        {
            return v * v;
        }
    }
}
