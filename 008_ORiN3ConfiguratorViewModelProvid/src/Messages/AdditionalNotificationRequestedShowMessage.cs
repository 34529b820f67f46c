/*
 * Message record holding a main text and a detail text.
 */
namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.Messages
{
    internal record AdditionalNotificationRequestedShowMessage(string Message, string DetailMessage)
    {
    }
}
