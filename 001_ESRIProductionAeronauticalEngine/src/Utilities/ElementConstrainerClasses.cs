/*
 * Declares the enums that drive element geometry constraints. They cover which shape of an element
 * is tested, the spatial relation required, how a location is taken along or from a geometry, and
 * the result of applying a constraint.
 */
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    public enum ElementShapeOptionEnum
    {
        Bounds,

        Geometry,

        Outline
    }

    public enum GeometryConstraintEnum
    {
        Crosses,

        Disjoint,

        Equals,

        Offset,

        Overlaps,

        Touches,

        Within,

        Left,

        Right,

        Above,

        Below,

        Custom       
    }

    public enum GeometryConstraintMethodEnum
    {
        DistanceAlong,

        From,

        Nearest,

        RatioAlong,

        To,

        Vertex,

        Centroid,

        Segment
    }

    /// <summary>
    /// Results separate an unchanged shape (AsIs) from a changed one (Modified), and both from
    /// cases where no constraint ran or none could be met.
    /// </summary>
    public enum GeometryConstraintResultEnum
    {
        AsIs,
        
        BadInput,

        ConstraintDisabled,

        Incompatible,

        Modified,

        NoResult,

        NoSolution,

        NotConstrained
    }

}
