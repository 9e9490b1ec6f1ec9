using System;

namespace ESRI.Production.Aeronautical.Engine
{
    /// <summary>
    /// Thrown when an invalid enum value is passed to a method, or set to a property.
    /// </summary>
    /// <remarks>
    /// The exception is constructed with the enum name and the invalid value, which are used
    /// to build a message describing what has occurred.
    /// <code>
    /// if (someInvalidValue) 
    ///     throw new InvalidEnumValueException("someEnumName", argumentPassedIn);
    /// </code>
    /// </remarks>
    class InvalidEnumValueException : Exception
    {
        /// <summary>
        /// The format must take {0} for the enum name and {1} for the value.
        /// </summary>
        public InvalidEnumValueException(string enumName, int invalidEnumValue) : base(string.Format(m_Message,enumName, invalidEnumValue))
        {
            m_invalidEnumValue  = invalidEnumValue;
            m_enumName          = enumName;
        }

        public static string m_Message
        {
            get
            {
                // The message format is shared with FoundationEngine.
                return FoundationEngine.m_Message;

            }
        }

        public string EnumName
        {
            get
            {
                return m_enumName;
            }
        }

        public int InvalidEnumValue
        {
            get
            {
                return m_invalidEnumValue;
            }
        }

        private int m_invalidEnumValue;

        private string m_enumName;
    }
}
