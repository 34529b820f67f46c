namespace Design.ORiN3.Provider.Core.Auth;

/// <summary>
/// The authorities an authority rule (AuthorityData.Name) can grant or deny. Each stands for the methods
/// <c>AuthorityNameExtensions.GetMethods</c> gives: "RemoteEngine.*" methods are checked by the remote engine core
/// (the rule's targets must be "All"), "Provider.*" methods by the provider the rule targets (by UniqueId or category).
/// </summary>
public enum AuthorityName
{
    /// <summary>
    /// Installing and uninstalling providers.
    /// </summary>
    ProviderInstallation,

    /// <summary>
    /// Restarting the remote engine.
    /// </summary>
    RemoteEngineRestart,

    /// <summary>
    /// Terminating provider processes.
    /// </summary>
    ProviderTermination,

    /// <summary>
    /// Using a provider.
    /// </summary>
    ProviderAccess,
}
