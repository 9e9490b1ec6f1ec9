/*
 * Loads six coded-value domains from a symbology workspace into dictionaries, so a fix makeup
 * choice can be picked by its description and stored as the domain's code. The constructor loads
 * them in a fixed order and calls Step on the progressor once after each one, which is six steps
 * in all. Every load goes through GetDomainMapping. That method throws when a domain is not a
 * coded-value domain, so construction either fills all six dictionaries or fails.
 */
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aeronautical.Engine.Aeronautical.GARMETIX
{
    public class FixMakeupDomains
    {
        /// <summary>
        /// Each of these six names must resolve to a coded-value domain in the workspace, otherwise
        /// the constructor throws.
        /// </summary>
        private const string m_c_sCodeDME = "Code_Makeup_DME";
        private const string m_c_sCodeSymbol = "Code_Makeup_Symbol";
        private const string m_c_sCodeFacilityArrow = "Code_Makeup_FacArrow";
        private const string m_c_sCodeFacilityBoat = "Code_Makeup_FacBoat";
        private const string m_c_sCodeBearing = "Code_Makeup_Bearing";
        private const string m_c_sCodeColor = "Code_MakeUp_Color";

        public Dictionary<string, object> Bearing { get; private set; }
        public Dictionary<string, object> Symbol { get; private set; }
        public Dictionary<string, object> DME { get; private set; }
        public Dictionary<string, object> FacilityArrow { get; private set; }
        public Dictionary<string, object> FacilityBoat { get; private set; }
        public Dictionary<string, object> Color { get; private set; }
        /// <summary>
        /// Unlike the other dictionaries, Rule can be set publicly and is not filled by the
        /// constructor, so it stays null until a caller assigns it.
        /// </summary>
        public Dictionary<string, object> Rule { get; set; }

        /// <summary>
        /// Gets the values associated with the various domains for fix makeup.
        /// </summary>
        /// <param name="ipWSDomains">IWorkspaceDomains for the symbology geodatabase.</param>
        public FixMakeupDomains(IWorkspaceDomains ipWSDomains, IStepProgressor ipProgressor)
        {
            Bearing = GetDomainMapping(ipWSDomains, m_c_sCodeBearing);
            ipProgressor.Step();
            Symbol = GetDomainMapping(ipWSDomains, m_c_sCodeSymbol);
            ipProgressor.Step();
            DME = GetDomainMapping(ipWSDomains, m_c_sCodeDME);
            ipProgressor.Step();
            FacilityArrow = GetDomainMapping(ipWSDomains, m_c_sCodeFacilityArrow);
            ipProgressor.Step();
            FacilityBoat = GetDomainMapping(ipWSDomains, m_c_sCodeFacilityBoat);
            ipProgressor.Step();
            Color = GetDomainMapping(ipWSDomains, m_c_sCodeColor);
            ipProgressor.Step();
        }

        /// <summary>
        /// Gets the dictionary of values associated with a specific domain.
        /// </summary>
        /// <param name="ipWSDomains">IWorkspaceDomains for the symbology geodatabase.</param>
        /// <param name="sDomainName">Name of the domain to get values from.</param>
        /// <returns>A Dictionary of values for the domain.</returns>
        private Dictionary<string, object> GetDomainMapping(IWorkspaceDomains ipWSDomains, string sDomainName)
        {
            Dictionary<string, object> dValues = new Dictionary<string, object>();
            IDomain ipDomain = ipWSDomains.get_DomainByName(sDomainName);
            // A null domain and a domain that is not coded-value both cast to null here, so both
            // cases reach the throw below.
            ICodedValueDomain ipCodedValue = ipDomain as ICodedValueDomain;

            if (ipCodedValue != null)
            {
                for (int domainCodeCounter = 0; domainCodeCounter < ipCodedValue.CodeCount; domainCodeCounter++)
                {
                    // Keys are the coded value descriptions and values are the stored codes. If
                    // two codes share a description, the later code overwrites the earlier one.
                    dValues[ipCodedValue.get_Name(domainCodeCounter)] = ipCodedValue.get_Value(domainCodeCounter);
                }
            }
            else
            {
                // The message is formatted with the name of the domain that failed, and the
                // exception leaves the constructor unhandled.
                throw new System.MissingFieldException(string.Format(AeronauticalEngine.FixMakeupDomainMissing, sDomainName));
            }

            return dValues;
        }
    }
}
