/*
 * Raised when a value read for a key is null or, for enum keys, undefined. The four-argument
 * constructor folds the value and bounds into the message, so "m" with 5, 0 and 3 becomes "m
 * [value=5, min=0, max=3]". The protected constructor supports runtime serialization.
 */
using System;
using System.Runtime.Serialization;

namespace Galvolix.CommonUtilities.IO.Persistence.Exceptions
{
    [Serializable]
    public class DeserializedValueNothingException : GalvolixPersistenceBaseException
    {
        public DeserializedValueNothingException()
        {
        }

        public DeserializedValueNothingException(string message, string value, string min, string max) : this($"{message} [value={value}, min={min}, max={max}]")
        { }

        public DeserializedValueNothingException(string message) : base(message)
        { }

        public DeserializedValueNothingException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected DeserializedValueNothingException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
