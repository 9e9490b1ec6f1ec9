namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// How a dictionary entry's text is matched: exactly, as text within, with wildcards, or as a
    /// regular expression.
    /// </summary>
    public enum pltsRegularExpressionMatchType
    {
        pltsExactMatch,
        pltsTextMatch,
        pltsWildcardMatch,
        pltsRegularExpresstion
    }
}
