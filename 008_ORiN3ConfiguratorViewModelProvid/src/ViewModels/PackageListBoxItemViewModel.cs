/*
 * Wraps one package model as a list box row, exposing its id, comma-joined authors and
 * description, along with a text filter and an identity comparison.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Design.ORiN3.Configurator.Model.Packages;
using System;
using System.Linq;

namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.ViewModels;

internal partial class PackageListBoxItemViewModel : ObservableObject
{
    private PackageListBoxItemViewModel(IPackage model)
    {
        Model = model;

        // Installed and Updatable are copied once; later changes go through these observable
        // properties, not through the model.
        Installed = model.Installed;
        Updatable = model.Updatable;
    }

    [ObservableProperty]
    private bool _installed;

    [ObservableProperty]
    private bool _updatable;

    private IPackage Model { get; }

    public string PackageId => Model.Id;

    public string Authors => string.Join(", ", Model.Authors);

    public string Description => Model.Description;

    internal bool Equals(PackageListBoxItemViewModel other)
    {
        if (other is null)
        {
            return false;
        }
        // Two rows are equal only when they wrap the very same model instance.
        return ReferenceEquals(Model, other.Model);
    }

    internal bool IsMatched(string text)
    {
        // Case-insensitive substring test over the id, each author and the description; e.g. "arm"
        // matches an id of "RobotArm".
        return PackageId.Contains(text, StringComparison.InvariantCultureIgnoreCase)
            || Model.Authors.Any(author => author.Contains(text, StringComparison.InvariantCultureIgnoreCase))
            || Description.Contains(text, StringComparison.InvariantCultureIgnoreCase);
    }

    internal static PackageListBoxItemViewModel CreateFrom(IPackage model)
    {
        return new(model);
    }
}
