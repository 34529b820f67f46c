/*
 * Wraps the version 1 app state setter in a schema model; its SchemaVersion is the constant 1.
 */
using ORiN3.Configurator.Model.Persistence.App.AppState.V1;
using ORiN3.Configurator.Model.Persistence.Migration.Contracts;

namespace ORiN3.Configurator.Model.Persistence.Migration.Schema.Models
{
    internal sealed record AppStateSchemaV1Model(
        AppStateElemSetter Setter)
        : IAppStateSchemaModel
    {
        public byte SchemaVersion => 1;
    }
}
