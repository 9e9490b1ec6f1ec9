namespace ESRI.Production.Aeronautical.Engine.GARMETIX.VFR
{
    /// <summary>
    /// The line symbol and the left and right labels of a Class E airspace boundary line.
    /// </summary>
    internal class ClassESymbologyAttributes
    {
        public string LineSymbol { get; set; }
        public string LeftLabel { get; set; }
        public string RightLabel { get; set; }
    }
}
