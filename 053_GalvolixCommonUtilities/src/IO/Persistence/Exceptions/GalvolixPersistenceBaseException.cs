/*
 * Common base of the persistence exceptions, so catching it covers the null and out-of-range
 * failures thrown by the attributes. Its constructors only forward to ApplicationException.
 */
using System;
using System.Runtime.Serialization;

namespace Galvolix.CommonUtilities.IO.Persistence.Exceptions
{
    public class GalvolixPersistenceBaseException : ApplicationException
    {
        public GalvolixPersistenceBaseException()
        {
        }

        public GalvolixPersistenceBaseException(string message) : base(message)
        {
        }

        public GalvolixPersistenceBaseException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected GalvolixPersistenceBaseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
