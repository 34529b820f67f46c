/*
 * Authority data plus an Id and a Comment, both empty by default.
 */
using Galvolix.Auth.Data;

namespace ORiN3.RemoteEngine.Core.Authority;

internal class AuthorityEx : AuthorityData
{
    public string Id { get; set; } = string.Empty;
    public string Comment { get; set; } = string.Empty;
}
