// Stand-in for the vendor framework's ExceptionHandler: reports handled exceptions and messages on the error stream (no dialog).
using System;

namespace ESRI.Production.Engine
{
    public static class ExceptionHandler
    {
        /// <summary>
        /// The last exception handled, so that a caller (the host example, a test) can see it.
        /// </summary>
        public static Exception LastException { get; private set; }

        /// <summary>Forgets the last exception (for a run that looks at what it handled).</summary>
        public static void Clear()
        {
            LastException = null;
        }

        public static void HandleException(string source, Exception exception)
        {
            LastException = exception;
            Console.Error.WriteLine("[{0}] {1}", source, exception);
        }

        public static void WriteMessage(string source, string message)
        {
            Console.Error.WriteLine("[{0}] {1}", source, message);
        }
    }
}
