namespace Galvolix.Auth.Data
{
    /// <summary>
    /// 条件ソース：条件ソースは防御リソースを特定するための情報を持ちます。
    /// </summary>
    public class AuthConditionSource
    {
        /// <summary>
        /// 条件ソース名：条件ソース名は条件の左辺に指定可能です。
        /// ユーザー名、認可理由など防御リソースを特定できる名前を推奨します。
        /// 防御対象システムは、左辺に指定した条件ソース名からリソースを利用する前に、自分自身のメモリ内から現在の値を特定できる必要があります。
        /// リソースを特定できない場合は NOT か NONE 演算子で判定してください。
        /// </summary>
        /// <value>条件ソース名</value>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// 条件演算子タイプ
        /// </summary>
        /// <value>条件演算子タイプ</value>
        public AuthConditionType[] Types { get; set; } = new AuthConditionType[0];
    }
}
