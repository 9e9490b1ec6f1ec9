/*
 * Declares COM-visible minima table settings: a width paired with an AeroSizeType, size units, and
 * default border and text symbols; no height is configured.
 */
using System;
using ESRI.ArcGIS.Display;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("158159D6-C285-4920-BA89-86E8B6F6B3F1"), ComVisible(true)]
    public interface IMinimaTableSettings
    {
        AeroSizeType WidthSizeType { get; set; }
        double Width { get; set; }

        ILineSymbol DefaultBorderSymbol { get; set; }
        ITextSymbol DefaultTextSymbol { get; set; }
        aeroElementLinearUnits SizeUnits { get; set; }

    }
}
