namespace Design.ORiN3.RemoteEngine.Internal.V1
{
    /// <summary>
    /// A condition of an authority: the value of the condition source Name compared with Value.
    /// </summary>
    public interface IAuthorityCondition
    {
        ConditionType Type { get; }

        string Name { get; }

        string Value { get; }
    }
}
