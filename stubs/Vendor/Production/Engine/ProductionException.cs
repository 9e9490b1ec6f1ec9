// Stand-in for the vendor framework's production exception: an error raised by the production framework.
using System;

namespace ESRI.Production.Engine
{
    public class ProductionException : Exception
    {
        public ProductionException()
        {
        }

        public ProductionException(string message) : base(message)
        {
        }

        public ProductionException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
