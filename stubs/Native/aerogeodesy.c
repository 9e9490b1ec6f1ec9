/* Stand-in for the host's projection engine geodesic functions (pe.dll: pe_geodesic_distance,
   pe_geodesic_coordinate) and for the CompSys geodesic library (radm32.dll): geodesics on the
   ellipsoid by Vincenty's direct and inverse solutions, and the intersections built on them.
   Angles are in radians, distances in meters. CompSys longitudes are positive west. */
#include <math.h>

#define WGS84_A 6378137.0
#define WGS84_F (1.0 / 298.257223563)

static double normalize_pi(double x)
{
    while (x > M_PI) x -= 2.0 * M_PI;
    while (x < -M_PI) x += 2.0 * M_PI;
    return x;
}

static double normalize_2pi(double x)
{
    while (x >= 2.0 * M_PI) x -= 2.0 * M_PI;
    while (x < 0.0) x += 2.0 * M_PI;
    return x;
}

/* Direct problem: from (lat1, lon1) along azimuth az12 for distance s (s may be negative). */
static void direct(double a, double f, double lat1, double lon1, double az12, double s,
                   double *lat2, double *lon2, double *az21)
{
    if (s < 0.0) { s = -s; az12 += M_PI; }
    double b = a * (1.0 - f);
    double sa = sin(az12), ca = cos(az12);
    double tanU1 = (1.0 - f) * tan(lat1);
    double cosU1 = 1.0 / sqrt(1.0 + tanU1 * tanU1), sinU1 = tanU1 * cosU1;
    double sigma1 = atan2(tanU1, ca);
    double sinAlpha = cosU1 * sa;
    double cos2Alpha = 1.0 - sinAlpha * sinAlpha;
    double u2 = cos2Alpha * (a * a - b * b) / (b * b);
    double A = 1.0 + u2 / 16384.0 * (4096.0 + u2 * (-768.0 + u2 * (320.0 - 175.0 * u2)));
    double B = u2 / 1024.0 * (256.0 + u2 * (-128.0 + u2 * (74.0 - 47.0 * u2)));
    double sigma = s / (b * A), sigmaP, cos2SigmaM, sinSigma, cosSigma;
    int i = 0;
    do {
        cos2SigmaM = cos(2.0 * sigma1 + sigma);
        sinSigma = sin(sigma); cosSigma = cos(sigma);
        double dSigma = B * sinSigma * (cos2SigmaM + B / 4.0 * (cosSigma * (-1.0 + 2.0 * cos2SigmaM * cos2SigmaM)
            - B / 6.0 * cos2SigmaM * (-3.0 + 4.0 * sinSigma * sinSigma) * (-3.0 + 4.0 * cos2SigmaM * cos2SigmaM)));
        sigmaP = sigma;
        sigma = s / (b * A) + dSigma;
    } while (fabs(sigma - sigmaP) > 1e-12 && ++i < 200);
    cos2SigmaM = cos(2.0 * sigma1 + sigma);
    sinSigma = sin(sigma); cosSigma = cos(sigma);
    double tmp = sinU1 * sinSigma - cosU1 * cosSigma * ca;
    *lat2 = atan2(sinU1 * cosSigma + cosU1 * sinSigma * ca, (1.0 - f) * sqrt(sinAlpha * sinAlpha + tmp * tmp));
    double lambda = atan2(sinSigma * sa, cosU1 * cosSigma - sinU1 * sinSigma * ca);
    double C = f / 16.0 * cos2Alpha * (4.0 + f * (4.0 - 3.0 * cos2Alpha));
    double L = lambda - (1.0 - C) * f * sinAlpha * (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1.0 + 2.0 * cos2SigmaM * cos2SigmaM)));
    *lon2 = normalize_pi(lon1 + L);
    /* forward azimuth at point 2, turned round for the azimuth from 2 back to 1 */
    *az21 = normalize_2pi(atan2(sinAlpha, -tmp) + M_PI);
}

