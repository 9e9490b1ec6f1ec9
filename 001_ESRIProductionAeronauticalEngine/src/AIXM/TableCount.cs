namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// Counts of the features written and refused for one table.
    /// </summary>
    internal class TableCount
    {
        public int Success { get; set; }
        public int Errors { get; set; }
    }
}
