// Stand-in for the host's RepresentationRule coclass (display): an empty representation rule.
namespace ESRI.ArcGIS.Display
{
    [System.Runtime.InteropServices.Guid("E84D49EC-F84C-482D-96B3-55E313DE341A")]
    public class RepresentationRuleClass : IRepresentationRule
    {
    }
}