/* Inverse problem: distance and azimuths between two points. Returns 0 when it converged. */
static int inverse(double a, double f, double lat1, double lon1, double lat2, double lon2,
                   double *s, double *az12, double *az21)
{
    double b = a * (1.0 - f);
    double L = normalize_pi(lon2 - lon1);
    double U1 = atan((1.0 - f) * tan(lat1)), U2 = atan((1.0 - f) * tan(lat2));
    double sinU1 = sin(U1), cosU1 = cos(U1), sinU2 = sin(U2), cosU2 = cos(U2);
    double lambda = L, lambdaP, sinSigma = 0, cosSigma = 0, sigma = 0, sinAlpha, cos2Alpha = 0, cos2SigmaM = 0;
    double sinLambda, cosLambda;
    int i = 0;
    if (fabs(lat1 - lat2) < 1e-15 && fabs(L) < 1e-15) { *s = 0.0; *az12 = 0.0; *az21 = 0.0; return 0; }
    do {
        sinLambda = sin(lambda); cosLambda = cos(lambda);
        double t1 = cosU2 * sinLambda, t2 = cosU1 * sinU2 - sinU1 * cosU2 * cosLambda;
        sinSigma = sqrt(t1 * t1 + t2 * t2);
        if (sinSigma == 0.0) { *s = 0.0; *az12 = 0.0; *az21 = 0.0; return 0; }
        cosSigma = sinU1 * sinU2 + cosU1 * cosU2 * cosLambda;
        sigma = atan2(sinSigma, cosSigma);
        sinAlpha = cosU1 * cosU2 * sinLambda / sinSigma;
        cos2Alpha = 1.0 - sinAlpha * sinAlpha;
        cos2SigmaM = cos2Alpha != 0.0 ? cosSigma - 2.0 * sinU1 * sinU2 / cos2Alpha : 0.0;
        double C = f / 16.0 * cos2Alpha * (4.0 + f * (4.0 - 3.0 * cos2Alpha));
        lambdaP = lambda;
        lambda = L + (1.0 - C) * f * sinAlpha * (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1.0 + 2.0 * cos2SigmaM * cos2SigmaM)));
    } while (fabs(lambda - lambdaP) > 1e-12 && ++i < 200);
    double u2 = cos2Alpha * (a * a - b * b) / (b * b);
    double A = 1.0 + u2 / 16384.0 * (4096.0 + u2 * (-768.0 + u2 * (320.0 - 175.0 * u2)));
    double B = u2 / 1024.0 * (256.0 + u2 * (-128.0 + u2 * (74.0 - 47.0 * u2)));
    double dSigma = B * sinSigma * (cos2SigmaM + B / 4.0 * (cosSigma * (-1.0 + 2.0 * cos2SigmaM * cos2SigmaM)
        - B / 6.0 * cos2SigmaM * (-3.0 + 4.0 * sinSigma * sinSigma) * (-3.0 + 4.0 * cos2SigmaM * cos2SigmaM)));
    *s = b * A * (sigma - dSigma);
    sinLambda = sin(lambda); cosLambda = cos(lambda);
    *az12 = normalize_2pi(atan2(cosU2 * sinLambda, cosU1 * sinU2 - sinU1 * cosU2 * cosLambda));
    *az21 = normalize_2pi(atan2(cosU1 * sinLambda, -sinU1 * cosU2 + cosU1 * sinU2 * cosLambda) + M_PI);
    return i < 200 ? 0 : 1;
}

/* Offset (east, north) in meters of point 2 seen from point 1. */
static void offset(double lat1, double lon1, double lat2, double lon2, double *dx, double *dy)
{
    double s, az12, az21;
    inverse(WGS84_A, WGS84_F, lat1, lon1, lat2, lon2, &s, &az12, &az21);
    *dx = s * sin(az12);
    *dy = s * cos(az12);
}

