/*
 * Extends the inherited authority data with a comment and an identifier.
 */
namespace ORiN3.RemoteEngined.Data;

using System;
using Galvolix.Auth.Data;

public class AuthorityFileBodyData : AuthorityData
{
    public string Comment { get; set; } = string.Empty;

    /// <summary>
    /// Each new instance gets a fresh GUID string unless an initializer or deserializer supplies
    /// one.
    /// </summary>
    public string Id { get; init; } = System.Guid.NewGuid().ToString();
}
