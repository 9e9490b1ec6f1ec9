// Stand-in for the vendor framework's UnitsRounder: rounds values by one rounding rule of the rounding tables.
// The rule (PLTS_UCE_ROUNDINGRULES: ROUNDING_RULE_ID, UNITS, PRIMARY_MAPPINGS, SECONDARY_MAPPINGS,
// PRIMU_2_SECU_CONVERSION_ID) names its mappings (PLTS_UCE_MAPPINGS: MAPPING_ID, MIN_VALUE, MAX_VALUE,
// INTERVAL_PRECISION); a value is rounded down to the interval of the first primary mapping whose range holds it.
// When the rule has a secondary-unit conversion, the fraction is given in that unit (fathoms and feet).
using System;
using System.Globalization;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    /// <summary>
    /// The constructor reads the rule's mapping list, units and secondary conversion once; Round
    /// takes the precision for the absolute value (1 when no listed mapping covers it), floors to
    /// that step with a 1e-9 tolerance, and splits integer and fraction. Example: 12.47 at
    /// precision 0.1 gives 12.4, one digit, fractional 4; -12.47 floors to -12.5.
    /// </summary>
    public class UnitsRounderClass : IUnitsRounder
    {
        private readonly ITable m_ipMappings;
        private readonly IUnitsConverter m_ipConverter;
        private readonly string m_sPrimaryMappings = "";
        private readonly int m_iUnits;
        private readonly int m_iSecondaryConversion;

        public UnitsRounderClass(ITable ipRoundingRules, ITable ipMappings, ITable ipConversions, int lRoundingRule)
        {
            m_ipMappings = ipMappings;
            m_ipConverter = new UnitsConverterClass(ipConversions);
            IQueryFilter ipFilter = new QueryFilterClass();
            ipFilter.WhereClause = "ROUNDING_RULE_ID = " + lRoundingRule.ToString(CultureInfo.InvariantCulture);
            ICursor ipCursor = ipRoundingRules.Search(ipFilter, false);
            IRow ipRule = ipCursor.NextRow();
            if (ipRule == null)
                throw new ArgumentException("Rounding rule " + lRoundingRule + " does not exist.");
            m_sPrimaryMappings = Text(ipRule, "PRIMARY_MAPPINGS");
            m_iUnits = Number(ipRule, "UNITS");
            m_iSecondaryConversion = Number(ipRule, "PRIMU_2_SECU_CONVERSION_ID");
        }

        private static string Text(IRow ipRow, string sField)
        {
            int i = ipRow.Fields.FindField(sField);
            object o = i < 0 ? null : ipRow.get_Value(i);
            return o == null || o is DBNull ? "" : System.Convert.ToString(o, CultureInfo.InvariantCulture);
        }

        private static int Number(IRow ipRow, string sField)
        {
            string s = Text(ipRow, sField);
            int i;
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : 0;
        }

        private double Precision(double dValue)
        {
            foreach (string sId in m_sPrimaryMappings.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                IQueryFilter ipFilter = new QueryFilterClass();
                ipFilter.WhereClause = "MAPPING_ID = " + int.Parse(sId, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                ICursor ipCursor = m_ipMappings.Search(ipFilter, false);
                IRow ipRow = ipCursor.NextRow();
                if (ipRow == null)
                    continue;
                double dMin = System.Convert.ToDouble(ipRow.get_Value(ipRow.Fields.FindField("MIN_VALUE")), CultureInfo.InvariantCulture);
                double dMax = System.Convert.ToDouble(ipRow.get_Value(ipRow.Fields.FindField("MAX_VALUE")), CultureInfo.InvariantCulture);
                if (dValue >= dMin && dValue <= dMax)
                    return System.Convert.ToDouble(ipRow.get_Value(ipRow.Fields.FindField("INTERVAL_PRECISION")), CultureInfo.InvariantCulture);
            }
            return 1;
        }

        public IRoundedValue Round(double dValue)
        {
            double dPrecision = Precision(Math.Abs(dValue));
            double dRounded = Math.Floor(dValue / dPrecision + 1e-9) * dPrecision;
            int iInteger = (int)Math.Truncate(dRounded);
            double dFraction = Math.Abs(dRounded - iInteger);
            if (m_iSecondaryConversion != 0)
            {
                int iSecondary = (int)Math.Floor(m_ipConverter.ConvertSpecial(m_iSecondaryConversion, dFraction) + 1e-9);
                return new RoundedValueClass(dRounded, iInteger, m_iUnits, iSecondary, m_iUnits, 0);
            }
            int iDigits = dPrecision >= 1 ? 0 : (int)Math.Round(-Math.Log10(dPrecision));
            int iFractional = (int)Math.Round(dFraction * Math.Pow(10, iDigits));
            return new RoundedValueClass(dRounded, iInteger, m_iUnits, iFractional, m_iUnits, iDigits);
        }
    }
}
