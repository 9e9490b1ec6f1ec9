/*
 * Defines an exception type that can carry a message and an inner exception, all passed to the
 * base Exception, plus a constructor for rebuilding it from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// With no access modifier, this class is internal.
    /// </summary>
    class UniqueFileNameNotFoundException : Exception
    {
        public UniqueFileNameNotFoundException() : base()
        {
            
        }
        public UniqueFileNameNotFoundException(string message) : base(message)
        {
            
        }

        public UniqueFileNameNotFoundException(string message, Exception inner) : base(message, inner)
        {
            
        }

        /// <summary>
        /// Restores message and inner exception from the serialized form through the base
        /// constructor.
        /// </summary>
        public UniqueFileNameNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            
        }
    }
}
