using System;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// Reads nautical units from the display names EnumToStringConverterClass gives them and from
    /// the S-57 unit codes (DUNI, HUNI, PUNI), and solutions from their product names. An unknown
    /// name or code gives the unknown unit or solution.
    /// </summary>
    [ComVisible(true), Guid("B5E11A0F-C8F7-4D0E-A18A-7E3677E2242D"), ClassInterface(ClassInterfaceType.None)]
    public class StringToEnumConverterClass : IStringToEnumConverter
    {
        private readonly IEnumToStringConverter m_ipEnumToString = new EnumToStringConverterClass();

        // The S-57 depth units: metres, fathoms and feet, feet, fathoms and fractions.
        private static readonly pltsNauticalUnits[] s_aeDuni = { pltsNauticalUnits.pltsMetres, pltsNauticalUnits.pltsFathoms, pltsNauticalUnits.pltsFeet, pltsNauticalUnits.pltsL_Fathoms };
        // The S-57 height units: metres, feet.
        private static readonly pltsNauticalUnits[] s_aeHuni = { pltsNauticalUnits.pltsMetres, pltsNauticalUnits.pltsFeet };
        // The S-57 positional units in their order (metres, degrees of arc, feet, cables); the
        // millimetre, which has no unit of its own here, is left out.
        private static readonly pltsNauticalUnits[] s_aePuni = { pltsNauticalUnits.pltsL_Metres, pltsNauticalUnits.pltsL_Degrees, pltsNauticalUnits.pltsL_Feet, pltsNauticalUnits.pltsL_Cables };

        public pltsNauticalUnits StringToNauticalUnits(string sUnits)
        {
            foreach (pltsNauticalUnits eUnits in Enum.GetValues(typeof(pltsNauticalUnits)))
            {
                if (string.Equals(m_ipEnumToString.NauticalUnitsToString(eUnits), sUnits, StringComparison.OrdinalIgnoreCase))
                {
                    return eUnits;
                }
            }
            return pltsNauticalUnits.pltsNone;
        }

        public pltsNauticalUnits DuniStringToNauticalUnits(string sCode)
        {
            return FromCode(s_aeDuni, sCode);
        }

        public pltsNauticalUnits HuniStringToNauticalUnits(string sCode)
        {
            return FromCode(s_aeHuni, sCode);
        }

        public pltsNauticalUnits PuniStringToNauticalUnits(string sCode)
        {
            return FromCode(s_aePuni, sCode);
        }

        public pltsSolution StringToSolution(string sSolution)
        {
            foreach (pltsSolution eSolution in Enum.GetValues(typeof(pltsSolution)))
            {
                if (string.Equals(m_ipEnumToString.SolutionToString(eSolution), sSolution, StringComparison.OrdinalIgnoreCase))
                {
                    return eSolution;
                }
            }
            return pltsSolution.pltsUnknown;
        }

        private static pltsNauticalUnits FromCode(pltsNauticalUnits[] aeUnits, string sCode)
        {
            int iCode;
            if (int.TryParse(sCode, out iCode) && iCode >= 1 && iCode <= aeUnits.Length)
            {
                return aeUnits[iCode - 1];
            }
            return pltsNauticalUnits.pltsNone;
        }
    }
}
