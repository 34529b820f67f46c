/*
 * Thrown by AsyncLock's releaser when releasing the semaphore fails, wrapping the original error;
 * provides the four usual constructors, the serialization one included.
 */
using System;
using System.Runtime.Serialization;

namespace Galvolix.CommonUtilities.Tasks
{
    [Serializable]
    public class AsyncLockReleaserException : ApplicationException
    {
        public AsyncLockReleaserException()
        {
        }

        public AsyncLockReleaserException(string message) : base(message)
        {
        }

        public AsyncLockReleaserException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected AsyncLockReleaserException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
