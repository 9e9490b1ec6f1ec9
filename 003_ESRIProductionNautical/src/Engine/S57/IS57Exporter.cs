using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// S-57 exchange file naming of the nautical engine.
    /// </summary>
    [Guid("6B88A8E8-FBDD-482A-873C-91313CE1BAF7")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IS57Exporter
    {
        string CreateS57FileName(pltsS57DatasetType eDatasetType, int iFileNumber, string sBaseDataSetName);
    }
}
