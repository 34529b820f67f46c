/*
 * Raised by AsyncLock.LockAsync when a wait fails for reasons other than cancellation; offers the
 * four usual constructors, the serialization one included.
 */
using System;
using System.Runtime.Serialization;

namespace Galvolix.CommonUtilities.Tasks
{
    [Serializable]
    public class AsyncLockException : ApplicationException
    {
        public AsyncLockException()
        {
        }

        public AsyncLockException(string message) : base(message)
        {
        }

        public AsyncLockException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected AsyncLockException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
