/*
 * Helpers for drawing in ArcMap's active view: enumerating style gallery items, converting colours
 * between System.Drawing and ArcObjects, drawing a geometry straight onto the window and clearing
 * it, and measuring screen-pixel distance between map points. ClearScreen and DrawGraphicGeometry
 * both need a document that is an IMxDocument and a screen display that implements
 * IScreenDisplay2.
 */
using System.Collections.Generic;
using System.Drawing;
using System;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geometry;

namespace ESRI.Production.Nautical.Common.Utilities
{
    public static class DisplayUtility
    {
        /// <summary>
        /// Get the specified items in the given style gallery.
        /// </summary>
        /// <param name="styleGallery">The specified style gallery.</param>
        /// <param name="className">The specified class name.</param>
        /// <param name="styleSetName">The specified style set name.</param>
        /// <param name="category">The specified category.</param>
        /// <returns>The item collection.</returns>
        public static IEnumerable<IStyleGalleryItem>
            GetStyleGalleryItem(this IStyleGallery styleGallery, string className, string styleSetName, string category = "")
        {
            // An empty category is passed through to get_Items as given. Items are yielded lazily,
            // so the gallery is queried when enumeration begins.
            var enumStyleGalleryItem = styleGallery.get_Items(className, styleSetName, category);
            enumStyleGalleryItem.Reset();

            IStyleGalleryItem styleGalleryItem;
            while((styleGalleryItem = enumStyleGalleryItem.Next()) != null)
            {
                yield return styleGalleryItem as IStyleGalleryItem;
            }
        }


        /// <summary>
        /// Convert ESRI.ArcGIS.Display.IColor to System.Drawing.Color.
        /// </summary>
        /// <param name="color">The specified ESRI.ArcGIS.Display.IColor value.</param>
        /// <returns>The converted color.</returns>
        public static System.Drawing.Color ConvertToSystemColor(this IColor color)
        {
            // Only the packed RGB value is copied from the input, so the alpha comes from the new
            // RgbColorClass's Transparency, not from the source colour.
            var rgbColor = new RgbColorClass {RGB = color.RGB};
            return System.Drawing.Color.FromArgb(rgbColor.Transparency, rgbColor.Red, rgbColor.Green, rgbColor.Blue);
        }

        /// <summary>
        /// Convert System.Drawing.Color to ESRI.ArcGIS.Display.IColor.
        /// </summary>
        /// <param name="intSystemColor">The integer value of the specified System.Drawing.Color value.</param>
        /// <returns>The converted color.</returns>
        public static IColor ConvertToEsriColor(int intSystemColor, bool useWindowsDithering = true)
        {
            // The int is read as packed ARGB, e.g. 0xFF0000FF gives A=255, R=0, G=0, B=255, and
            // the alpha becomes Transparency.
            Color color = Color.FromArgb(intSystemColor);
            return new RgbColorClass
            {
                Red = color.R,
                Green = color.G,
                Blue = color.B,
                Transparency = color.A,
                UseWindowsDithering = useWindowsDithering
            };
        }

        /// <summary>
        /// Convert System.Drawing.Color to ESRI.ArcGIS.Display.IColor.
        /// </summary>
        /// <param name="color">The specified System.Drawing.Color value.</param>
        /// <returns>The converted color.</returns>
        public static IColor ConvertToEsriColor(this Color color, bool useWindowsDithering = true)
        {
            return ConvertToEsriColor(color.ToArgb(), useWindowsDithering);
        }

        public static void ClearScreen(IApplication application)
        {
            var activeView = (application.Document as IMxDocument).ActiveView;
            if(activeView != null)
            {
                var screenDisplay = activeView.ScreenDisplay as IScreenDisplay2;

                // A null rectangle invalidates the whole window without erasing it, targeting the
                // window itself rather than a cache.
                screenDisplay.Invalidate(null, false, (short) esriScreenCache.esriNoScreenCache);
                // Repainting the window now, then marking every cache valid, restores the cached
                // drawing and removes graphics drawn directly on the window, such as those from
                // DrawGraphicGeometry.
                screenDisplay.UpdateWindow();
                screenDisplay.Validate((short) esriScreenCache.esriAllScreenCaches);
            }
        }

        public static void DrawGraphicGeometry(IApplication application, ISymbol symbol, IGeometry geometry)
        {
            var activeView = (application.Document as IMxDocument).ActiveView;
            if (activeView != null)
            {
                var screenDisplay = activeView.ScreenDisplay as IScreenDisplay2;

                // Drawing goes straight to the window's device context with no cache, so the
                // graphic is not kept by the display and disappears on the next refresh or
                // ClearScreen.
                screenDisplay.StartDrawing(screenDisplay.WindowDC, (short)esriScreenCache.esriNoScreenCache);
                screenDisplay.SetSymbol(symbol);
                // Other geometry types, such as envelopes, draw nothing, but the window is still
                // updated and drawing finished.
                if (geometry is IPoint)
                    screenDisplay.DrawPoint(geometry);
                else if (geometry is IMultipoint)
                    screenDisplay.DrawMultipoint(geometry);
                else if (geometry is IPolyline)
                    screenDisplay.DrawPolyline(geometry);
                else if (geometry is IPolygon)
                    screenDisplay.DrawPolygon(geometry);

                screenDisplay.UpdateWindow();
                screenDisplay.FinishDrawing();
                screenDisplay.Validate((short)esriScreenCache.esriAllScreenCaches);
            }
        }

        /// <summary>
        /// 计算屏幕上两点的距离
        /// </summary>
        public static double GetDistance(this IDisplayTransformation ipDisplayTransformation,
            IPoint mapPoint1, IPoint mapPoint2)
        {
            int intX1, intY1;
            // Both map points are converted to integer device coordinates, so the distance is in
            // screen pixels at the current display scale.
            ipDisplayTransformation.FromMapPoint(mapPoint1, out intX1, out intY1);

            int intX2, intY2;
            ipDisplayTransformation.FromMapPoint(mapPoint2, out intX2, out intY2);

            double dblDx = intX1 - intX2;
            double dblDy = intY1 - intY2;
            // Example: device points (10,20) and (13,24) give dx=-3, dy=-4 and a distance of 5.
            return Math.Sqrt(dblDx*dblDx + dblDy*dblDy);
        }
    }
}
