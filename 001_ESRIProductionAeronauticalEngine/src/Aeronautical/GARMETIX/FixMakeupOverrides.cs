/*
 * Holds six makeup descriptions chosen by the caller, one per domain, which FixMakeupRow's second
 * constructor uses in place of its computed choices. Each string must match a description in the
 * corresponding FixMakeupDomains dictionary, or the lookup there throws.
 */
namespace ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX
{
    public class FixMakeupOverrides
    {
        public string SymbolCode { get; private set; }
        public string BearingCode { get; private set; }
        public string FacilityArrowCode { get; private set; }
        public string FacilityBoatCode { get; private set; }
        public string DMECode { get; private set; }
        public string ColorCode { get; private set; }

        public FixMakeupOverrides(string sSymbolCode, string sBearingCode, string sFacilityArrowCode,
            string sFacilityBoatCode, string sDMECode, string sColorCode)
        {
            SymbolCode = sSymbolCode;
            BearingCode = sBearingCode;
            FacilityArrowCode = sFacilityArrowCode;
            FacilityBoatCode = sFacilityBoatCode;
            DMECode = sDMECode;
            ColorCode = sColorCode;
        }
    }
}
