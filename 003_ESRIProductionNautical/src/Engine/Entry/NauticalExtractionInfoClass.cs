/*
 * A COM-creatable holder that pairs a class version dataset relationship with its extraction SQL
 * statement and the ID of the instance it serves.
 */
using System.Runtime.InteropServices;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    [ComVisible(true), Guid("4BF662BF-9813-4212-8D13-BCC925602F87"), ClassInterface(ClassInterfaceType.None)]
    public class NauticalExtractionInfoClass : INauticalExtractionInfo
    {
        public IPCatClassVersionDatasetRelationship CVDR { get; set; }
        public IPLTSSQLStatement SQLStatement { get; set; }
        public string InstanceID { get; set; }
    }
}
