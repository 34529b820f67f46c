namespace GalsaDex.RemoteEngine.Bootstrapper
{
    /// <summary>
    /// Action self-defined by user.
    /// </summary>
    internal enum InstallerActionType
    {
        /// <summary>
        /// Install
        /// </summary>
        Install = 0,
        /// <summary>
        /// Upgrade
        /// </summary>
        Upgrade,
        /// <summary>
        /// Remove
        /// </summary>
        Remove,
        /// <summary>
        /// Error
        /// </summary>
        Error
    }
}
