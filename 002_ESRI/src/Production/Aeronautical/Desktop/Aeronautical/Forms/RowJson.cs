using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Desktop.Aeronautical.Forms
{
    /// <summary>
    /// One changed row of a change report: its identifier, the kind of change and the changed fields.
    /// </summary>
    public class RowJson
    {
        public string GFID { get; set; }
        public string ChangeType { get; set; }
        public List<FieldJson> Fields { get; set; }
    }
}
