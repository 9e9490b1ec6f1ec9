using System.Runtime.InteropServices;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Aeronautical.Desktop.Utilities;
using ESRI.Production.Engine;

namespace ESRI.Production.Aeronautical.Desktop
{
    /// <summary>
    /// The settings of an aeronautical scale bar; a clone copies the symbols too, so that changing
    /// a clone's symbols leaves the original as it was.
    /// </summary>
    [ComVisible(true)]
    [Guid("0D4257D9-F04C-4912-B302-2C1D750396A9")]
    [ClassInterface(ClassInterfaceType.None)]
    public class AeroScaleBarSettings : IAeroScaleBarSettings
    {
        public AeroScaleBarSettings()
        {
            NumberOfDivisions = 5;
            DivisionValue = 10;
            LetterATextSymbol = BuildLetterSymbol(esriTextHorizontalAlignment.esriTHARight);
            LetterARightTextSymbol = BuildLetterSymbol(esriTextHorizontalAlignment.esriTHALeft);
        }

        /// <summary>The number of divisions of the bar.</summary>
        public double NumberOfDivisions { get; set; }

        /// <summary>The length of one division, in nautical miles.</summary>
        public double DivisionValue { get; set; }

        /// <summary>The symbol of the letter at the left end of the bar.</summary>
        public ITextSymbol LetterATextSymbol { get; set; }

        /// <summary>The symbol of the letter at the right end of the bar.</summary>
        public ITextSymbol LetterARightTextSymbol { get; set; }

        public IAeroScaleBarSettings Clone()
        {
            AeroScaleBarSettings oClone = new AeroScaleBarSettings();
            oClone.NumberOfDivisions = NumberOfDivisions;
            oClone.DivisionValue = DivisionValue;
            oClone.LetterATextSymbol = (LetterATextSymbol as IClone).Clone() as ITextSymbol;
            oClone.LetterARightTextSymbol = (LetterARightTextSymbol as IClone).Clone() as ITextSymbol;
            return oClone;
        }

        private static ITextSymbol BuildLetterSymbol(esriTextHorizontalAlignment eAlignment)
        {
            stdole.IFontDisp ipFont = new stdole.StdFontClass() as stdole.IFontDisp;
            ipFont.Name = AeroDesktopUtilities.GetDefaultFontName("Arial");
            ipFont.Size = 12;
            ITextSymbol ipTextSymbol = new TextSymbolClass();
            ipTextSymbol.Font = ipFont;
            ipTextSymbol.Size = 12;
            ipTextSymbol.Color = DisplayUtilities.Color_BuildCMYK(0, 0, 0, 100);
            ipTextSymbol.HorizontalAlignment = eAlignment;
            ipTextSymbol.VerticalAlignment = esriTextVerticalAlignment.esriTVABottom;
            return ipTextSymbol;
        }
    }
}
