/*
 * Chooses the six makeup codes for one fix from a navaid subtype and a few flags, then turns each
 * chosen description into its domain code through FixMakeupDomains. The first constructor makes
 * its choices with the private Logic helpers. The second copies the descriptions from a
 * FixMakeupOverrides object. In both constructors every description is used as a dictionary key,
 * so one missing from its domain makes a KeyNotFoundException escape the constructor.
 */
namespace ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX
{
    internal class FixMakeupRow
    {
        /// <summary>
        /// These descriptions are dictionary keys, so they must match the coded value names in the
        /// symbology domains exactly, including case.
        /// </summary>
        private const string m_c_sColorBlack = "Black";
        private const string m_c_sColorBrown = "Brown";
        private const string m_c_sColorBlue = "Blue";
        private const string m_c_sFacilityBoatNone = "No Facility Boat";
        private const string m_c_sDMENone = "No DME Boat";
        private const string m_c_sDMEBoatBelowRight = "DME Boat Bottom Right";
        private const string m_c_sBearingNone = "No Bearing";
        private const string m_c_sBearingNormal = "Bearing";
        private const string m_c_sBearingInverse = "Inverse Bearing";
        private const string m_c_sFacilityArrowNone = "No Facility Arrow";
        private const string m_c_sFacilityArrowRight = "Facility Arrow Right";
        private const string m_c_sFacilityArrowLeft = "Facility Arrow Left";
        private const string m_c_sSymbolOnAirway = "No Symbol";
        private const string m_c_sSymbolArrowEnd = "Arrow End";
        private const string m_c_sSymbolArrowStart = "Arrow Start";
        private const string m_c_sSymbolDME = "No Arrowhead";
        private const string m_c_sSymbolILS = "ILS Medium";
        private const string m_c_sSymbolILSBackCourse = "Back Course Medium";
        /// <summary>
        /// Navaid subtype codes compared against iNavaidSubtype. A subtype a helper does not test
        /// for falls to that helper's final branch.
        /// </summary>
        private const int m_c_iNDB = 3;
        private const int m_c_iNDBDME = 4;
        private const int m_c_iDME = 5;
        private const int m_c_iVOR = 7;
        private const int m_c_iVORTAC = 8;
        private const int m_c_iTacan = 9;
        private const int m_c_iILS = 14;

        public object SymbolCode { get; private set; }
        public object BearingCode { get; private set; }
        public object FacilityArrowCode { get; private set; }
        public object FacilityBoatCode { get; private set; }
        public object DMECode { get; private set; }
        public object ColorCode { get; private set; }

        /// <summary>
        /// The constructor for all of the computations of the fix makeup process.
        /// </summary>
        public FixMakeupRow(int iNavaidSubtype, bool bDistHorzPopulated, bool bOnRoute, bool bBackCourse, FixMakeupDomains oDomains, bool bIsRNavHoldingPattern)
        {
            // Each code is chosen as a description first and then mapped to its domain value. A
            // description absent from the domain throws KeyNotFoundException.
            SymbolCode = oDomains.Symbol[SymbolLogic(iNavaidSubtype, bDistHorzPopulated, bOnRoute, bBackCourse)];
            BearingCode = oDomains.Bearing[BearingLogic(iNavaidSubtype, bOnRoute)];
            FacilityArrowCode = oDomains.FacilityArrow[FacilityArrowLogic(iNavaidSubtype, bDistHorzPopulated, bOnRoute)];
            FacilityBoatCode = oDomains.FacilityBoat[m_c_sFacilityBoatNone]; // Always set to No Facility Boat.
            // The distance flag alone selects the DME boat: populated gives the bottom-right boat,
            // otherwise there is none.
            DMECode = oDomains.DME[bDistHorzPopulated ? m_c_sDMEBoatBelowRight : m_c_sDMENone];
            // RNAV holding patterns are always blue, which takes precedence over the black or
            // brown choice made from the subtype.
            ColorCode = bIsRNavHoldingPattern ? oDomains.Color[m_c_sColorBlue] : ColorLogic(iNavaidSubtype, bOnRoute, oDomains);
        }