static double distance(double lat1, double lon1, double lat2, double lon2)
{
    double s, az12, az21;
    inverse(WGS84_A, WGS84_F, lat1, lon1, lat2, lon2, &s, &az12, &az21);
    return s;
}

static void along(double lat1, double lon1, double az, double s, double *lat2, double *lon2)
{
    double az21;
    direct(WGS84_A, WGS84_F, lat1, lon1, az, s, lat2, lon2, &az21);
}

/* Intersection of the geodesic from 1 at az13 and the geodesic from 2 at az23: the distances s1
   and s2 along them are solved by Newton's method from the plane solution. Returns 0 on success. */
static int azimuth_intersection(double lat1, double lon1, double az13, double lat2, double lon2, double az23,
                                double *lat3, double *lon3, double *s1, double *s2)
{
    double px, py;
    offset(lat1, lon1, lat2, lon2, &px, &py);
    double u1x = sin(az13), u1y = cos(az13), u2x = sin(az23), u2y = cos(az23);
    double det = u1x * (-u2y) - u1y * (-u2x);
    if (fabs(det) < 1e-12) return 1;
    /* s1 * u1 - s2 * u2 = p */
    *s1 = (px * (-u2y) - py * (-u2x)) / det;
    *s2 = (u1x * py - u1y * px) / det;
    for (int i = 0; i < 50; i++) {
        double la, lo, lb, lob, fx, fy;
        along(lat1, lon1, az13, *s1, &la, &lo);
        along(lat2, lon2, az23, *s2, &lb, &lob);
        offset(la, lo, lb, lob, &fx, &fy);
        if (fx * fx + fy * fy < 1e-8) break;
        double h = 1.0, la1, lo1, lb1, lob1, gx1, gy1, gx2, gy2;
        along(lat1, lon1, az13, *s1 + h, &la1, &lo1);
        offset(la1, lo1, lb, lob, &gx1, &gy1);
        along(lat2, lon2, az23, *s2 + h, &lb1, &lob1);
        offset(la, lo, lb1, lob1, &gx2, &gy2);
        double j11 = (gx1 - fx) / h, j21 = (gy1 - fy) / h, j12 = (gx2 - fx) / h, j22 = (gy2 - fy) / h;
        double d = j11 * j22 - j12 * j21;
        if (fabs(d) < 1e-15) return 1;
        *s1 -= (fx * j22 - fy * j12) / d;
        *s2 -= (j11 * fy - j21 * fx) / d;
    }
    along(lat1, lon1, az13, *s1, lat3, lon3);
    return 0;
}

/* Root of g(t) = 0 by the secant method from t0. */
static double circle_root(double clat, double clon, double radius, double lat0, double lon0, double az, double t0)
{
    double t1 = t0 + 1.0, la, lo;
    along(lat0, lon0, az, t0, &la, &lo);
    double g0 = distance(clat, clon, la, lo) - radius;
    for (int i = 0; i < 60; i++) {
        along(lat0, lon0, az, t1, &la, &lo);
        double g1 = distance(clat, clon, la, lo) - radius;
        if (fabs(g1) < 1e-6 || g1 == g0) return t1;
        double t2 = t1 - g1 * (t1 - t0) / (g1 - g0);
        t0 = t1; g0 = g1; t1 = t2;
    }
    return t1;
}

/* ---- projection engine entry points (longitude positive east, lon before lat) ---- */

double pe_geodesic_coordinate(double a, double e2, double lon1, double lat1, double dist, double az12,
                              double *lon2, double *lat2)
{
    double f = 1.0 - sqrt(1.0 - e2), az21;
    direct(a, f, lat1, lon1, az12, dist, lat2, lon2, &az21);
    return 0.0;
}

double pe_geodesic_distance(double a, double e2, double lon1, double lat1, double lon2, double lat2,
                            double *dist, double *az12, double *az21)
{
    double f = 1.0 - sqrt(1.0 - e2);
    inverse(a, f, lat1, lon1, lat2, lon2, dist, az12, az21);
    return *dist;
}

