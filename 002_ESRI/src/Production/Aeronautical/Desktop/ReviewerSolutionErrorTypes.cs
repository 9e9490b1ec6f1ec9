namespace ESRI.Production.Aeronautical.Desktop
{
    /// <summary>
    /// The error types the aeronautical solution gives the reviewer results it writes.
    /// </summary>
    public enum ReviewerSolutionErrorTypes
    {
        /// <summary>A feature whose data was found invalid or was changed by a load.</summary>
        InvalidData = 1
    }
}
