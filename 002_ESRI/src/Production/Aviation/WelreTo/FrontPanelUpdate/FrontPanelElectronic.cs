/*
 * Resolves an electronic-distribution setting against the shared code-to-name table in
 * FrontPanelElectronicOptions, matching either the stored code or the display name without regard
 * to case. GetDatabaseStoreValue returns the code and ToString returns the name, and each falls
 * back to "None" when nothing matches, so results depend on the table loaded by the last
 * Initialize call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ESRI.Production.Aviation.WelreTo.FrontPanelUpdate
{
    public class FrontPanelElectronic
    {      
        public FrontPanelElectronic(string sElectronic)
        {
            // Null or empty input becomes "None", so Electronic starts non-null, which matters
            // because the lookups call ToLower on it.
            Electronic = string.IsNullOrEmpty(sElectronic) ? "None" : sElectronic;
        }

        public string GetDatabaseStoreValue()
        {
            // Take(1) keeps the first entry in dictionary order; e.g. with {"1":"Electronic
            // Only"}, both "electronic only" and "1" give "1".
            List<KeyValuePair<string, string>> pairs =
                FrontPanelElectronicOptions.m_ipElectronicOnlyDictionary
                .Where(o => o.Key.ToLower() == this.Electronic.ToLower() || o.Value.ToLower() == this.Electronic.ToLower())
                .Take(1).ToList();

            if (pairs.Count>0)
            {
                return pairs[0].Key;    
            }
            
            return "None";
        }

        public string Electronic
        {
            get;
            set;
        }

        public override string ToString()
        {
            List<KeyValuePair<string, string>> pairs =
                FrontPanelElectronicOptions.m_ipElectronicOnlyDictionary
                .Where(o => o.Key.ToLower() == this.Electronic.ToLower() || o.Value.ToLower() == this.Electronic.ToLower())
                .Take(1).ToList();

            if (pairs.Count > 0)
            {
                return pairs[0].Value;
            }

            return "None";
        }
    }
}
