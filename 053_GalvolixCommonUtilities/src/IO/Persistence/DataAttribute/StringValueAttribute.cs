using System.Text.RegularExpressions;

namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute
{
    /// <summary>
    /// Specifies the validation range of the value.
    /// And if set, the value is validated when serializing.
    /// Can be set to the marked as field/property/type.
    /// </summary>
    public class StringValueAttribute : PersistenceBaseAttribute
    {
        /// <summary>
        /// int.MinValue is the value the parameterless constructor passes through, so a
        /// StringValueAttribute with no arguments always has this Length.
        /// </summary>
        public int Length { get; } = int.MinValue;
        public Regex Regex { get; }

        /// <inheritdoc />
        public StringValueAttribute() : this(int.MinValue) { }

        /// <inheritdoc />
        public StringValueAttribute(int maxLength)
        {
            Length = maxLength;
        }

        /// <inheritdoc />
        public StringValueAttribute(int length, string regex) : this(length)
        {
            // The pattern is compiled when the attribute is constructed, so an invalid pattern
            // throws at that point. Regex stays null when only a length is given.
            Regex = new Regex(regex);
        }
    }
}
