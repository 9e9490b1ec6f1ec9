namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The kind of S-57 exchange file an export writes; it decides the file's extension.
    /// </summary>
    public enum pltsS57DatasetType
    {
        none = 0,
        newDataset = 1,
        update = 2,
        reiss = 3,
        rep = 4,
        cancel = 5
    }
}
