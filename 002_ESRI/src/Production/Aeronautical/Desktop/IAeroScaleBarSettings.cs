using System.Runtime.InteropServices;
using ESRI.ArcGIS.Display;

namespace ESRI.Production.Aeronautical.Desktop
{
    /// <summary>
    /// The settings an aeronautical scale bar is built from: its divisions (in nautical miles) and
    /// the symbols of the letter drawn at its left and right ends.
    /// </summary>
    [ComVisible(true)]
    [Guid("D80B8BBA-10B6-421B-9ED7-EC4AA378D03A")]
    public interface IAeroScaleBarSettings
    {
        double NumberOfDivisions { get; set; }
        double DivisionValue { get; set; }
        ITextSymbol LetterATextSymbol { get; set; }
        ITextSymbol LetterARightTextSymbol { get; set; }
        IAeroScaleBarSettings Clone();
    }
}
