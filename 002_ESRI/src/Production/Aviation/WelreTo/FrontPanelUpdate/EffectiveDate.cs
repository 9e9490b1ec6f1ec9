/*
 * Holds one date and formats it for chart front panels in two ways: as day, three-letter month and
 * year, optionally followed by an NSN electronic value, or as a two-digit year plus day of year.
 */
using System;

namespace ESRI.Production.Aviation.WelreTo.FrontPanelUpdate
{
    public class EffectiveDate
    {
        private DateTime m_date;
        private NSNumber m_oNSN;

        public EffectiveDate(DateTime date, NSNumber oNSN = null)
        {
            SetDate(date);
            this.m_oNSN = oNSN;
        }

        public EffectiveDate(string dateString)
        {
            // Parsing follows the current culture and throws FormatException on an unparsable
            // string; no NSN is kept here, so GetDateString adds no suffix.
            m_date = DateTime.Parse(dateString);
        }

        public void SetDate(DateTime date)
        {
            m_date = date;
        }

        public string GetDateString()
        {
            string d = "";

            d = d + m_date.Day.ToString() + " ";

            // Month runs 1 to 12, so subtracting one indexes m_months; 5 March 2024 gives "5 MAR
            // 2024", and the day is not zero-padded.
            d = d + m_months[m_date.Month-1] + " ";

            d = d + m_date.Year.ToString();
          
          if (m_oNSN != null) // DR# 2017-1360 Amend ECN number to NSN on Elec Cycle
          {
            if (m_oNSN.Electronic.ToString().ToUpper() != "NONE") // additional check for NSN electronic chart set to 'None' to avoid display on Graphic Panel
            {
              d = d + " " + m_oNSN.Electronic.ToString().ToUpper();
            }
          }

          return d;
        }

        public string GetJulianDate()
        {
            string julianDate = "";

            // Year modulo 100 is padded to two digits and day of year to three, so 31 January 2024
            // gives "24031".
            julianDate = julianDate + string.Format("{0:00}{1:000}", m_date.Year % 100, m_date.DayOfYear);       

            return julianDate;   
        }
      
      public DateTime GetDate()
      {
        return m_date;
      }

        private static string[] m_months =
            {
            "JAN", 
            "FEB",
            "MAR",
            "APR",
            "MAY",
            "JUN",
            "JUL",
            "AUG",
            "SEP",
            "OCT",
            "NOV",
            "DEC"
            };
    }
}
