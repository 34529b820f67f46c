using System;

namespace Galvolix.CommonUtilities
{
    /// <summary>
    /// Thrown when an operation could not be carried out; the cause, if any, is the inner exception.
    /// </summary>
    public class OperationFaliedException : Exception
    {
        public OperationFaliedException(string message) : base(message) { }
        public OperationFaliedException(string message, Exception innerException) : base(message, innerException) { }
    }
}
