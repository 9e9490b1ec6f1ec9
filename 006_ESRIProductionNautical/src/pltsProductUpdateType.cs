namespace ESRI.Production.Nautical
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Values are fixed by the native type library, so the member order here does not matter, but
    /// changing a number breaks the match with the COM side.
    /// </summary>
    [Guid("AD413161-DDEB-449C-9EDE-4B19CF47A965")]
    public enum pltsProductUpdateType
    {
        pltsPUTAll = 0,
        pltsPUTCancel = 2,
        pltsPUTOldest = 1,
        pltsProductUpdateTypeAll = pltsPUTAll,
        pltsProductUpdateTypeOldest = pltsPUTOldest,
        pltsProductUpdateTypeNone = pltsPUTCancel
    }
}
