using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;
using ESRI.Production.Engine;

namespace ESRI.Production.Nautical
{
    /// <summary>
    /// The nautical settings of Product Library entries, kept by entry path for the life of the
    /// process. An entry without settings of its own takes those of its nearest ancestor
    /// (product, series, class) that has some.
    /// </summary>
    [ComVisible(true), Guid("5E2394C2-BF1F-4B36-B18D-AFD31FE069E0"), ClassInterface(ClassInterfaceType.None)]
    public class NauticalPLPropertyManagerClass : INauticalPLPropertyManager
    {
        private static readonly Dictionary<string, IPropertySet> s_dicEntryProperties = new Dictionary<string, IPropertySet>(StringComparer.OrdinalIgnoreCase);

        public IPropertySet GetNauticalPLEntryProperties(IPCatEntry ipPCatEntry)
        {
            if (ipPCatEntry == null || ipPCatEntry.PCatID == null)
            {
                return null;
            }
            string sPath = ipPCatEntry.PCatID.Path;
            lock (s_dicEntryProperties)
            {
                while (!string.IsNullOrEmpty(sPath))
                {
                    IPropertySet ipPropertySet;
                    if (s_dicEntryProperties.TryGetValue(sPath, out ipPropertySet))
                    {
                        return ipPropertySet;
                    }
                    int iSeparator = sPath.LastIndexOf("::", StringComparison.Ordinal);
                    sPath = iSeparator < 0 ? null : sPath.Substring(0, iSeparator);
                }
            }
            return null;
        }

        public void WriteNauticalPLPropertiesToEntry(IPCatEntry ipPCatEntry, IPropertySet ipPropertySet)
        {
            lock (s_dicEntryProperties)
            {
                s_dicEntryProperties[ipPCatEntry.PCatID.Path] = ipPropertySet;
            }
        }
    }
}
