/*
 * Parameters for updating an authority, where only CreatedDatetime and Version are declared
 * non-nullable.
 */
using Galvolix.Auth.Data;

namespace ORiN3.RemoteEngine.Core.Configs;

#nullable enable

public record UpdateAuthorityParameter(
    string? Id,
    string? Name,
    string CreatedDatetime,
    string Version,
    string? Effect, 
    AuthTarget[]? Targets,
    AuthCondition[]? Conditions,
    string? Comment);
