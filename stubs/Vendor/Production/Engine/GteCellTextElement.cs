// Stand-in for the vendor's GteCellTextElement coclass interface ("new GteCellTextElement()" makes a GteCellTextElementClass).
using System.Runtime.InteropServices;

namespace ESRI.Production.Engine
{
    [ComImport, Guid("D5E95E26-6BB1-406B-ADCA-F516639CACB9"), CoClass(typeof(GteCellTextElementClass))]
    public interface GteCellTextElement : IGteCellTextElement
    {
    }
}
