// Stand-in for the host's GraphicAttributeTextType coclass (display): the text type of a graphic attribute.
namespace ESRI.ArcGIS.Display
{
    [System.Runtime.InteropServices.Guid("48D509AD-EDA5-4E12-939D-6C7B96DDA3C3")]
    public class GraphicAttributeTextTypeClass : IGraphicAttributeType
    {
    }
}
