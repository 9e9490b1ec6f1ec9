using System;

namespace ESRI.Production.Aeronautical.Engine.Diagnostics
{
    /// <summary>
    /// Thrown by DesignByContract when a assertion check fails.
    /// </summary>
    internal class AssertionException : Exception
    {
        public AssertionException(string message)
            : base(message)
        {
        }

        public AssertionException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
