namespace Design.ORiN3.RemoteEngine.Internal.V1
{
    /// <summary>
    /// A value a condition can test, with the condition types it allows.
    /// </summary>
    public interface IAuthConditionSource
    {
        string Name { get; }

        ConditionType[] Types { get; }
    }
}
