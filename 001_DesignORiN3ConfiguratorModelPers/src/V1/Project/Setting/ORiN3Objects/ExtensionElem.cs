namespace Design.ORiN3.Configurator.Model.Persistence.V1.Project.Setting.ORiN3Objects
{
    using Galvolix.CommonUtilities.IO.Persistence.DataAttribute;

    /// <summary>
    /// プロジェクト設定データファイルの <see cref="ORiN3ObjectsDataV2.ORiN3RootInfo.Extension"/>を表す要素
    /// </summary>
    /// <seealso cref="ORiN3ObjectsDataV2.ORiN3RootInfo.Extension"/>
    public enum ExtensionElem
    {
        /// <summary>
        /// 拡張属性キーを表す要素
        /// </summary>
        /// <remarks>文字列．最大の文字列長は256</remarks>
        [StringValue(SizeLimit.KeySize)]
        Key,

        /// <summary>
        /// 拡張属性値を表す要素
        /// </summary>
        /// <remarks>文字列．最大の文字列長は1,000,000</remarks>
        [StringValue(1000000)]
        Value
    }
}
