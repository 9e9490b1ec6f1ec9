// Stand-in for the control suite's AllowAddNew enumeration (grid).
namespace Infragistics.Win.UltraWinGrid
{
    public enum AllowAddNew
    {
        Default,
        No,
        Yes,
        TemplateOnTop
    }
}
