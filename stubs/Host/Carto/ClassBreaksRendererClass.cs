// Stand-in for the host's ClassBreaksRenderer coclass (carto): a symbol for each class of a numeric field,
// a feature falling in the first class whose break is not below its value.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.ArcGIS.Carto
{
    [System.Runtime.InteropServices.Guid("883EA064-DB65-4A81-9241-59FB9A1466BC")]
    public class ClassBreaksRendererClass : RendererBase, IClassBreaksRenderer, ClassBreaksRenderer
    {
        private double[] m_breaks = new double[0];
        private string[] m_labels = new string[0];
        private ISymbol[] m_symbols = new ISymbol[0];

        public string Field { get; set; }
        public double MinimumBreak { get; set; }

        public int BreakCount
        {
            get { return m_breaks.Length; }
            set { Array.Resize(ref m_breaks, value); Array.Resize(ref m_labels, value); Array.Resize(ref m_symbols, value); }
        }

        public double get_Break(int Index) { return m_breaks[Index]; }
        public void set_Break(int Index, double value) { m_breaks[Index] = value; }
        public string get_Label(int Index) { return m_labels[Index]; }
        public void set_Label(int Index, string value) { m_labels[Index] = value; }
        public ISymbol get_Symbol(int Index) { return m_symbols[Index]; }
        public void set_Symbol(int Index, ISymbol value) { m_symbols[Index] = value; }

        public override ISymbol get_SymbolByFeature(IFeature Feature)
        {
            object v = Feature.get_Value(Feature.Fields.FindField(Field));
            if (v == null || v is DBNull) return null;
            double d = Convert.ToDouble(v, System.Globalization.CultureInfo.InvariantCulture);
            if (d < MinimumBreak) return null;
            for (int i = 0; i < m_breaks.Length; i++)
                if (d <= m_breaks[i]) return m_symbols[i];
            return null;
        }

        public override int LegendGroupCount { get { return 1; } }
        /// <summary>
        /// A new group is built on each call, so heading or label changes made through it are not
        /// kept, unlike the host's renderer, which holds its legend group.
        /// </summary>
        public override ILegendGroup get_LegendGroup(int Index)
        {
            LegendGroupClass g = new LegendGroupClass { Heading = Field };
            for (int i = 0; i < m_breaks.Length; i++) g.AddClass(new LegendClassClass { Symbol = m_symbols[i], Label = m_labels[i] });
            return g;
        }
    }
}
