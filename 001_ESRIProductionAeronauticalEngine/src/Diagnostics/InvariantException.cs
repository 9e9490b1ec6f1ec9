using System;

namespace ESRI.Production.Aeronautical.Engine.Diagnostics
{
    /// <summary>
    /// Thrown by DesignByContract when a invariant check fails.
    /// </summary>
    internal class InvariantException : Exception
    {
        public InvariantException(string message)
            : base(message)
        {
        }

        public InvariantException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
