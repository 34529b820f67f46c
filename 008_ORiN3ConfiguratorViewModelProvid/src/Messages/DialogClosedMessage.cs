/*
 * Empty message record; any two instances compare equal by value.
 */
namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.Messages
{
    internal record DialogClosedMessage()
    {
    }
}
