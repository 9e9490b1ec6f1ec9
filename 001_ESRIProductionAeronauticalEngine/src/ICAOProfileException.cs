using System;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// This exception should be thrown if unknown problem occur during execution of ICAOProfile.
    /// </summary>
    class ICAOProfileException : Exception
    {
        public ICAOProfileException(string message) : base(message) { }

        /// <summary>
        /// Wraps the failure that caused this one, keeping its type and stack trace as
        /// InnerException.
        /// </summary>
        public ICAOProfileException(string message, Exception innerException) : base(message, innerException) { }
    }
}
