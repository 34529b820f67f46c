namespace ORiN3.Configurator.ViewModel.ObjectConfiguration;

/// <summary>
/// The dialogs this module registers (ObjectConfigurationModule); a member's name is the name the dialog is registered and opened under.
/// </summary>
internal enum DialogNames
{
    AddORiN3ProviderDialog,
    AddORiN3ObjectDialog,
    DictionaryEditorDialog,
    OptionEditorDialog,
    ORiN3ObjectEditorDialog,
}
