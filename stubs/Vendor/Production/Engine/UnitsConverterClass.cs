// Stand-in for the vendor framework's UnitsConverter: converts values by the unit conversions of a conversion table
// (PLTS_UCE_CONVERSIONS: CONVERSION_ID, FROM_UNITS, TO_UNITS, FACTOR); a value converts by multiplying it by the factor.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Engine
{
    public class UnitsConverterClass : IUnitsConverter
    {
        private readonly Dictionary<int, double> m_dicFactors = new Dictionary<int, double>();
        private int m_iDefault;

        public UnitsConverterClass(ITable ipConversions)
        {
            if (ipConversions == null)
                return;
            int iId = ipConversions.FindField("CONVERSION_ID");
            int iFactor = ipConversions.FindField("FACTOR");
            ICursor ipCursor = ipConversions.Search(null, false);
            IRow ipRow;
            while ((ipRow = ipCursor.NextRow()) != null)
                m_dicFactors[System.Convert.ToInt32(ipRow.get_Value(iId))] = System.Convert.ToDouble(ipRow.get_Value(iFactor));
        }

        /// <summary>The conversion Convert uses.</summary>
        public int Default
        {
            set { m_iDefault = value; }
        }

        public double Convert(double dValue)
        {
            return ConvertSpecial(m_iDefault, dValue);
        }

        /// <summary>The value converted by the given conversion; unchanged when there is no such conversion.</summary>
        public double ConvertSpecial(int lConversionID, double dValue)
        {
            double dFactor;
            return m_dicFactors.TryGetValue(lConversionID, out dFactor) ? dValue * dFactor : dValue;
        }
    }
}
