using Design.ORiN3.Provider.Core.Auth;
using Galvolix.Auth.Data;

namespace ORiN3.Provider.Core.Auth;

/// <summary>
/// What each <see cref="AuthorityName"/> covers: its methods, the conditions its rules may have, its display names
/// and the version of its definition.
/// </summary>
public static class AuthorityNameExtensions
{
    /// <summary>
    /// The version of the authority definitions, stored in each rule.
    /// </summary>
    private const string _version = "1";

    /// <summary>
    /// The conditions every authority's rules may have: the two addresses the core can tell.
    /// </summary>
    private static readonly AuthConditionName[] _conditions = [AuthConditionName.DstIpAddress, AuthConditionName.SelfIpAddress];

    public static string GetVersion(this AuthorityName authorityName)
    {
        _ = GetMethods(authorityName);
        return _version;
    }

    /// <summary>
    /// The method names a rule of this authority applies to (the core checks "RemoteEngine." + RPC name).
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">The value is no authority.</exception>
    public static string[] GetMethods(this AuthorityName authorityName)
    {
        return authorityName switch
        {
            AuthorityName.ProviderInstallation => ["RemoteEngine.InstallProvider", "RemoteEngine.UninstallProvider"],
            AuthorityName.RemoteEngineRestart => ["RemoteEngine.Restart"],
            AuthorityName.ProviderTermination => ["RemoteEngine.TerminateProvider"],
            AuthorityName.ProviderAccess => ["Provider.Access"],
            _ => throw new ArgumentOutOfRangeException(nameof(authorityName), authorityName, "Unknown authority name."),
        };
    }

    public static AuthConditionName[] GetConditions(this AuthorityName authorityName)
    {
        _ = GetMethods(authorityName);
        return [.. _conditions];
    }

    /// <summary>
    /// The display names by culture name ("default" for any culture).
    /// </summary>
    public static Dictionary<string, string> GetDisplayName(this AuthorityName authorityName)
    {
        var text = authorityName switch
        {
            AuthorityName.ProviderInstallation => "Install and uninstall providers",
            AuthorityName.RemoteEngineRestart => "Restart the remote engine",
            AuthorityName.ProviderTermination => "Terminate providers",
            AuthorityName.ProviderAccess => "Use providers",
            _ => throw new ArgumentOutOfRangeException(nameof(authorityName), authorityName, "Unknown authority name."),
        };
        return new Dictionary<string, string> { { "default", text } };
    }
}