/* ---- CompSys entry points (longitude positive west, ellipsoid code 8 = GRS80/WGS84) ---- */

void dmstof(double degs, double mins, double secs, double *angle)
{
    double sign = (degs < 0.0 || mins < 0.0 || secs < 0.0) ? -1.0 : 1.0;
    *angle = sign * (fabs(degs) + fabs(mins) / 60.0 + fabs(secs) / 3600.0) * M_PI / 180.0;
}

void ftodms(double angle, int *degs, int *mins, double *secs)
{
    double d = fabs(angle) * 180.0 / M_PI;
    int sign = angle < 0.0 ? -1 : 1;
    *degs = (int)d;
    d = (d - *degs) * 60.0;
    *mins = (int)d;
    *secs = (d - *mins) * 60.0;
    *degs *= sign;
}

void forwar(double lat1, double lon1, double *lat2, double *lon2, double az12, double *az21, double dis12, int isphe, int *istat)
{
    double lonE;
    direct(WGS84_A, WGS84_F, lat1, -lon1, az12, dis12, lat2, &lonE, az21);
    *lon2 = -lonE;
    *istat = 0;
}

void invers(double lat1, double lon1, double lat2, double lon2, double *az12, double *az21, double *dis12, int isphe, int *istat)
{
    *istat = inverse(WGS84_A, WGS84_F, lat1, -lon1, lat2, -lon2, dis12, az12, az21);
}

void xbrgbr(double lat1, double lon1, double lat2, double lon2, double *lat3, double *lon3, double az13, double az23,
            double *az31, double *az32, double *dis13, double *dis23, int isphe)
{
    double s1, s2, lonE, az;
    if (azimuth_intersection(lat1, -lon1, az13, lat2, -lon2, az23, lat3, &lonE, &s1, &s2) != 0)
        return;
    *lon3 = -lonE;
    inverse(WGS84_A, WGS84_F, *lat3, lonE, lat1, -lon1, dis13, az31, &az);
    inverse(WGS84_A, WGS84_F, *lat3, lonE, lat2, -lon2, dis23, az32, &az);
}

/* Intersection of segment 1-2 with segment 3-4; istat1/istat2 are 0 when the point lies within
   the first/second segment, 1 when on its extension, 2 when the lines do not meet. */
void segseg(double lat1, double lon1, double lat2, double lon2, double lat3, double lon3, double lat4, double lon4,
            double *lat5, double *lon5, int isphe, int *istat1, int *istat2)
{
    double s12, az12, az21, s34, az34, az43, s1, s2, lonE;
    inverse(WGS84_A, WGS84_F, lat1, -lon1, lat2, -lon2, &s12, &az12, &az21);
    inverse(WGS84_A, WGS84_F, lat3, -lon3, lat4, -lon4, &s34, &az34, &az43);
    if (azimuth_intersection(lat1, -lon1, az12, lat3, -lon3, az34, lat5, &lonE, &s1, &s2) != 0) {
        *istat1 = 2; *istat2 = 2;
        return;
    }
    *lon5 = -lonE;
    *istat1 = (s1 >= -1e-3 && s1 <= s12 + 1e-3) ? 0 : 1;
    *istat2 = (s2 >= -1e-3 && s2 <= s34 + 1e-3) ? 0 : 1;
}

/* Point at distance dis13 from 1 along the geodesic from 1 to 2. */
void segdis(double lat1, double lon1, double lat2, double lon2, double *lat3, double *lon3, double dis13, int isphe, int *istat1, int istat2)
{
    double s12, az12, az21, lonE;
    inverse(WGS84_A, WGS84_F, lat1, -lon1, lat2, -lon2, &s12, &az12, &az21);
    along(lat1, -lon1, az12, dis13, lat3, &lonE);
    *lon3 = -lonE;
    *istat1 = (dis13 >= 0.0 && dis13 <= s12) ? 0 : 1;
}

/* Intersection of the circle of the given radius around 1 with the geodesic from 2 at az23;
   intsw is 0 when they do not meet. */
