namespace ESRI.Production.Aeronautical.Desktop
{
    /// <summary>
    /// Captions shared by the aeronautical desktop tools.
    /// </summary>
    public static class AeronauticalDesktopConstants
    {
        /// <summary>The caption of the group keyword column of the tool result statistics (the chart).</summary>
        public const string ToolResultStatisticInstance = "Instance";

        /// <summary>The caption of the update background symbol colour tool.</summary>
        public const string UpdateSymColorCaption = "Update Background Symbol Color";
    }
}
