/*
 * Declares two serializable exception types. Neither adds members: each only passes an optional
 * message and inner exception to Exception, so callers can catch the two failure kinds separately.
 */
using System;
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geoprocessor;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Display;
using ESRI.ArcGIS.DataSourcesRaster;

namespace ESRI.Production.Aeronautical.Engine.Annotation
{
    /// <summary>
    /// The Serializable attribute and the protected serialization constructor together let runtime
    /// serialization rebuild instances.
    /// </summary>
    [Serializable()]
    class AnnotationCreationException : Exception
    {
        public AnnotationCreationException()
        {
        }

        public AnnotationCreationException(string strMessage)
            : base(strMessage)
        {
        }

        public AnnotationCreationException(string strMessage, Exception oInner)
            : base(strMessage, oInner)
        {
        }

        /// <summary>
        /// Runtime deserialization calls this to restore the message and inner exception from the
        /// SerializationInfo.
        /// </summary>
        protected AnnotationCreationException(System.Runtime.Serialization.SerializationInfo oInfo, System.Runtime.Serialization.StreamingContext tContext)
            : base(oInfo, tContext)
        {
        }
    }

    [Serializable()]
    class InconsistentLabelEngineException : Exception
    {
        public InconsistentLabelEngineException()
        {
        }

        public InconsistentLabelEngineException(string strMessage)
            : base(strMessage)
        {
        }

        public InconsistentLabelEngineException(string strMessage, Exception oInner)
            : base(strMessage, oInner)
        {
        }

        /// <summary>
        /// This constructor does the same job for the second exception type.
        /// </summary>
        protected InconsistentLabelEngineException(System.Runtime.Serialization.SerializationInfo oInfo, System.Runtime.Serialization.StreamingContext tContext)
            : base(oInfo, tContext)
        {
        }
    }
}
