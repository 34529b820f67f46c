namespace Design.ORiN3.RemoteEngine.Internal.V1
{
    /// <summary>
    /// A target of an authority.
    /// </summary>
    public interface IAuthorityTarget
    {
        AuthorityTargetType Type { get; }

        string Name { get; }
    }
}
