using Galvolix.CommonUtilities.IO.Persistence;

namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects
{
    /// <summary>
    /// <see cref="ExtensionElem"/>のデータセットインターフェース
    /// </summary>
    public interface IExtensionElemSetter : IDataSetter<ExtensionElem>
    {
        /// <summary>
        /// 拡張属性キー
        /// </summary>
        string Key { get; }

        /// <summary>
        /// 拡張属性値
        /// </summary>
        string Value { get; }
    }
}
