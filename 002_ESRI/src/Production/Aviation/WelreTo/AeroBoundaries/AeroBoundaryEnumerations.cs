using System;

namespace ESRI.Production.Aviation.WelreTo.AeroBoundaries
{
    /// <summary>
    /// Supported ADIZ types for airspace boundaries
    /// </summary>
    public enum AirBoundaryADIZ
    {
        None = 0,
        Internal = 1,
        External = 2,
        /// <summary>
        /// Double is 5, not 3, so it is not Internal (1) and External (2) combined bitwise.
        /// </summary>
        Double = 5
    }
    /// <summary>
    /// Supported merge types for airspace boundaries
    /// </summary>
    public enum AirBoundaryMerge
    {
        MergeAll = 0,
        NoMerge = 1,
        MergeExcludeAdiz = 2
    }
}
