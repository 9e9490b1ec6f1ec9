namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The kind of a feature collection, as stored in the collections table.
    /// </summary>
    public enum pltsCollectionType
    {
        pltsUnk = 0,
        pltsCollectionTypeUnknown = pltsUnk,
        pltsCollectionAggregation = 1,
        pltsCollectionTypeAggregation = pltsCollectionAggregation,
        pltsCollectionAssociation = 2,
        pltsCollectionTypeAssociation = pltsCollectionAssociation,
        pltsSpatial = 3,
        pltsEmergencyCollectionType = 4
    }
}
