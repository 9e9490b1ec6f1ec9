/*
 * Declares COM-visible settings for a pilot briefing bar: a width and a height, each paired with
 * an AeroSizeType saying how that number is read, plus size units and default border and text
 * symbols.
 */
using System;
using ESRI.ArcGIS.Display;
using System.Runtime.InteropServices;

namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0B75E796-8F86-44EC-A536-C2662051CF84"), ComVisible(true)]
    public interface IAeroPilotBriefingBarSettings
    {
        AeroSizeType WidthSizeType { get; set; }
        double Width { get; set; }

        AeroSizeType HeightSizeType { get; set; }
        double Height { get; set; }

        ILineSymbol DefaultBorderSymbol{get;set;}
        ITextSymbol DefaultTextSymbol{get;set;}
        aeroElementLinearUnits SizeUnits { get; set; }

    }
}
