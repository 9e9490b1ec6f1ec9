using System;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// This exception should be thrown when geometry with unsupported type is passed. 
    /// Any geometry with type for which this exception is not thrown, should be handled properly by code.    
    /// </summary>
    class UnsupportedGeometryException : Exception
    {
        /// <summary>
        /// No parameterless constructor exists, so every throw site must supply a message; the
        /// second overload also keeps the underlying cause.
        /// </summary>
        public UnsupportedGeometryException(string message) : base(message) { }

        public UnsupportedGeometryException(string message, Exception innerException) : base(message, innerException) { }
    }
}
