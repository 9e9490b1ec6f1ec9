using System.Runtime.InteropServices;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The collections of a production database: rows of the collections table, named by their
    /// NOID, whose members are features or other collections.
    /// </summary>
    [Guid("8DC74850-D4C1-4016-8AD7-0D008D9E491E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICollectionsManager
    {
        ICollection CreateCollection(pltsCollectionType eCollectionType);
        void DeleteCollection(string sCollectionName);
        ICollection GetCollection(string sCollectionName);
        IRow GetCollectionRow(string sCollectionName);
        ICursor GetCollectionCursor(string sCollectionName);
    }
}
