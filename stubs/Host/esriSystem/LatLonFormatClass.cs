// Stand-in for the host's LatLonFormat coclass (system library): writes decimal degrees as degrees, minutes and
// seconds ("45 30 36.00 N"), with the hemisphere letter when ShowDirections is set (a sign otherwise).
using System;
using System.Globalization;

namespace ESRI.ArcGIS.esriSystem
{
    public class LatLonFormatClass : ILatLonFormat, INumberFormat
    {
        public bool IsLatitude { get; set; }
        public bool ShowDirections { get; set; }

        public string ValueToString(double Value)
        {
            double abs = Math.Abs(Value);
            int degrees = (int)Math.Floor(abs);
            double minutesAll = (abs - degrees) * 60;
            int minutes = (int)Math.Floor(minutesAll);
            double seconds = Math.Round((minutesAll - minutes) * 60, 2);
            if (seconds >= 60) { seconds -= 60; minutes++; }
            if (minutes >= 60) { minutes -= 60; degrees++; }
            string text = string.Format(CultureInfo.InvariantCulture, "{0} {1:00} {2:00.00}", degrees, minutes, seconds);
            if (!ShowDirections)
                return (Value < 0 ? "-" : "") + text;
            string direction = IsLatitude ? (Value < 0 ? "S" : "N") : (Value < 0 ? "W" : "E");
            return text + " " + direction;
        }
    }
}
