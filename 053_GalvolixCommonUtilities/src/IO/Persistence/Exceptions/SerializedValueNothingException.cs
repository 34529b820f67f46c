/*
 * Raised on write when a key's value is null or, for enum keys, undefined. The four-argument
 * constructor appends the value and both bounds in brackets to the message, and the protected
 * constructor serves runtime serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Galvolix.CommonUtilities.IO.Persistence.Exceptions
{
    [Serializable]
    public class SerializedValueNothingException : GalvolixPersistenceBaseException
    {
        public SerializedValueNothingException()
        {
        }

        public SerializedValueNothingException(string message, string value, string min, string max) : this($"{message} [value={value}, min={min}, max={max}]")
        { }

        public SerializedValueNothingException(string message) : base(message)
        { }

        public SerializedValueNothingException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected SerializedValueNothingException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
