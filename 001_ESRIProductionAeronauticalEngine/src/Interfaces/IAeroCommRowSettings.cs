/*
 * Declares the COM-visible layout settings of a communication row element: its size and units,
 * orientation, service order, and its border and frequency text symbols.
 */
using System.Collections.Generic;
using ESRI.ArcGIS.Display;
using System.Runtime.InteropServices;
using ESRI.Production.Aeronautical.Engine.Elements;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    /// <summary>
    /// Declared IUnknown-only, so COM reaches it through its vtable and not through IDispatch.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("125ACA10-41CA-488C-995F-090E08A52435"), ComVisible(true)]
    public interface IAeroCommRowSettings
    {
        double Width { get; set; }
        double Height { get; set; }
        AeroCommRowOrientation Orientation { get; set; }
        List<IAeroCommRowServiceDomain> ServiceOrder { get; set; }

        ILineSymbol DefaultBorderSymbol { get; set; }
        ILineSymbol BoldBorderSymbol { get; set; }
        ITextSymbol FrequencyTextSymbol { get; set; }
        aeroElementLinearUnits SizeUnits { get; set; }
    }
}
