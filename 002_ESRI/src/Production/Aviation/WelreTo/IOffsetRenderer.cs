/*
 * COM interface for an offset renderer built on a map, a fixed feature layer and a unique value
 * renderer. It is tuned by a coincidental search distance, an offset distance, an offset search
 * distance and an offset field that may be updated. QueryDrawCache returns a dictionary for a
 * search geometry, UpdateFeatureCache takes an object ID and a point, and ResetFeatureCache takes
 * no arguments.
 */
using System;
using System.Collections.Generic;
using Collections = System.Collections;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aviation.WelreTo
{
  [Guid("F9E6EB6F-72DF-4E04-BF1B-EA6B3D1B6105")]
  [ComVisible(true)]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  public interface IOffsetRenderer
  {
    #region properties
    IMap Map { get; set; }
    IFeatureLayer FixedLayer { get; set; }
    double CoincidentalSearchDistance { get; set; }
    double OffsetDistance { get; set; }
    double OffsetSearchDistance { get; set; }
    IUniqueValueRenderer UniqueValueRenderer { get; set; }
    string OffsetField { get; set; }
    bool UpdateOffsetField { get; set; }
    #endregion properties

    #region methods
    Collections.IDictionary QueryDrawCache(IGeometry SearchGeoemetry);
    bool UpdateFeatureCache(int OID, IPoint pPoint);
    #endregion methods

    #region properties
    /// <summary>
    /// This is an IUnknown-based COM interface, so member order sets the vtable slots; moving
    /// members between regions breaks binary clients.
    /// </summary>
    bool PropertyPageToggle { get; set; }
    #endregion properties

    #region methods
    void ResetFeatureCache();
    #endregion methods

    #region properties
    bool SaveGeometryField { get; set; }
    #endregion properties
  }
}
