// Stand-in for Office Access interop's DoCmd object: every call fails, as no Access engine is available.
namespace Microsoft.Office.Interop.Access
{
    /// <summary>
    /// Each method throws a COMException, where Access's DoCmd transfers or deletes objects.
    /// </summary>
    public class DoCmd
    {
        public void TransferDatabase(AcDataTransferType TransferType, string DatabaseType, string DatabaseName, AcObjectType ObjectType, string Source, string Destination)
        {
            throw AccessNotAvailable.Error("DoCmd.TransferDatabase");
        }

        public void TransferDatabase(AcDataTransferType TransferType, string DatabaseType, string DatabaseName, AcObjectType ObjectType, string Source, string Destination, bool StructureOnly)
        {
            throw AccessNotAvailable.Error("DoCmd.TransferDatabase");
        }

        public void DeleteObject(AcObjectType ObjectType, string ObjectName)
        {
            throw AccessNotAvailable.Error("DoCmd.DeleteObject");
        }
    }
}
