using System.ComponentModel.DataAnnotations;
using Galvolix.CommonUtilities.IO.Persistence.DataAttribute;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects
{
    /// <summary>
    /// ORiN3オブジェクトツリーデータファイルの <see cref="ORiN3ObjectsTreeV2.ORiN3ObjectsTreeItem"/>を表す要素
    /// </summary>
    /// <seealso cref="ORiN3ObjectsTreeV2.ORiN3ObjectsTreeItem"/>
    public enum ORiN3ObjectsTreeItemElem
    {
        /// <summary>
        /// ユニークなIDを表す要素
        /// </summary>
        /// <remarks>文字列。ユニークなID</remarks>
        [GuidValue]
        Id,
        
        /// <summary>
        /// オブジェクトの区分を表す要素
        /// </summary>
        /// <remarks><see cref="ORiN3ObjectType"/></remarks>
        [EnumValue(typeof(ORiN3ObjectType)), Required]
        ObjectType,
        
        /// <summary>
        /// ORiN3オブジェクトツリーデータファイルの <see cref="ORiN3ObjectsTreeV2.ORiN3ObjectsTreeItem"/>の配列
        /// </summary>
        [ArrayChildren(typeof(ORiN3ObjectsTreeItemElem))]
        Children
        // Alias of Children.
        , [ArrayChildren(typeof(ORiN3ObjectsTreeItemElem))] Items = Children
    }
}
