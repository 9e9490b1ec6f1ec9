using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Desktop.Aeronautical.Forms
{
    /// <summary>
    /// The change report of a table, as written to and read from JSON: the table and its changed rows.
    /// </summary>
    public class TableJson
    {
        public string TableName { get; set; }
        public List<RowJson> Rows { get; set; }
    }
}
