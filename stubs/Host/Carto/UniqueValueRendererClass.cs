// Stand-in for the host's UniqueValueRenderer coclass (carto): a symbol for each value of up to three
// fields (joined by the field delimiter), the default symbol for other values.
using System.Collections.Generic;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("DC3DC7A6-8DED-44A8-906C-1E12F87D9C33")]
    public class UniqueValueRendererClass : RendererBase, IUniqueValueRenderer
    {
        private readonly string[] m_fields = new string[3];
        private readonly List<string> m_values = new List<string>();
        private readonly Dictionary<string, ISymbol> m_symbols = new Dictionary<string, ISymbol>();
        private readonly Dictionary<string, string> m_labels = new Dictionary<string, string>();

        public int FieldCount { get; set; }
        public string FieldDelimiter { get; set; } = ", ";
        public ISymbol DefaultSymbol { get; set; }
        public bool UseDefaultSymbol { get; set; }
        public string get_Field(int Index) { return m_fields[Index]; }
        public void set_Field(int Index, string value) { m_fields[Index] = value; }
        public int ValueCount { get { return m_values.Count; } }
        public string get_Value(int Index) { return m_values[Index]; }
        public ISymbol get_Symbol(string Value) { ISymbol s; return m_symbols.TryGetValue(Value, out s) ? s : null; }
        public void set_Symbol(string Value, ISymbol value) { m_symbols[Value] = value; }
        public string get_Label(string Value) { string s; return m_labels.TryGetValue(Value, out s) ? s : Value; }
        public void set_Label(string Value, string value) { m_labels[Value] = value; }

        /// <summary>
        /// This stub ignores the Heading argument, and every value lands in the one legend group
        /// that get_LegendGroup builds; ArcObjects uses Heading to place the value under that
        /// legend group heading, which can give several groups.
        /// </summary>
        public void AddValue(string Value, string Heading, ISymbol Symbol)
        {
            if (!m_values.Contains(Value)) m_values.Add(Value);
            m_symbols[Value] = Symbol;
        }

        public override ISymbol get_SymbolByFeature(IFeature Feature)
        {
            List<string> parts = new List<string>();
            for (int i = 0; i < FieldCount; i++) parts.Add(Text(Feature.get_Value(Feature.Fields.FindField(m_fields[i]))));
            ISymbol s;
            return m_symbols.TryGetValue(string.Join(FieldDelimiter, parts.ToArray()), out s) ? s : (UseDefaultSymbol ? DefaultSymbol : null);
        }

        public override int LegendGroupCount { get { return 1; } }
        public override ILegendGroup get_LegendGroup(int Index)
        {
            LegendGroupClass g = new LegendGroupClass { Heading = string.Join(FieldDelimiter, m_fields, 0, FieldCount) };
            foreach (string v in m_values) g.AddClass(new LegendClassClass { Symbol = m_symbols[v], Label = get_Label(v) });
            return g;
        }
    }
}
