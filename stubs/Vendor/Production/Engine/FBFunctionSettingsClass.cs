// Stand-in for the vendor's feature builder function settings (what the feature builder host hands a function's
// Execute): the spatial and geometry libraries to run with.
namespace ESRI.Production.Engine
{
    public class FBFunctionSettingsClass : IFBFunctionSettings
    {
        public IFBSpatialLibrary SpatialLibrary { get; set; }

        public IFBGeometryLibrary GeometryLibrary { get; set; }

        public IFBSpatialLibrary GetSpatialLibrary() { return SpatialLibrary; }

        public IFBGeometryLibrary GetGeometryLibrary() { return GeometryLibrary; }
    }
}
