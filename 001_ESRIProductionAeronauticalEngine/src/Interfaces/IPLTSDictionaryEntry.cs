using System;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;


namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    /// <summary>
    ///	An object that may be used to control how text may be replaced to a new value.
    /// </summary>
    [
        Guid("2ba0e333-9ef1-425b-b23b-1b41e3942821"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
    ]
    public interface IPLTSDictionaryEntry
    {
        /// <summary>
        ///	The data value to be found.
        /// </summary>
        [DispId(1)]
        string SearchText { get; set; }

        /// <summary>
        ///	The value of a data that is to replace SearchText. 
        /// </summary>
        [DispId(2)]
        string ReplacementText { get; set; }

        /// <summary>
        ///	The method used for comparing the search text to the provided text.
        /// </summary>
        [DispId(3)]
        pltsRegularExpressionMatchType MatchType { get; set; }

        /// <summary>
        /// The corresponding OID of this object in the Geodatabase table that stored this object. 
        /// </summary>
        [DispId(4)]
        int OID { get; set; }

        /// <summary>
        /// Indicates wether or not this PLTSDictionaryEntry object needs to be updated in the Geodatabase.
        /// </summary>
        [DispId(5)]
        bool DirtyState { get; set; }
    }
}
