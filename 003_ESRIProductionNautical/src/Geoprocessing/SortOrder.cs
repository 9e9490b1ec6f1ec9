namespace ESRI.Production.Nautical.Geoprocessing
{
    /// <summary>
    /// The order in which the hydro point thinner keeps soundings: Descending is deep-biased.
    /// </summary>
    public enum SortOrder
    {
        Ascending,
        Descending
    }
}
