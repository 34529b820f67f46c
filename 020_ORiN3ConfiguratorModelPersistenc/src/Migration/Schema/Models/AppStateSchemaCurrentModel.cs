/*
 * Wraps the current app state setter in a schema model whose SchemaVersion is fixed at 2.
 */
using ORiN3.Configurator.Model.Persistence.App.AppState;
using ORiN3.Configurator.Model.Persistence.Migration.Contracts;

namespace ORiN3.Configurator.Model.Persistence.Migration.Schema.Models
{
    internal sealed record AppStateSchemaCurrentModel(
        AppStateElemSetter Setter)
        : IAppStateSchemaModel
    {
        public byte SchemaVersion => 2;
    }
}
