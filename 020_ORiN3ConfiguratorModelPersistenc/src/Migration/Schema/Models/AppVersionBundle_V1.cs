/*
 * Groups parsed app option and app state models with app config and package feed kept as raw JSON
 * text.
 */
using ORiN3.Configurator.Model.Persistence.Migration.Contracts;
namespace ORiN3.Configurator.Model.Persistence.Migration.Schema.Models
{
    internal sealed record AppVersionBundle_V1(
        IAppOptionSchemaModel AppOption,
        IAppStateSchemaModel AppState,
        string AppConfigJson,
        string PackageFeedJson)
    : IAppVersionBundle;
}
