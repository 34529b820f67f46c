namespace Design.ORiN3.Configurator.ViewModel.ObjectConfiguration
{
    /// <summary>
    /// The option that the option editor dialog returns, as JSON.
    /// </summary>
    public interface IEditOptionResult
    {
        string JsonString { get; }
    }
}
