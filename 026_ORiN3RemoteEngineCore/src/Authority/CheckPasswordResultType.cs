/*
 * Result of a password check: match, mismatch, or no password set.
 */
namespace ORiN3.RemoteEngine.Core.Authority;

public enum CheckPasswordResultType
{
    Match = 0,
    Mismatch = 1,
    NotSet = 2,
}
