using Galvolix.CommonUtilities.IO.Persistence.DataAttribute;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Docking
{
    using type = Galvolix.CommonUtilities.Windows.Docking.Models.Types;

    /// <summary>
    /// <see cref="Galvolix.CommonUtilities.Windows.Docking.Models.ShowActionData"/>に関するデータ要素
    /// </summary>
    public enum ShowActionDataElem
    {
        /// <summary>
        /// 表示動作タイプ
        /// </summary>
        [EnumValue(typeof(type.ShowActionType))]
        Type,

        /// <summary>
        /// 表示動作の見ための開始位置
        /// </summary>
        [Int32Value]
        Source,

        /// <summary>
        /// 表示方法
        /// </summary>
        [EnumValue(typeof(type.DockItemShowMethodType))]
        ShowMethod,
        /// <summary>Alias of <see cref="ShowMethod"/>.</summary>
        [EnumValue(typeof(type.DockItemShowMethodType))]
        ShowMethodType = ShowMethod,

        /// <summary>
        /// ドック位置
        /// </summary>
        [EnumValue(typeof(type.DockPositionType))]
        DockPosition,
        /// <summary>Alias of <see cref="DockPosition"/>.</summary>
        [EnumValue(typeof(type.DockPositionType))]
        DockPositionType = DockPosition,

        /// <summary>
        /// フローティングウィンドウの高さ
        /// </summary>
        [DoubleValue]
        Height,
        /// <summary>Alias of <see cref="Height"/>.</summary>
        [DoubleValue]
        FloatingHeight = Height,

        /// <summary>
        /// フローティングウィンドウの横幅
        /// </summary>
        [DoubleValue]
        Width,
        /// <summary>Alias of <see cref="Width"/>.</summary>
        [DoubleValue]
        FloatingWidth = Width,

        /// <summary>
        /// フローティングウィンドウの上位置
        /// </summary>
        [DoubleValue]
        Top,
        /// <summary>Alias of <see cref="Top"/>.</summary>
        [DoubleValue]
        FloatingTop = Top,

        /// <summary>
        /// フローティングウィンドウの左位置
        /// </summary>
        [DoubleValue]
        Left,
        /// <summary>Alias of <see cref="Left"/>.</summary>
        [DoubleValue]
        FloatingLeft = Left,

        /// <summary>
        /// フローティングウィンドウのグループ番号
        /// </summary>
        [Int32Value]
        FloatingGroupNo,

        /// <summary>
        /// 表示動作の移動先
        /// </summary>
        [Int32Value]
        Target,

        /// <summary>
        /// 幅の大きさ
        /// </summary>
        [DoubleValue]
        Size,

        /// <summary>
        /// 幅の大きさの単位
        /// </summary>
        [EnumValue(typeof(type.SplitterUnitType))]
        SizeType,

        /// <summary>
        /// ドックの挿入向き
        /// </summary>
        [EnumValue(typeof(type.DockType))]
        Side,

        /// <summary>
        /// ドックアイテムの挿入先のインデックス番号
        /// </summary>
        [Int32Value]
        Index,

        /// <summary>
        /// 自動非表示かどうか
        /// </summary>
        [BoolValue]
        IsAutoHide
    }
}
