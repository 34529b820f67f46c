/*
 * Pairs a display name with a date-time kind; lists show it through ToString.
 */
namespace ORiN3.Configurator.ViewModel.Option.ViewModels
{
    using Design.ORiN3.Configurator.Model.Data.App.AppOption;

    public record DateTimeKindInfoViewModel(string DisplayName, AppDateTimeKind DateTimeKind)
    {
        public override string ToString() => DisplayName;
    }
}
