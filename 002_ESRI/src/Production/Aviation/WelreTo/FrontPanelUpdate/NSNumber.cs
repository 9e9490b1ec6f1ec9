/*
 * Carries a chart's stock number and its electronic-distribution setting, and sets Updated
 * whenever a property setter changes either one. Both constructors leave Updated false: one builds
 * a FrontPanelElectronic from a string and the other takes an existing one. GetBarcode wraps the
 * number in asterisks, e.g. "1234567890123" becomes "*1234567890123*".
 */
using System.ComponentModel;

namespace ESRI.Production.Aviation.WelreTo.FrontPanelUpdate
{
    public class NSNumber
    {
        private string m_nsn;
        private string m_chart;
        private FrontPanelElectronic m_ElectronicOnly;

        public NSNumber(string chart, string number,string sElectronicOnly)
        {     
            m_chart = chart;
            m_nsn = number;
            m_ElectronicOnly = new FrontPanelElectronic(sElectronicOnly);
            Updated = false;
        }

        public NSNumber(string chart, string number, FrontPanelElectronic oElectronic)
        {
            m_chart = chart;
            m_nsn = number;
            m_ElectronicOnly = oElectronic;
            Updated = false;
        }

        public string GetBarcode()
        {
            return "*" + m_nsn + "*";
        }

        public string Chart
        {
            get
            {
                return m_chart;
            }
        }

        /// <summary>
        /// Browsable(false) hides the property from property grids, and only this class can set it.
        /// </summary>
        [Browsable(false)]
        public bool Updated
        {
            get;
            private set;
        }

        public string NSN
        {
            get
            {
                return m_nsn;
            }
            set
            {
                m_nsn = value;
                Updated = true;
            }
        }

        [Browsable(false)]
        public FrontPanelElectronic Electronic
        {
            get
            {
                return m_ElectronicOnly;
            }
            set
            {
                m_ElectronicOnly = value;
                Updated = true;
            }
        }

        /// <summary>
        /// Shows the domain name for the stored setting. Setting it writes into the current
        /// FrontPanelElectronic object, so any other holder of that object sees the change. A null
        /// value would make the later ToLower lookups throw.
        /// </summary>
        public string ElectronicDisplay
        {
            get
            {
                return m_ElectronicOnly.ToString();
            }
            set
            {
                m_ElectronicOnly.Electronic = value;
                Updated = true;
            }
        }
    }
}
