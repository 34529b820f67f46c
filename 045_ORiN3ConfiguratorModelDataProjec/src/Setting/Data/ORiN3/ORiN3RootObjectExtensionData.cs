/*
 * A key–value entry whose Guid is fixed at initialization; key and value start as empty strings
 * and stay editable.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

internal class ORiN3RootObjectExtensionData : IORiN3RootObjectExtensionData
{
    public Guid Guid { get; init; }

    public string Key { get; set; } = string.Empty;

    public string Value { get; set; } = string.Empty;
}
