// Stand-in for Office Access interop's object types.
namespace Microsoft.Office.Interop.Access
{
    public enum AcObjectType
    {
        acTable = 0
    }
}
