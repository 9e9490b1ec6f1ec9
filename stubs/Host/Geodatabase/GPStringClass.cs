// Stand-in for the host's GPString (geodatabase): a string value of a tool parameter.
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("5F7B9D1A-3C6E-4A8A-8C1E-7B9D1A3C5EA6")]
    public class GPStringClass : GPValueBase, IGPString
    {
        public string Value { get; set; }

        public override IGPDataType DataType { get { return new GPStringTypeClass(); } }
        public override string GetAsText() { return Value ?? ""; }
        protected override void SetText(string text) { Value = text; }
        public override bool IsEmpty() { return string.IsNullOrEmpty(Value); }
        public override void Empty() { Value = null; }
    }
}
