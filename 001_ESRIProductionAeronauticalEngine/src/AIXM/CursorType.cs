namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The kind of write cursor a table writer opens for a message.
    /// </summary>
    internal enum CursorType
    {
        Update,
        Snapshot,
        BaselineAsUpdate,
        AIXM51Update,
        AIXM51Insert
    }
}
