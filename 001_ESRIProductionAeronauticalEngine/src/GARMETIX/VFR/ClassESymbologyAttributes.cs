namespace ESRI.Production.Aeronautical.Engine.GARMETIX.VFR
{
    /// <summary>
    /// The line symbol and the left and right labels of a Class E airspace boundary line (a value,
    /// filled field by field).
    /// </summary>
    internal struct ClassESymbologyAttributes
    {
        public string LineSymbol;
        public string LeftLabel;
        public string RightLabel;
    }
}
