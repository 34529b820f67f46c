namespace Galvolix.Auth.Data
{
    /// <summary>
    /// 認可要素の種別を表します。
    /// Several callers name the same kind differently; those names are aliases of one value, so a
    /// value written under one name (for example by the daemon) parses back to the same kind
    /// under any of them (for example in the core).
    /// </summary>
    public enum AuthorityType
    {
        /// <summary>
        /// 種別が指定されていない認可要素
        /// </summary>
        Authority,

        /// <summary>
        /// ユーザーが設定した認可要素。利用時の認可判定の対象です。
        /// </summary>
        User,

        /// <summary>
        /// <see cref="User"/> の別名（認可の追加で使用）
        /// </summary>
        UserDefined = User,

        /// <summary>
        /// <see cref="User"/> の別名
        /// </summary>
        Normal = User,

        /// <summary>
        /// <see cref="User"/> の別名（認可の更新で使用）
        /// </summary>
        Secure = User,

        /// <summary>
        /// <see cref="User"/> の別名（既定の認可要素で使用）
        /// </summary>
        FullAccess = User,

        /// <summary>
        /// <see cref="User"/> の別名（移行元の既定の認可要素で使用）
        /// </summary>
        Original = User,

        /// <summary>
        /// ネットワークライセンスで与えられた認可要素
        /// </summary>
        Network,

        /// <summary>
        /// 組み込みの RPC 管理者
        /// </summary>
        BuiltInRpcAdministrator,

        /// <summary>
        /// 管理コンソールから設定できる防御対象リソース
        /// </summary>
        ManagementConsole,

        /// <summary>
        /// 特別な防御対象リソース（一覧には表示しません）
        /// </summary>
        Special,
    }
}
