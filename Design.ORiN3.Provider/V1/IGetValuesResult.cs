namespace Design.ORiN3.Provider.V1
{
    /// <summary>
    /// The outcome of reading one registered variable.
    /// </summary>
    public interface IGetValuesResult
    {
        bool Succeeded { get; }

        string Detail { get; }

        /// <summary>The value read; null when the read failed.</summary>
        object Value { get; }
    }
}
