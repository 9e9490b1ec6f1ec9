// Stand-in for the host's GPValueTable (geodatabase): a table value (rows of values, one column a data
// type); its text form is rows separated by ";" and values by blanks.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    [ComVisible(true), Guid("7B9D1F3C-5E8A-4CAC-8E3A-9D1F3C5E7AC8")]
    public class GPValueTableClass : GPValueBase, IGPValueTable
    {
        private readonly List<IGPDataType> m_types = new List<IGPDataType>();
        private readonly List<IGPValue[]> m_rows = new List<IGPValue[]>();

        public int RecordCount { get { return m_rows.Count; } }
        public int DataTypeCount { get { return m_types.Count; } }
        public IGPValue GetValue(int row, int column) { return m_rows[row][column]; }
        public void SetValue(int row, int column, IGPValue Value) { m_rows[row][column] = Value; }
        public void AddDataType(IGPDataType DataType) { m_types.Add(DataType); }

        public void AddRecord(IArray Values)
        {
            IGPValue[] row = new IGPValue[m_types.Count];
            for (int i = 0; i < row.Length; i++) row[i] = i < Values.Count ? (IGPValue)Values.get_Element(i) : m_types[i].CreateValue("");
            m_rows.Add(row);
        }

        /// <summary>
        /// This stub gives null as the value table's own data type, unlike the host's GPValueTable,
        /// which reports its value table type.
        /// </summary>
        public override IGPDataType DataType { get { return null; } }

        public override string GetAsText()
        {
            return string.Join(";", m_rows.Select(r => string.Join(" ", r.Select(v => v.GetAsText()))));
        }

        protected override void SetText(string text)
        {
            m_rows.Clear();
            foreach (string line in text.Split(';'))
            {
                string[] cells = line.Trim().Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                if (cells.Length == 0) continue;
                IGPValue[] row = new IGPValue[m_types.Count];
                for (int i = 0; i < row.Length; i++) row[i] = m_types[i].CreateValue(i < cells.Length ? cells[i] : "");
                m_rows.Add(row);
            }
        }

        public override bool IsEmpty() { return m_rows.Count == 0; }
        public override void Empty() { m_rows.Clear(); }
    }
}
