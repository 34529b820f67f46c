/*
 * Exception for project data deserialization failures, derived from ApplicationException and
 * marked serializable, with the usual constructor set.
 */
using System.Runtime.Serialization;

namespace Design.ORiN3.Configurator.Model.Data.Project.Setting.Exceptions
{
    [Serializable]
    public class ProjectDataDeserializationException : ApplicationException
    {
        public ProjectDataDeserializationException()
        {
        }

        public ProjectDataDeserializationException(string message) : base(message)
        {
        }

        public ProjectDataDeserializationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor used by runtime serialization to rebuild the exception from stored state.
        /// </summary>
        protected ProjectDataDeserializationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
