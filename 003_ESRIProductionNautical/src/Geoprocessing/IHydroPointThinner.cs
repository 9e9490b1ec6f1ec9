/*
 * Sets out two ways to thin soundings from feature data. Thinning reads one feature class and
 * writes another, while Thinning_2 reads the features a query filter selects and writes through a
 * feature cursor. The Thin_Engine pair work on IHydroPoint arrays in memory, the first also given
 * a two-dimensional point array.
 */
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Nautical.Geoprocessing
{
    /// <summary>
    /// Thins soundings by depth band and scale.
    /// </summary>
    [Guid("FF7D20C5-DB30-41D7-8C6B-ED59FE5C8573")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IHydroPointThinner
    {
        /// <summary>
        /// Parameters passed by ref, including the arrays, let an implementation replace the
        /// caller's objects.
        /// </summary>
        void Thinning(ref IFeatureClass ipInFeatureClass, ref IFeatureClass ipOutFeatureClass, double iScale, bool bDeepBiased, ref double[] dBandMin, ref double[] dBandRadius);
        void Thinning_2(ref IFeatureClass ipInFeatureClass, ref IQueryFilter ipInQueryFilter, ref IFeatureCursor ipOutFeatureCursor, double iScale, bool bDeepBiased, ref double[] dBandMin, ref double[] dBandRadius);
        void Thin_Engine(ref IHydroPoint[] ipHydroPoints, ref IHydroPoint[,] ipBins, ref double[] dBandMin, ref double[] dBandRadius, bool bDeepBiased);
        void Thin_Engine_2(ref IHydroPoint[] ipHydroPoints, ref double[] dBandMin, ref double[] dBandRadius, bool bDeepBiased);
    }
}
