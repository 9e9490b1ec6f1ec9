namespace ESRI.Production.Aeronautical.Engine.GARMETIX.VFR
{
    /// <summary>
    /// The names of the aeronautical feature classes and tables the corridor flares are built from.
    /// </summary>
    internal static class AeroFeatureNames
    {
        public const string ATSRoute = "ATSRoute";
        public const string AirspaceArea = "AirspaceArea";
        public const string DesigPoint_NavaidAssoc = "DesigPoint_NavaidAssoc";
        public const string DesignatedPoint = "DesignatedPoint";
        public const string NavaidSystem = "NavaidSystem";
    }
}
