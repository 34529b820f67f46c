/*
 * Defines one options tab: its header, saving its values, and change reporting.
 */
namespace ORiN3.Configurator.ViewModel.Option.ViewModels;

internal interface ITabItemViewModel
{
    string Header { get; }

    void SaveData();

    bool IsChanged { get; }
}
