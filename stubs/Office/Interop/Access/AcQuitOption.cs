// Stand-in for Office Access interop's quit options.
namespace Microsoft.Office.Interop.Access
{
    public enum AcQuitOption
    {
        acQuitSaveAll = 1
    }
}
