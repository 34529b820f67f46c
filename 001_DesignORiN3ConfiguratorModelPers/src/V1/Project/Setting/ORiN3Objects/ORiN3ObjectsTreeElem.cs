using System.ComponentModel.DataAnnotations;
using Galvolix.CommonUtilities.IO.Persistence.DataAttribute;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects
{
    /// <summary>
    /// ORiN3オブジェクトツリーデータファイルの <see cref="ORiN3ObjectsTreeV2.ORiN3ObjectsTreeXml"/>を表す要素
    /// </summary>
    /// <seealso cref="ORiN3ObjectsTreeV2.ORiN3ObjectsTreeXml"/>
    public enum ORiN3ObjectsTreeElem
    {
        /// <summary>
        /// ORiN3オブジェクトツリーデータファイルのバージョン情報
        /// </summary>
        [Child(typeof(DataInformationElem)), Required]
        DataInformation,
        /// <summary>Alias of <see cref="DataInformation"/>.</summary>
        [Child(typeof(DataInformationElem)), Required]
        ORiN3ObjectsTreeInformation = DataInformation,
        
        /// <summary>
        /// ORiN3オブジェクトツリーデータファイルの <see cref="ORiN3ObjectsTreeV2.ORiN3ObjectsTreeItem"/>の配列
        /// </summary>
        [ArrayChildren(typeof(ORiN3ObjectsTreeItemElem))]
        Objects
        // Alias of Objects.
        , [ArrayChildren(typeof(ORiN3ObjectsTreeItemElem))] ORiN3ObjectsTree = Objects
    }
}
