/*
 * Loads the code-to-name pairs of a field's coded value domain into a static dictionary that
 * FrontPanelElectronic and FrontPanelUpdate share. Initialize clears it first. It returns an empty
 * string on success or on a null field, and a message naming the field when the field has no coded
 * value domain, in which case the dictionary stays empty.
 */
using System.Collections.Generic;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aviation.WelreTo.FrontPanelUpdate
{
    public static class FrontPanelElectronicOptions
    {
        public static Dictionary<string, string> m_ipElectronicOnlyDictionary = new Dictionary<string, string>();
        private static bool m_blnIsInitialized;

        public static string Initialize(IField ipField)
        {
            string sRetMsg = "";
            m_ipElectronicOnlyDictionary.Clear();
            if (ipField != null)
            {
                ICodedValueDomain ipCodedValueDomain = ipField.Domain as ICodedValueDomain;
                if (ipCodedValueDomain != null)
                {
                    for (int i = 0; i < ipCodedValueDomain.CodeCount; i++)
                    {
                        // Codes are stored as strings via ToString, and Dictionary.Add throws if
                        // two codes give the same string.
                        m_ipElectronicOnlyDictionary.Add(ipCodedValueDomain.get_Value(i).ToString(), ipCodedValueDomain.get_Name(i));
                    }
                    
                    m_blnIsInitialized = true;
                }
                else
                {
                    sRetMsg = string.Format("{0} Field is not using coded value domain", ipField.Name);
                }
            }
            return sRetMsg;
        }
    }
}
