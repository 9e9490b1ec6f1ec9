/*
 * Declares a COM-visible preference record that ties a tool name and a preference name to a query
 * string and a settable list of AeroElementData entries.
 */
using ESRI.Production.Aeronautical.Engine.Elements;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace ESRI.Production.Aeronautical.Engine.Interfaces
{
    [Guid("89FD8F0A-EE8F-4DF0-8D02-6BA27A7BADD3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComVisible(true)]
    public interface IAeroPreference
    {
        string ToolName { get; set; }

        string PreferenceName { get; set; }

        List<AeroElementData> ElementDataList { get; set; }

        string Query { get; set; }
        
    }
}
