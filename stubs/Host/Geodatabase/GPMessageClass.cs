// Stand-in for the host's GPMessage coclass (geodatabase): one geoprocessing message.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("4C6E8A0B-2D3F-4B71-95A8-6E0C2D4F8B13")]
    public class GPMessageClass : IGPMessage
    {
        public esriGPMessageType Type { get; set; }
        public int ErrorCode { get; set; }
        public string Description { get; set; }

        public bool IsError() { return Type == esriGPMessageType.esriGPMessageTypeError || Type == esriGPMessageType.esriGPMessageTypeGDBError; }
        public bool IsWarning() { return Type == esriGPMessageType.esriGPMessageTypeWarning; }
        public bool IsInformational() { return !IsError() && !IsWarning() && !IsAbort(); }
        public bool IsAbort() { return Type == esriGPMessageType.esriGPMessageTypeAbort; }
    }
}