        // Overrides the computed fix makeup values with the ones we're passed.
        public FixMakeupRow(FixMakeupDomains oDomains, FixMakeupOverrides oOverrides)
        {
            // Overrides bypass all the computed logic, including the fixed facility boat and the
            // blue RNAV color. Every override string is used directly as a key.
            SymbolCode = oDomains.Symbol[oOverrides.SymbolCode];
            BearingCode = oDomains.Bearing[oOverrides.BearingCode];
            FacilityArrowCode = oDomains.FacilityArrow[oOverrides.FacilityArrowCode];
            FacilityBoatCode = oDomains.FacilityBoat[oOverrides.FacilityBoatCode];
            DMECode = oDomains.DME[oOverrides.DMECode];
            ColorCode = oDomains.Color[oOverrides.ColorCode];
        }

        /// <summary>
        /// Figure out which of the 3 FacilityArrow values we want to use.
        /// </summary>
        private string FacilityArrowLogic(int iNavaidSubtype, bool bDistHorzPopulated, bool bOnRoute)
        {
            // Decision order: off route gives no arrow. On route, an NDB (3) gets the left arrow
            // regardless of distance. Any other on-route navaid gets the right arrow only when no
            // distance is populated. Example: an on-route VOR (7) with no distance returns
            // "Facility Arrow Right". With a distance it returns no arrow, the case where the
            // constructor picks the DME boat.
            if (!bOnRoute)
            {
                return m_c_sFacilityArrowNone;
            }
            else if (iNavaidSubtype == m_c_iNDB)
            {
                return m_c_sFacilityArrowLeft;
            }
            else if (!bDistHorzPopulated)
            {
                return m_c_sFacilityArrowRight;
            }
            else
            { 
                return m_c_sFacilityArrowNone;
            }
        }

        /// <summary>
        /// Figures out which of the 3 bearing values to use.
        /// </summary>
        private string BearingLogic(int iNavaidSubtype, bool bOnRoute)
        {
            // A bearing appears only on off-route fixes. An NDB (3) gets the inverse bearing and
            // every other subtype gets the normal one.
            if (bOnRoute)
            {
                return m_c_sBearingNone;
            }
            else if (iNavaidSubtype == m_c_iNDB)
            {
                return m_c_sBearingInverse;
            }
            else
            {
                return m_c_sBearingNormal;
            }
        }

        /// <summary>
        ///  Figures out which of the values for Symbol to use.
        /// </summary>
        private string SymbolLogic(int iNavaidSubtype, bool bDistHorzPopulated, bool bOnRoute, bool bBackCourse)
        {
            // On-route fixes get no symbol whatever their subtype, so the subtype, distance and
            // back-course inputs only matter off route.
            if (bOnRoute)
            {
                return m_c_sSymbolOnAirway;
            }
            else
            {
                switch (iNavaidSubtype)
                {
                    case m_c_iVOR:
                        // A VOR with a distance uses the no-arrowhead symbol, and without one it
                        // uses the arrow-end symbol.
                        return bDistHorzPopulated ? m_c_sSymbolDME : m_c_sSymbolArrowEnd;
                    case m_c_iNDB:
                        return m_c_sSymbolArrowStart;
                    case m_c_iILS:
                        return bBackCourse ? m_c_sSymbolILSBackCourse : m_c_sSymbolILS;
                    // DME and every subtype not listed, such as 4, 8 or 9, fall to the
                    // no-arrowhead symbol.
                    case m_c_iDME:
                    default:
                        return m_c_sSymbolDME;
                }
            }
        }

        /// <summary>
        /// Figures out whether the Symbol code should be Black or Brown.
        /// </summary>
        private object ColorLogic(int iNavaidSubtype, bool bOnRoute, FixMakeupDomains oDomains)
        {
            bool bIsNDB = iNavaidSubtype == m_c_iNDB;

            // Brown only for an off-route NDB; on-route fixes and all other subtypes are black.
            // Example: subtype 3 off route gives Brown, and subtype 3 on route gives Black.
            return (bOnRoute || !bIsNDB) ?
                oDomains.Color[m_c_sColorBlack] : oDomains.Color[m_c_sColorBrown];
        }
    }
}
