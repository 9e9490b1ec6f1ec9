using ESRI.ArcGIS.Display;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// A chart indicator layout element: an arrow with text pointing to an adjoining chart.
    /// </summary>
    [ComVisible(true)]
    [Guid("5ECEFC6A-8D60-4E78-A4C9-BC77E7178AE5")]
    public interface IChartIndicator
    {
        IFillSymbol FillSymbol { get; set; }
        int Orientation { get; set; }
        ITextSymbol TextSymbol { get; set; }
        string Text { get; set; }
    }
}
