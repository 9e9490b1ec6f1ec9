// Stand-in for the vendor framework's DisplayUtilities: colours and simple symbols built on the host's display
// stand-ins; symbol bitmaps are not drawn.
using ESRI.ArcGIS.Display;

namespace ESRI.Production.Engine
{
    public static class DisplayUtilities
    {
        public static IRgbColor Color_BuildRGB(int iRed, int iGreen, int iBlue)
        {
            IRgbColor ipColor = new RgbColorClass();
            ipColor.Red = iRed;
            ipColor.Green = iGreen;
            ipColor.Blue = iBlue;
            return ipColor;
        }

        public static ICmykColor Color_BuildCMYK(int iCyan, int iMagenta, int iYellow, int iBlack)
        {
            ICmykColor ipColor = new CmykColorClass();
            ipColor.Cyan = iCyan;
            ipColor.Magenta = iMagenta;
            ipColor.Yellow = iYellow;
            ipColor.Black = iBlack;
            return ipColor;
        }

        /// <summary>A colour that draws nothing (transparent).</summary>
        public static IColor Color_BuildNullColor()
        {
            IColor ipColor = new RgbColorClass();
            ipColor.NullColor = true;
            return ipColor;
        }

        public static ISimpleLineSymbol Symbol_BuildLineSymbol(double dWidth, esriSimpleLineStyle eStyle, int iRed, int iGreen, int iBlue)
        {
            ISimpleLineSymbol ipSymbol = new SimpleLineSymbolClass();
            ipSymbol.Style = eStyle;
            ipSymbol.Width = dWidth;
            ipSymbol.Color = Color_BuildRGB(iRed, iGreen, iBlue);
            return ipSymbol;
        }

        public static ISimpleFillSymbol Symbol_BuildFillSymbol(ILineSymbol ipOutline, esriSimpleFillStyle eStyle, int iRed, int iGreen, int iBlue)
        {
            ISimpleFillSymbol ipSymbol = new SimpleFillSymbolClass();
            ipSymbol.Style = eStyle;
            ipSymbol.Outline = ipOutline;
            ipSymbol.Color = Color_BuildRGB(iRed, iGreen, iBlue);
            return ipSymbol;
        }

        public static ISimpleMarkerSymbol Symbol_BuildMarkerSymbol(double dSize, esriSimpleMarkerStyle eStyle, int iRed, int iGreen, int iBlue)
        {
            ISimpleMarkerSymbol ipSymbol = new SimpleMarkerSymbolClass();
            ipSymbol.Style = eStyle;
            ipSymbol.Size = dSize;
            ipSymbol.Color = Color_BuildRGB(iRed, iGreen, iBlue);
            return ipSymbol;
        }

        /// <summary>The handle of a bitmap of the symbol; nothing is drawn, so no bitmap is made (0).</summary>
        public static int Symbol_GetBitmap(ISymbol ipSymbol, int iHeight, int iWidth)
        {
            return 0;
        }
    }
}
