using ESRI.ArcGIS.Geometry;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aeronautical.Engine.Cartographic
{
  /// <summary>
  /// Contains properties for a map
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  internal sealed class MapProperties
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="MapProperties"/> class.
    /// </summary>
    public MapProperties() : this(null, 0, esriUnits.esriInches) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="MapProperties"/> class.
    /// </summary>
    /// <param name="ipSpatialReference">The spatial reference.</param>
    /// <param name="dScale">The map scale.</param>
    public MapProperties(ISpatialReference ipSpatialReference, double dScale) : this(ipSpatialReference, dScale, esriUnits.esriInches) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="MapProperties"/> class.
    /// </summary>
    /// <param name="ipSpatialReference">The spatial reference.</param>
    /// <param name="dScale">The map scale.</param>
    /// <param name="eUnits">The map units.</param>
    public MapProperties(ISpatialReference ipSpatialReference, double dScale, esriUnits eUnits)
    {
      // The parameterless constructor passes a null spatial reference and a scale of 0, so callers
      // must set both before relying on them; the units default to inches.
      MapSpatialReference = ipSpatialReference;
      // The scale is stored as given, with no check for zero or negative values.
      MapScale = dScale;
      MapUnits = eUnits;
    }

    /// <summary>
    /// Gets or sets the spatial reference.
    /// </summary>
    /// <value>The spatial reference.</value>
    public ISpatialReference MapSpatialReference { get; set; }
    /// <summary>
    /// Gets or sets the map scale.
    /// </summary>
    /// <value>The map scale.</value>
    public double MapScale { get; set; }
    /// <summary>
    /// Gets or sets the map units.
    /// </summary>
    /// <value>The map units.</value>
    public esriUnits MapUnits { get; set; }
  }
}
