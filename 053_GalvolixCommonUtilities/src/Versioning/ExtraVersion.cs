using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Galvolix.CommonUtilities.Versioning
{
    /// <summary>
    /// It is an abstract class about the extra version.
    /// </summary>
    public abstract class ExtraVersion : IComparable<ExtraVersion>, IEquatable<ExtraVersion>
    {
        /// <summary>
        /// Provides versions with string array.
        /// </summary>
        public ReadOnlyMemory<string> Versions { get => _versions; }
        private readonly string[] _versions = default;

        /// <summary>
        /// It makes extra version without versions.
        /// </summary>
        protected ExtraVersion() => _versions = Array.Empty<string>();

        /// <summary>
        /// It makes extra version as many versions are given.
        /// </summary>
        /// <param name="versions"> string arrays of versions </param>
        /// <exception cref="ArgumentException"></exception>
        protected ExtraVersion(string[] versions)
        {
            // An empty array is refused because the parameterless constructor is the only way to
            // make a version with no parts.
            if (versions.Length == 0)
                throw new ArgumentException("Not a version compliant string.", nameof(versions));

            // An empty part comes from doubled or trailing dots, such as "-alpha..1" or "-alpha.",
            // and is rejected here.
            if (versions.Where(string.IsNullOrEmpty).Any())
                throw new ArgumentException("Not a version compliant string.", nameof(versions));

            _versions = versions;
        }

        /// <summary>
        /// Check to see if it is the same as the given version.
        /// </summary>
        /// <param name="other"> It's the standard of comparison. </param>
        /// <returns> It gives you the relationship between on the standard of the comparison and the current value. </returns>
        public int CompareTo(ExtraVersion other)
        {
            if (other is null)
                return 1;

            // A version with parts sorts before one without, so "1.0.0-alpha" is lower than
            // "1.0.0".
            if (this._versions.Length != 0 && other._versions.Length == 0)
                return -1;

            if (this._versions.Length == 0 && other._versions.Length != 0)
                return 1;

            // This is a reference check on the arrays, so two equal arrays built separately still
            // go through the loop below.
            if (this._versions == other._versions)
                return 0;

            var compare = new Regex(@"^[0-9]+$");
            var version_length = this._versions.Length < other._versions.Length ? other._versions.Length : this._versions.Length; ;
            for (var i = 0; i < version_length; i++)
            {
                // When every shared part is equal, the shorter list sorts first, so "alpha" is
                // lower than "alpha.1".
                if (this._versions.Length <= i)
                    return -1;

                if (other._versions.Length <= i)
                    return 1;

                var left = compare.Match(this._versions[i]);
                var right = compare.Match(other._versions[i]);

                var left_is_number = left.Success;
                var right_is_number = right.Success;

                // A part made only of digits sorts before any part that contains a letter or
                // hyphen.
                if (left_is_number && !right_is_number)
                    return -1;

                if (!left_is_number && right_is_number)
                    return 1;

                if (!left_is_number && !right_is_number)
                {
                    // Parts that are not numeric compare with the culture-sensitive string
                    // comparison rather than an ordinal one.
                    var result = this._versions[i].CompareTo(other._versions[i]);
                    if (result != 0)
                        return result;

                    continue;
                }

                if (left_is_number && right_is_number)
                {
                    // Digit-only parts compare by value without parsing, so parts of any length
                    // are ordered.
                    var l_number = this._versions[i].TrimStart('0');
                    var r_number = other._versions[i].TrimStart('0');

                    var result = l_number.Length != r_number.Length
                        ? l_number.Length.CompareTo(r_number.Length)
                        : string.CompareOrdinal(l_number, r_number);
                    if (result != 0)
                        return result;

                    continue;
                }
            }

            return 0;
        }

        public static bool operator >(ExtraVersion lhs, ExtraVersion rhs) => lhs.CompareTo(rhs) > 0;
        public static bool operator <(ExtraVersion lhs, ExtraVersion rhs) => lhs.CompareTo(rhs) < 0;
        public static bool operator >=(ExtraVersion lhs, ExtraVersion rhs) => lhs.CompareTo(rhs) >= 0;
        public static bool operator <=(ExtraVersion lhs, ExtraVersion rhs) => lhs.CompareTo(rhs) <= 0;
        /// <summary>
        /// The ordering operators call lhs.CompareTo, so a null left operand throws a
        /// NullReferenceException.
        /// </summary>
        public static bool operator ==(ExtraVersion lhs, ExtraVersion rhs) => lhs is null ? rhs is null : lhs.CompareTo(rhs) == 0;
        public static bool operator !=(ExtraVersion lhs, ExtraVersion rhs) => !(lhs == rhs);

        public override bool Equals(object obj) => Equals(obj as ExtraVersion);
        public bool Equals(ExtraVersion other)
        {
            if (other is null)
                return false;

            // A pre-release and build metadata holding the same parts are never Equals, because
            // the runtime types must match.
            return ReferenceEquals(this, other) ||
                (GetType() == other.GetType() && this.CompareTo(other) == 0);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                foreach (var it in _versions)
                    hash = hash * 31 + it.TrimStart('0').GetHashCode();
                return hash;
            }
        }

    }
}
