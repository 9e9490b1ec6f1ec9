// Stand-in for the host's GPDouble (geodatabase): a double value of a tool parameter.
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("3D5F7B9E-1A4C-4E68-8AFC-5F7B9E1A3C84")]
    public class GPDouble : GPValueBase
    {
        private double? m_value;

        public double Value
        {
            get { return m_value ?? 0; }
            set { m_value = value; }
        }

        public override IGPDataType DataType { get { return new GPDoubleType(); } }
        public override string GetAsText() { return m_value.HasValue ? m_value.Value.ToString(CultureInfo.CurrentCulture) : ""; }
        protected override void SetText(string text) { m_value = double.Parse(text, CultureInfo.CurrentCulture); }
        public override bool IsEmpty() { return !m_value.HasValue; }
        public override void Empty() { m_value = null; }
    }
}
