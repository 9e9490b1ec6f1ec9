using System;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Aeronautical.Engine.Utilities
{
    /// <summary>
    /// Conversions between GUID text, System.Guid and UID objects. GUID text is written in the
    /// registry form, upper case in braces.
    /// </summary>
    internal static class GuidUtilities
    {
        public static UIDClass ConvertStringToUID(string sGuid)
        {
            UIDClass ipUID = new UIDClass();
            ipUID.Value = ConvertGUID(sGuid);
            return ipUID;
        }

        public static UIDClass ConvertGuidToUID(this Guid oGuid)
        {
            return ConvertStringToUID(oGuid.ToString("B"));
        }

        /// <summary>
        /// The GUID value (text or a UID) in braced upper-case form; a value that is not a GUID
        /// is returned as its text.
        /// </summary>
        public static string ConvertGUID(this object oValue)
        {
            string sValue = oValue is IUID ? Convert.ToString(((IUID)oValue).Value) : Convert.ToString(oValue);
            Guid oGuid;
            return Guid.TryParse(sValue, out oGuid) ? oGuid.ToString("B").ToUpper() : sValue;
        }
    }
}
