using System.Collections.Generic;

namespace ESRI.Production.Aeronautical.Engine.AIXM
{
    /// <summary>
    /// The AIXM 4.5 timesheets of withdrawn features; they go with the rows of their timetable.
    /// The features are written as the mappings read them, so this override adds none.
    /// </summary>
    internal class AIXM45TimesheetWithdrawOverride : IAIXMLogicOverride
    {
        public AIXM45TimesheetWithdrawOverride()
        {
        }

        public List<AIXMFeatureContainer> ApplyOverride(AIXMFeatureContainer feature)
        {
            return new List<AIXMFeatureContainer>();
        }

        public List<AIXMFeatureContainer> FlushRemaining()
        {
            return new List<AIXMFeatureContainer>();
        }
    }
}
