// Stand-in for Office Access interop's data transfer types.
namespace Microsoft.Office.Interop.Access
{
    public enum AcDataTransferType
    {
        acImport = 0
    }
}
