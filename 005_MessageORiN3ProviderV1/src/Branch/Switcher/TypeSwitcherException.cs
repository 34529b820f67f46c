using System;

namespace Message.ORiN3.Provider.V1.Branch.Switcher
{
    /// <summary>
    /// Thrown by TypeSwitcher when the case it called failed; the failure is the inner exception and
    /// the type that was switched on is kept with it.
    /// </summary>
    public class TypeSwitcherException : Exception
    {
        /// <summary>The type the switch was made on (a value-type code, a oneof case or a CLR type).</summary>
        public object Type { get; }

        public TypeSwitcherException(object type, Exception innerException)
            : base($"Failed to execute the branch for the type. [type={type}]", innerException)
        {
            Type = type;
        }
    }
}
