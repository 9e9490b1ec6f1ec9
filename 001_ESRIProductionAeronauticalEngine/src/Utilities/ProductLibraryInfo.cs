/*
 * Declares two field-only structs: a 3D point tagged with a polygon ID, and per-map extraction
 * settings.
 */
using System.Collections.Generic;
using ESRI.ArcGIS.Geometry;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    public struct OISJSONPoint
    {
        public double X;
        public double Y;
        public double Z;
        public double PolygonID;
    }

    /// <summary>
    /// Because this is a struct, a copy duplicates the fields but still shares the same dictionary,
    /// geometry and spatial reference objects.
    /// </summary>
    public struct ProductLibraryInfo
    {
        public string MapID;
        public Dictionary<string, IPLTSSQLStatement> ExtractionQueryDictionary;
        public double Rotation;
        public double ReferenceScale;
        public IGeometry AOIGeometry;
        public bool UseGeographicExtent;
        public ISpatialReference SpatialReference;
    }
}
