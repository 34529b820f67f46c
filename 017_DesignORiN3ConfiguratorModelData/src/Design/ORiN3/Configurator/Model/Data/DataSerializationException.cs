using System;

namespace Design.ORiN3.Configurator.Model.Data
{
    /// <summary>
    /// Raised when data cannot be turned into or read from its persisted form.
    /// </summary>
    public class DataSerializationException : ApplicationException
    {
        public DataSerializationException()
        {
        }

        public DataSerializationException(string message) : base(message)
        {
        }

        public DataSerializationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
