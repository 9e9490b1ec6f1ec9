// Stand-in for the control suite's data source column: a key, a data type and a default value.
using System;

namespace Infragistics.Win.UltraWinDataSource
{
    public class UltraDataColumn
    {
        public UltraDataColumn(string key)
        {
            Key = key;
            DataType = typeof(string);
        }

        public string Key { get; set; }
        public Type DataType { get; set; }
        public object DefaultValue { get; set; }
        public int Index { get; internal set; }
        public DefaultableBoolean ReadOnly { get; set; }
    }
}
