namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// How a feature of a message is applied to the geodatabase.
    /// </summary>
    internal enum UpdateType
    {
        New,
        Changed,
        Withdrawn,
        Snapshot,
        Update,
        // The features of a snapshot count as unchanged.
        Unchanged = Snapshot
    }
}
