using System.ComponentModel.DataAnnotations;
using Galvolix.CommonUtilities.IO.Persistence.DataAttribute;
using Design.ORiN3.Configurator.Model.Data;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects
{
    /// <summary>
    /// ORiN3オブジェクト情報データファイルの <see cref="ORiN3ObjectsDataV2.ORiN3ObjectsDataXml"/>を表す要素
    /// </summary>
    /// <seealso cref="ORiN3ObjectsDataV2.ORiN3ObjectsDataXml"/>
    public enum ORiN3ObjectsDataElem
    {
        /// <summary>
        /// ORiN3オブジェクト情報データファイルのバージョン情報
        /// </summary>
        [Child(typeof(DataInformationElem)), Required]
        DataInformation,
        /// <summary>Alias of <see cref="DataInformation"/>.</summary>
        [Child(typeof(DataInformationElem)), Required]
        Info = DataInformation,
        /// <summary>
        /// diffコマンドで差分元(左側)にする必要がある情報
        /// </summary>
        [Child(typeof(DiffKeyElem))]
        DiffKey,
        /// <summary>
        /// プロジェクトIDを表す要素
        /// </summary>
        /// <remarks>文字列。ユニークなID</remarks>
        [GuidValue]
        Id,
        /// <summary>
        /// ORiN3オブジェクト情報データファイルの <see cref="ORiN3ObjectsDataV2.ORiN3RemoteEngineInfo"/>の配列
        /// </summary>
        [ArrayChildren(typeof(ORiN3RemoteEngineElem))]
        RemoteEngines,
        /// <summary>Alias of <see cref="RemoteEngines"/>.</summary>
        [ArrayChildren(typeof(ORiN3RemoteEngineElem))]
        ORiN3s = RemoteEngines,
        /// <summary>Alias of <see cref="RemoteEngines"/>.</summary>
        [ArrayChildren(typeof(ORiN3RemoteEngineElem))]
        ORiN3RemoteEngine = RemoteEngines,
        /// <summary>
        /// ORiN3オブジェクト情報データファイルの <see cref="ORiN3ObjectsDataV2.ORiN3RootInfo"/>の配列
        /// </summary>
        [ArrayChildren(typeof(ORiN3RootObjectElem))]
        RootObjects,
        /// <summary>Alias of <see cref="RootObjects"/>.</summary>
        [ArrayChildren(typeof(ORiN3RootObjectElem))]
        Roots = RootObjects,
        /// <summary>Alias of <see cref="RootObjects"/>.</summary>
        [ArrayChildren(typeof(ORiN3RootObjectElem))]
        ORiN3RootObject = RootObjects,
        /// <summary>
        /// ORiN3オブジェクト情報データファイルの <see cref="ORiN3ObjectsDataV2.ORiN3ControllerInfo"/>の配列
        /// </summary>
        [ArrayChildren(typeof(ORiN3ControllerElem))]
        Controllers,
        /// <summary>Alias of <see cref="Controllers"/>.</summary>
        [ArrayChildren(typeof(ORiN3ControllerElem))]
        ORiN3Controller = Controllers,
        /// <summary>
        /// ORiN3オブジェクト情報データファイルの <see cref="ORiN3ObjectsDataV2.ORiN3ModuleInfo"/>の配列
        /// </summary>
        [ArrayChildren(typeof(ORiN3ModuleElem))]
        Modules,
        /// <summary>Alias of <see cref="Modules"/>.</summary>
        [ArrayChildren(typeof(ORiN3ModuleElem))]
        ORiN3Module = Modules,
        /// <summary>
        /// ORiN3オブジェクト情報データファイルの <see cref="ORiN3ObjectsDataV2.ORiN3VariableInfo"/>の配列
        /// </summary>
        [ArrayChildren(typeof(ORiN3VariableElem))]
        Variables,
        /// <summary>Alias of <see cref="Variables"/>.</summary>
        [ArrayChildren(typeof(ORiN3VariableElem))]
        ORiN3Variable = Variables,
        /// <summary>
        /// ORiN3オブジェクト情報データファイルの <see cref="ORiN3ObjectsDataV2.ORiN3EventInfo"/>の配列
        /// </summary>
        [ArrayChildren(typeof(ORiN3EventElem))]
        Events,
        /// <summary>Alias of <see cref="Events"/>.</summary>
        [ArrayChildren(typeof(ORiN3EventElem))]
        ORiN3Event = Events,
        /// <summary>
        /// ORiN3オブジェクト情報データファイルの <see cref="ORiN3ObjectsDataV2.ORiN3FileInfo"/>の配列
        /// </summary>
        [ArrayChildren(typeof(ORiN3FileElem))]
        Files,
        /// <summary>Alias of <see cref="Files"/>.</summary>
        [ArrayChildren(typeof(ORiN3FileElem))]
        ORiN3File = Files,
        /// <summary>
        /// ORiN3オブジェクト情報データファイルの <see cref="ORiN3ObjectsDataV2.ORiN3JobInfo"/>の配列
        /// </summary>
        [ArrayChildren(typeof(ORiN3JobElem))]
        Jobs,
        /// <summary>Alias of <see cref="Jobs"/>.</summary>
        [ArrayChildren(typeof(ORiN3JobElem))]
        ORiN3Job = Jobs,
        /// <summary>
        /// ORiN3オブジェクト情報データファイルの <see cref="ORiN3ObjectsDataV2.ORiN3StreamInfo"/>の配列
        /// </summary>
        [ArrayChildren(typeof(ORiN3StreamElem))]
        Streams
        // Alias of Streams.
        , [ArrayChildren(typeof(ORiN3StreamElem))] ORiN3Stream = Streams
    }
}
