using System;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;

namespace ESRI.Production.Aeronautical.Desktop.Utilities
{
    /// <summary>
    /// Desktop helpers of the aeronautical elements.
    /// </summary>
    public static class AeroDesktopUtilities
    {
        /// <summary>
        /// The font the elements are drawn with: the one asked for when it is installed, else the system's
        /// default font, so that a chart element never names a font the machine lacks.
        /// </summary>
        public static string GetDefaultFontName(string sPreferredFontName)
        {
            try
            {
                using (InstalledFontCollection fonts = new InstalledFontCollection())
                {
                    if (!string.IsNullOrEmpty(sPreferredFontName) &&
                        fonts.Families.Any(f => string.Equals(f.Name, sPreferredFontName, StringComparison.OrdinalIgnoreCase)))
                        return sPreferredFontName;
                }
            }
            catch (Exception ex)
            {
                ESRI.Production.Engine.ExceptionHandler.HandleException(typeof(AeroDesktopUtilities).Namespace, ex);
            }
            return SystemFonts.DefaultFont.Name;
        }
    }
}
