using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// One extraction query of a product instance (see INauticalExtractionInfo).
    /// </summary>
    [ComVisible(true), Guid("B93F6A20-5C1E-4D87-8E0A-2F7D9C4E61B5"), ClassInterface(ClassInterfaceType.None)]
    public class NauticalExtractionInfoClass : INauticalExtractionInfo
    {
        public IPCatClassVersionDatasetRelationship CVDR { get; set; }

        public IPLTSSQLStatement SQLStatement { get; set; }

        public string InstanceID { get; set; }
    }
}
