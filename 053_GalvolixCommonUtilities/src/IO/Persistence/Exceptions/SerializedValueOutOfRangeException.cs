/*
 * Raised by the numeric attributes during reading when a value falls outside Min and Max. The
 * four-argument constructor appends the value and both bounds, already turned into strings, in
 * brackets to the message. The protected constructor serves runtime serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Galvolix.CommonUtilities.IO.Persistence.Exceptions
{
    [Serializable]
    public class SerializedValueOutOfRangeException : GalvolixPersistenceBaseException
    {
        public SerializedValueOutOfRangeException()
        {
        }

        public SerializedValueOutOfRangeException(string message, string value, string min, string max) : this($"{message} [value={value}, min={min}, max={max}]")
        { }

        public SerializedValueOutOfRangeException(string message) : base(message)
        {}

        public SerializedValueOutOfRangeException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected SerializedValueOutOfRangeException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
