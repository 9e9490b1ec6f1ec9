namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// What <see cref="IParentFinder.GetParent"/> found for a child row.
    /// </summary>
    public enum pltsParentFinderResult
    {
        NoParents = 0,
        OneParent = 1,
        MultipleParents = 2,
        ExceptionThrown = 3
    }
}
