namespace Design.ORiN3.Provider.V1
{
    /// <summary>
    /// The outcome of writing one registered variable.
    /// </summary>
    public interface ISetValuesResult
    {
        bool Succeeded { get; }

        string Detail { get; }
    }
}
