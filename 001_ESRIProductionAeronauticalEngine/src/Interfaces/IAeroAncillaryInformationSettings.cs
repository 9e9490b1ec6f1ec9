/*
 * Declares the COM-visible settings of an ancillary information element: its width and size units,
 * the order of navaid components, and the border and text symbols for its parts.
 */
using System.Collections.Generic;
using ESRI.ArcGIS.Display;
using System.Runtime.InteropServices;
using ESRI.Production.Aeronautical.Engine.Elements;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    /// <summary>
    /// InterfaceIsIUnknown exposes the interface to COM without IDispatch, so late-bound clients
    /// cannot call its members by name.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("DFA65867-E591-4BEA-A8A4-31967DE55F3D"), ComVisible(true)]
    public interface IAeroAncillaryInformationSettings
    {
        double Width { get; set; }
        List<IAeroAncillaryNavaidComponentOrder> NavaidComponentOrder { get; set; }

        ILineSymbol DefaultBorderSymbol { get; set; }
        ITextSymbol DefaultTextSymbol { get; set; }
        ITextSymbol AirportTextSymbol { get; set; }
        ITextSymbol RunwayTextSymbol { get; set; }
        ITextSymbol ServicingCityTextSymbol { get; set; }
        aeroElementLinearUnits SizeUnits { get; set; }
    }
}
