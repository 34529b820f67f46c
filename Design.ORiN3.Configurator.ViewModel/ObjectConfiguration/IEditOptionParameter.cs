namespace Design.ORiN3.Configurator.ViewModel.ObjectConfiguration
{
    /// <summary>
    /// What the option editor dialog edits: the option of an object of a provider's class.
    /// The class is looked up by <see cref="ClassInfoId"/>, else by <see cref="TypeName"/>.
    /// </summary>
    public interface IEditOptionParameter
    {
        string ProviderId { get; }

        string ProviderVersion { get; }

        string OptionJson { get; }

        string ClassInfoId { get; }

        string TypeName { get; }

        bool UseDefaultOption { get; }
    }
}
