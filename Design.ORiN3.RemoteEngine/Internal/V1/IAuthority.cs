namespace Design.ORiN3.RemoteEngine.Internal.V1
{
    /// <summary>
    /// An authority to add or update: whether the resource Name is allowed or denied, under which
    /// conditions and for which targets.
    /// </summary>
    public interface IAuthority
    {
        /// <summary>
        /// Read when updating; ignored when adding.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// The name of the authority resource.
        /// </summary>
        string Name { get; }

        ActionType Effect { get; }

        string Comment { get; }

        IAuthorityCondition[] Conditions { get; }

        IAuthorityTarget[] Targets { get; }
    }
}
