using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The nautical engine's error codes: HRESULTs of the interface facility (0x8004xxxx) from
    /// 0x80042000 on. Each has its message; those that the user mends in the production
    /// properties say so.
    /// </summary>
    [ComVisible(true), Guid("D3A9C4EA-B265-4372-BDE7-E6FAA35BBBAB"), ClassInterface(ClassInterfaceType.None)]
    public class NauticalErrorUtilsClass : INauticalErrorUtils
    {
        public const int E_AGENCY_FIDS_NOT_SET = unchecked((int)0x80042001);
        public const int E_PRODUCT_TABLE_MISSING = unchecked((int)0x80042002);
        public const int E_NO_PL_TABLES = unchecked((int)0x80042003);

        private static readonly Dictionary<int, string> s_dicMessages = new Dictionary<int, string>
        {
            { E_AGENCY_FIDS_NOT_SET, Properties.Resources.Nautical_E_Agency_FIDS_Not_Set },
            { E_PRODUCT_TABLE_MISSING, Properties.Resources.ErrorProductTableMissing },
            { E_NO_PL_TABLES, Properties.Resources.ErrorNoPLTables }
        };

        public bool IsNauticalError(int hResult)
        {
            return s_dicMessages.ContainsKey(hResult);
        }

        public string GetNauticalErrorMessage(int hResult)
        {
            string sMessage;
            return s_dicMessages.TryGetValue(hResult, out sMessage) ? sMessage : "";
        }

        public bool ErrorRequiresProperties(int hResult)
        {
            return hResult == E_AGENCY_FIDS_NOT_SET;
        }
    }
}
