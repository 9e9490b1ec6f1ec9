// Stand-in for the host's DataStatistics coclass (geodatabase): minimum and maximum of a field over the rows of a cursor.
using System;
using ESRI.ArcGIS.esriSystem;

namespace ESRI.ArcGIS.Geodatabase
{
    public class DataStatisticsClass : IDataStatistics, DataStatistics
    {
        private ICursor m_cursor;
        private Results m_results;

        public string Field { get; set; }

        public ICursor Cursor
        {
            get { return m_cursor; }
            set { m_cursor = value; m_results = null; }
        }

        /// <summary>Reads the cursor to its end on first use; null values are skipped.</summary>
        public IStatisticsResults Statistics
        {
            get
            {
                if (m_results != null)
                    return m_results;
                m_results = new Results();
                for (IRow row = m_cursor.NextRow(); row != null; row = m_cursor.NextRow())
                {
                    object value = row.get_Value(row.Fields.FindField(Field));
                    if (value == null || value is DBNull)
                        continue;
                    double d = Convert.ToDouble(value);
                    m_results.Minimum = m_results.Count == 0 ? d : Math.Min(m_results.Minimum, d);
                    m_results.Maximum = m_results.Count == 0 ? d : Math.Max(m_results.Maximum, d);
                    m_results.Count++;
                }
                return m_results;
            }
        }

        private class Results : IStatisticsResults
        {
            public int Count;
            public double Minimum { get; set; }
            public double Maximum { get; set; }
        }
    }
}
