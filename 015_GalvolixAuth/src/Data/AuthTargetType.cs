namespace Galvolix.Auth.Data
{
    /// <summary>
    /// 認可のターゲットのタイプを表します。
    /// Several callers name the same kind of target differently; those names are aliases of one
    /// value.
    /// </summary>
    public enum AuthTargetType
    {
        /// <summary>
        /// 全てのターゲット
        /// </summary>
        All,

        /// <summary>
        /// <see cref="All"/> の別名（既定の認可要素で使用）
        /// </summary>
        Others = All,

        /// <summary>
        /// <see cref="All"/> の別名（移行元の既定の認可要素で使用）
        /// </summary>
        Anonymous = All,

        /// <summary>
        /// プロバイダーの UniqueId で指定したターゲット
        /// </summary>
        UniqueId,

        /// <summary>
        /// <see cref="UniqueId"/> の別名（名前で指定したターゲット）
        /// </summary>
        Name = UniqueId,

        /// <summary>
        /// <see cref="UniqueId"/> の別名（コマンドラインで指定したターゲット）
        /// </summary>
        User = UniqueId,

        /// <summary>
        /// プロバイダーのカテゴリで指定したターゲット
        /// </summary>
        Category,
    }
}
