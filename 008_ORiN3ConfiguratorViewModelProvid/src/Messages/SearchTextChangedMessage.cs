/*
 * Message record holding a single search text string.
 */
namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.Messages
{
    internal record SearchTextChangedMessage(string SearchText)
    {
    }
}
