/*
 * Wraps the version 1 app option setter in a schema model whose SchemaVersion is fixed at 1.
 */
using ORiN3.Configurator.Model.Persistence.App.AppOption.V1;
using ORiN3.Configurator.Model.Persistence.Migration.Contracts;

namespace ORiN3.Configurator.Model.Persistence.Migration.Schema.Models
{
    internal sealed record AppOptionSchemaV1Model(
        AppOptionElemSetter Setter)
        : IAppOptionSchemaModel
    {
        public byte SchemaVersion => 1;
    }
}
