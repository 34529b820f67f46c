/*
 * Defines an enum with three option value kinds: String, Integer and Bool.
 */
namespace ORiN3.Configurator.ViewModel.ObjectConfiguration.ViewModels
{
    enum OptionType
    {
        String,
        Integer,
        Bool,
    }
}
