using System;

namespace ESRI.Production.Aeronautical.Engine.Diagnostics
{
    /// <summary>
    /// Thrown by DesignByContract when a postcondition check fails.
    /// </summary>
    internal class PostconditionException : Exception
    {
        public PostconditionException(string message)
            : base(message)
        {
        }

        public PostconditionException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
