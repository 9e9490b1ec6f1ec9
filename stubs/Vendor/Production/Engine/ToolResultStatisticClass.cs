// Stand-in for the vendor framework's tool result statistic: counts (a property set) and errors of a tool on one
// layer of one chart (group keyword).
using System.Collections.Generic;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.Production.Engine
{
    public class ToolResultStatisticClass : IToolResultStatistic
    {
        private readonly List<string> m_errors = new List<string>();

        public string LayerName { get; set; }
        public string GroupKeyword { get; set; }
        public IPropertySet PropertySet { get; set; }
        public int ErrorCount { get { return m_errors.Count; } }
        public string GetError(int Index) { return m_errors[Index]; }
        public void AddError(string sError) { m_errors.Add(sError); }
    }
}
