namespace ESRI.Production.Nautical.GTE
{
    /// <summary>
    /// How a graphic-table scale bar is laid out: across the page, or upright with its labels on
    /// the left or on the right.
    /// </summary>
    public enum GTEScaleBarAlignment
    {
        Horizontal = 0,
        VerticalLeft = 1,
        VerticalRight = 2
    }
}
