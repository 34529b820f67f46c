using System.ComponentModel.DataAnnotations;
using Galvolix.CommonUtilities.IO.Persistence.DataAttribute;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting
{
    /// <summary>
    /// プロジェクト設定データファイルの内容を表す要素
    /// </summary>
    public enum ProjectElem
    {
        /// <summary>
        /// プロジェクト設定データファイルのバージョン情報
        /// </summary>
        [Child(typeof(DataInformationElem)), Required]
        DataInformation,
        /// <summary>Alias of <see cref="DataInformation"/>.</summary>
        [Child(typeof(DataInformationElem)), Required]
        DataInformationElem = DataInformation,

        /// <summary>
        /// diffコマンドで差分元(左側)にする必要がある情報
        /// </summary>
        [Child(typeof(DiffKeyElem))]
        DiffKey,
        /// <summary>Alias of <see cref="DiffKey"/>.</summary>
        [Child(typeof(DiffKeyElem))]
        Diffkey = DiffKey,

        /// <summary>
        /// プロジェクトIDを表す要素
        /// </summary>
        [GuidValue]
        Id,

        /// <summary>
        /// プロジェクト名を表す要素
        /// </summary>
        [StringValue]
        Name,

        /// <summary>
        /// プロジェクトの説明を表す要素
        /// </summary>
        [StringValue]
        Comment
    }
}
