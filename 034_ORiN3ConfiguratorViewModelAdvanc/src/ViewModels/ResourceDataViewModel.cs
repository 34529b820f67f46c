/*
 * Holds one selectable list entry: its name, display text, condition sources and authority rows.
 * IsSelected raises change notifications, and ToString returns the display name.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Design.ORiN3.RemoteEngine.Internal.V1;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels;

internal partial class ResourceDataViewModel : ObservableObject
{
    public string Name { get; set; } = string.Empty;

    public string DisplayName { get; set; } = string.Empty;

    public IAuthConditionSource[] ConditionSources { get; set; } = Array.Empty<IAuthConditionSource>();

    public bool CanSelectTarget { get; set; }

    [ObservableProperty]
    private bool _isSelected;

    public ObservableCollection<AuthorityDataViewModel> Authorities { get; } = new();

    public override string? ToString() => this.DisplayName;
}
