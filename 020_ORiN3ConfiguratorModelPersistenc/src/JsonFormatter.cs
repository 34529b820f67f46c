/*
 * Serializes and deserializes persistence data as JSON by handing every call to one private
 * JsonHelper. That helper's options carry ObjectDictionaryConverter instances built for the
 * project, monitoring, app-state and app-option element types. The constructor registers the
 * converters before any call reaches the helper, so every Serialize and Deserialize on a formatter
 * uses the same options. Those options give camel-case names and indented output, allow trailing
 * commas and skip comments on read.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState;
using Design.ORiN3.Configurator.Model.Persistence.App.AppState.V1;
using Design.ORiN3.Configurator.Model.Persistence.V1;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Monitoring;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;
using Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.Telemetry;
using ExtensionElem = Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects.ExtensionElem;
using ProjectElem = Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ProjectElem;

namespace ORiN3.Configurator.Model.Persistence
{
    /// <summary>
    /// <see cref="IFormatter"/> implementation.
    /// </summary>
    public class JsonFormatter : IFormatter
    {
        /// <summary>
        /// Owned by this formatter alone, so the converters added in the constructor change only
        /// this instance's options. Two formatters never share or alter each other's settings.
        /// </summary>
        private readonly JsonHelper _jsonHelper = new JsonHelper();

        /// <summary>
        /// Initializes a new instance of the <see cref="JsonFormatter"/> class.
        /// </summary>
        public JsonFormatter()
        {
            // Some types exist in both App.AppState and App.AppState.V1, such as AppStateElem and
            // PackageSourceStateElem. They are written with full namespaces because both
            // namespaces are imported and the short name would be ambiguous. Each listed variant
            // gets its own converter.
            var converters = new List<JsonConverter>
            {
                new ObjectDictionaryConverter<DataInformationElem>(),
                new ObjectDictionaryConverter<ToolInformationElem>(),
                new ObjectDictionaryConverter<DiffKeyElem>(),
                new ObjectDictionaryConverter<ProjectElem>(),
                new ObjectDictionaryConverter<MonitoringDataElem>(),
                new ObjectDictionaryConverter<ExtensionElem>(),
                new ObjectDictionaryConverter<TelemetryEndpointElem>(),
                new ObjectDictionaryConverter<ORiN3ObjectsDataElem>(),
                new ObjectDictionaryConverter<ORiN3RemoteEngineElem>(),
                new ObjectDictionaryConverter<ORiN3RootObjectElem>(),
                new ObjectDictionaryConverter<ORiN3ControllerElem>(),
                new ObjectDictionaryConverter<ORiN3ModuleElem>(),
                new ObjectDictionaryConverter<ORiN3VariableElem>(),
                new ObjectDictionaryConverter<ORiN3EventElem>(),
                new ObjectDictionaryConverter<ORiN3FileElem>(),
                new ObjectDictionaryConverter<ORiN3JobElem>(),
                new ObjectDictionaryConverter<ORiN3StreamElem>(),
                new ObjectDictionaryConverter<ORiN3ObjectsTreeElem>(),
                new ObjectDictionaryConverter<ORiN3ObjectsTreeItemElem>(),
                new ObjectDictionaryConverter<Design.ORiN3.Configurator.Model.Persistence.App.AppState.V1.AppStateElem>(),
                new ObjectDictionaryConverter<Design.ORiN3.Configurator.Model.Persistence.App.AppState.AppStateElem>(),
                new ObjectDictionaryConverter<ProjectInformationElem>(),
                new ObjectDictionaryConverter<MainWindowStateElem>(),
                new ObjectDictionaryConverter<UndoBufferStateElem>(),
                new ObjectDictionaryConverter<TreeItemStateElem>(),
                new ObjectDictionaryConverter<LogPanelStateElem>(),
                new ObjectDictionaryConverter<Design.ORiN3.Configurator.Model.Persistence.App.AppState.V1.PackageSourceStateElem>(),
                new ObjectDictionaryConverter<Design.ORiN3.Configurator.Model.Persistence.App.AppState.PackageSourceStateElem>(),
                new ObjectDictionaryConverter<DockControlStateElem>(),
                new ObjectDictionaryConverter<Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking.ProjectDisplayStateElem>(),
                new ObjectDictionaryConverter<DockStateElem>(),
                new ObjectDictionaryConverter<DataIdInformationElem>(),
                new ObjectDictionaryConverter<ColumnInformationElem>(),
                new ObjectDictionaryConverter<ShowActionDataElem>(),
                new ObjectDictionaryConverter<AppOptionElem>(),
                new ObjectDictionaryConverter<ProxyElem>(),
                new ObjectDictionaryConverter<BypassElem>(),
                new ObjectDictionaryConverter<EnvironmentElem>(),
                new ObjectDictionaryConverter<DateTimeKindElem>(),
                new ObjectDictionaryConverter<DisplaySuppressibleDialogDataElem>(),
                new ObjectDictionaryConverter<MonitoringDataElem>(),
                new ObjectDictionaryConverter<MonitoringGroupElem>(),
                new ObjectDictionaryConverter<MonitoringTargetElem>(),
            };

            // This must stay in the constructor. System.Text.Json rejects changes to an options
            // object once it has been used to serialize or deserialize, so adding converters later
            // would throw InvalidOperationException.
            _jsonHelper.AddConverters(converters);
        }

        /// <inheritdoc />
        public string Serialize<T>(T data)
        {
            // Output is indented JSON with camel-case property names, written with the converters
            // registered above.
            return _jsonHelper.Serialize(data);
        }

        /// <inheritdoc />
        public T? Deserialize<T>(string data)
        {
            // Returns null when the text is the JSON literal null. Malformed JSON, or JSON that
            // does not fit T, raises JsonException from System.Text.Json.
            return _jsonHelper.Deserialize<T>(data);
        }
    }
}
