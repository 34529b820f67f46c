/*
 * Supplies the data for each element of the YAML ORiN3 objects section when asked for it by
 * element kind. Each Get call reads the ORiN3 objects from the project vault. It then returns the
 * Id as is, a getter for the info or diff-key block, or an array of per-object getters. Only
 * remote engines and root objects also receive the crypto service. Kinds not handled raise
 * ProjectDataSerializationException.
 */
using System.Linq;
using Galvolix.CommonUtilities.IO.Persistence;

using YamlFormat = Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects;
using DomainModel = Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using DomainModelORiN3 = Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Exceptions;

namespace ORiN3.Configurator.Model.Persistence.Project.Setting.ORiN3
{
    /// <summary>
    /// ORiN3 情報を YAML 形式で永続化するクラスです。
    /// </summary>
    public class ORiN3ObjectsDataElemGetter : IDataGetter<YamlFormat.ORiN3ObjectsDataElem>
    {
        /// <summary>
        /// Queried on every Get call, so results reflect the vault's contents at that moment rather
        /// than at construction.
        /// </summary>
        private DomainModel.IProjectsVault _projectsVault;

        /// <summary>
        /// Passed on only to the remote-engine and root-object getters; the other object getters
        /// are built without it.
        /// </summary>
        private Design.ORiN3.Configurator.ICryptoService _cryptoService;

        /// <summary>
        /// クラス <see cref="ORiN3ObjectsDataElemGetter"/> の新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="projectsVault">プロジェクト載置所。</param>
        /// <param name="cryptoService">暗号処理サービス。</param>
        public ORiN3ObjectsDataElemGetter(DomainModel.IProjectsVault projectsVault, Design.ORiN3.Configurator.ICryptoService cryptoService)
        {
            _projectsVault = projectsVault;
            _cryptoService = cryptoService;
        }

        /// <inheritdoc />
        public object Get(YamlFormat.ORiN3ObjectsDataElem dataType)
        {
            // Fetched before the switch, so even a request for the Id or for an unsupported kind
            // performs this vault lookup first.
            var projects = _projectsVault.GetORiN3Objects();

            // ToArray builds the getters right away, one per object, so an empty collection yields
            // an empty array. Any enum value not listed here, such as an integer cast to the enum,
            // reaches the default arm and throws.
            return dataType switch
            {
                YamlFormat.ORiN3ObjectsDataElem.Info => new DataInformationElemGetter(projects.CreatedDateTime, nameof(YamlFormat.ORiN3ObjectsDataElem)),
                YamlFormat.ORiN3ObjectsDataElem.DiffKey => new DiffKeyElemGetter(projects.DiffKey),
                YamlFormat.ORiN3ObjectsDataElem.Id => projects.Id,
                YamlFormat.ORiN3ObjectsDataElem.ORiN3s => projects.GetORiN3s().Select(x => new ORiN3RemoteEngineElemGetter(_cryptoService, x)).ToArray(),
                YamlFormat.ORiN3ObjectsDataElem.Roots => projects.GetORiN3RootObjects().Select(x => new ORiN3RootObjectElemGetter(_cryptoService, x)).ToArray(),
                YamlFormat.ORiN3ObjectsDataElem.Controllers => projects.GetORiN3Controllers().Select(x => new ORiN3ControllerElemGetter(x)).ToArray(),
                YamlFormat.ORiN3ObjectsDataElem.Modules => projects.GetORiN3Modules().Select(x => new ORiN3ModuleElemGetter(x)).ToArray(),
                YamlFormat.ORiN3ObjectsDataElem.Variables => projects.GetORiN3Variables().Select(x => new ORiN3VariableElemGetter(x)).ToArray(),
                YamlFormat.ORiN3ObjectsDataElem.Events => projects.GetORiN3Events().Select(x => new ORiN3EventElemGetter(x)).ToArray(),
                YamlFormat.ORiN3ObjectsDataElem.Files => projects.GetORiN3Files().Select(x => new ORiN3FileElemGetter(x)).ToArray(),
                YamlFormat.ORiN3ObjectsDataElem.Jobs => projects.GetORiN3Jobs().Select(x => new ORiN3JobElemGetter(x)).ToArray(),
                YamlFormat.ORiN3ObjectsDataElem.Streams => projects.GetORiN3Streams().Select(x => new ORiN3StreamElemGetter(x)).ToArray(),
                _ => throw new ProjectDataSerializationException($"{nameof(ORiN3ObjectsDataElemGetter)} does not support {dataType}."),
            };
        }
    }
}
