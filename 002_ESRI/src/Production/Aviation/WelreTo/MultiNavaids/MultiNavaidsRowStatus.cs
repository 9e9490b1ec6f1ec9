using System;

namespace ESRI.Production.Aviation.WelreTo.MultiNavaids
{
    /// <summary>
    /// Defines the values for a Multnavaids rows statuses table
    /// </summary>
    public enum MultiNavaidsRowStatus
    {
        /// <summary>
        /// Obsolete is 0, so an unassigned status reads as obsolete, not new.
        /// </summary>
        Obsolete = 0,
        New = 1,
        Updated = 2,
        Current = 3
    }
}
