namespace ESRI.Production.Aeronautical.Desktop.Aeronautical.Forms
{
    /// <summary>
    /// One changed field of a change report row, with its old and new value.
    /// </summary>
    public class FieldJson
    {
        public string Field { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }
    }
}