void cirbrg(double lat1, double lon1, double lat2, double lon2, double *lat3, double *lon3, double *lat4, double *lon4,
            double az23, double radius, int isphe, int ier, double discv, int *intsw)
{
    double cx, cy, lonE;
    offset(lat2, -lon2, lat1, -lon1, &cx, &cy);
    double ux = sin(az23), uy = cos(az23);
    double t = cx * ux + cy * uy;
    double perp2 = cx * cx + cy * cy - t * t;
    if (perp2 > radius * radius) { *intsw = 0; return; }
    double h = sqrt(radius * radius - perp2);
    double ta = circle_root(lat1, -lon1, radius, lat2, -lon2, az23, t - h);
    double tb = circle_root(lat1, -lon1, radius, lat2, -lon2, az23, t + h);
    along(lat2, -lon2, az23, ta, lat3, &lonE); *lon3 = -lonE;
    along(lat2, -lon2, az23, tb, lat4, &lonE); *lon4 = -lonE;
    *intsw = 1;
}

/* Intersections of the circles of radius rad1 around 1 and rad2 around 2: istat1 is 3 for two
   points, 2 for one (tangent), 1 for none. */
void circir(double lat1, double lon1, double lat2, double lon2, double *lat3, double *lon3, double *lat4, double *lon4,
            double rad1, double rad2, int isphe, int *istat1, int *istat2)
{
    double px, py, lonE;
    offset(lat1, -lon1, lat2, -lon2, &px, &py);
    double d = sqrt(px * px + py * py);
    *istat2 = 0;
    if (d == 0.0) { *istat1 = 1; return; }
    double a = (rad1 * rad1 - rad2 * rad2 + d * d) / (2.0 * d);
    double h2 = rad1 * rad1 - a * a;
    if (h2 < -1e-6 * rad1 * rad1) { *istat1 = 1; return; }
    double h = h2 > 0.0 ? sqrt(h2) : 0.0;
    double base = atan2(px, py), off = atan2(h, a);
    double azs[2] = { base - off, base + off };
    for (int k = 0; k < 2; k++) {
        /* The point is at rad1 from 1 along azimuth az; az is solved by the secant method so the
           point is at rad2 from 2. */
        double az0 = azs[k], az1 = az0 + 1e-6, la, lo;
        along(lat1, -lon1, az0, rad1, &la, &lo);
        double g0 = distance(lat2, -lon2, la, lo) - rad2;
        for (int i = 0; i < 60 && h > 0.0; i++) {
            along(lat1, -lon1, az1, rad1, &la, &lo);
            double g1 = distance(lat2, -lon2, la, lo) - rad2;
            if (fabs(g1) < 1e-6 || g1 == g0) break;
            double az2 = az1 - g1 * (az1 - az0) / (g1 - g0);
            az0 = az1; g0 = g1; az1 = az2;
        }
        along(lat1, -lon1, h > 0.0 ? az1 : az0, rad1, &la, &lonE);
        if (k == 0) { *lat3 = la; *lon3 = -lonE; } else { *lat4 = la; *lon4 = -lonE; }
    }
    *istat1 = h > 0.0 ? 3 : 2;
}

/* Intersection of segment 1-2 with the geodesic from 3 at az34. */
void xsgbr(double lat1, double lon1, double lat2, double lon2, double lat3, double lon3, double az34,
           double *lat4, double *lon4, int *istatus, int isphe)
{
    double s12, az12, az21, s1, s2, lonE;
    inverse(WGS84_A, WGS84_F, lat1, -lon1, lat2, -lon2, &s12, &az12, &az21);
    if (azimuth_intersection(lat1, -lon1, az12, lat3, -lon3, az34, lat4, &lonE, &s1, &s2) != 0) {
        *istatus = 2;
        return;
    }
    *lon4 = -lonE;
    *istatus = (s1 >= -1e-3 && s1 <= s12 + 1e-3) ? 0 : 1;
}
