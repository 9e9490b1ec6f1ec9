using System.Globalization;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Names S-57 exchange files: the cell's base name and, as extension, the number of the file
    /// (000 for a base cell, the update number for an update, reissue or cancellation).
    /// </summary>
    [ComVisible(true), Guid("876AC451-1E2E-4E67-95FD-AE920A223164"), ClassInterface(ClassInterfaceType.None)]
    public class S57ExporterClass : IS57Exporter
    {
        public string CreateS57FileName(pltsS57DatasetType eDatasetType, int iFileNumber, string sBaseDataSetName)
        {
            return sBaseDataSetName + "." + iFileNumber.ToString("D3", CultureInfo.InvariantCulture);
        }
    }
}
