using System;

namespace ESRI.Production.Aeronautical.Engine.Diagnostics
{
    /// <summary>
    /// Thrown by DesignByContract when a precondition check fails.
    /// </summary>
    internal class PreconditionException : Exception
    {
        public PreconditionException(string message)
            : base(message)
        {
        }

        public PreconditionException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
