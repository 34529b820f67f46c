/*
 * Exception for project data serialization failures; beyond its constructors it adds nothing to
 * ApplicationException.
 */
using System.Runtime.Serialization;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Exceptions
{
    [Serializable]
    public class ProjectDataSerializationException : ApplicationException
    {
        public ProjectDataSerializationException()
        {
        }

        public ProjectDataSerializationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Wraps the underlying error so that its details stay on InnerException.
        /// </summary>
        public ProjectDataSerializationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor for runtime serialization.
        /// </summary>
        protected ProjectDataSerializationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
