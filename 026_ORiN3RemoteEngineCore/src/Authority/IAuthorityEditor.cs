using Galvolix.Auth.Data;
using ORiN3.RemoteEngine.Core.Configs;

namespace ORiN3.RemoteEngine.Core.Authority;

/// <summary>
/// The two GetAuthoritiesAsync overloads differ. The parameterless one lists stored entries as
/// AuthorityEx with Id and Comment. The targets overload returns GetAuthoritiesResult, which adds a
/// licence-failure flag and a LicenseId. Targets such as those from AuthTargetGetter put the
/// UniqueId entry first, followed by zero or more categories. DeleteAuthorityAsync removes the
/// licence only when all three listed preconditions hold; otherwise it deletes only the authority
/// data.
/// </summary>
internal interface IAuthorityEditor
{
    /// <summary>
    /// データストアから認証情報(<see cref="AuthorityEx"/>)の一覧を取得する。
    /// </summary>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<AuthorityEx[]> GetAuthoritiesAsync(CancellationToken token);

    /// <summary>
    /// 認証無効化処理から許可された認証対象リスト(<see cref="AuthResource"/>)を取得する。 
    /// </summary>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<AuthResource[]> GetAuthorityResourcesAsync(CancellationToken token);

    /// <summary>
    /// 秘密鍵の公開鍵情報を取得する。<br/>
    /// 秘密鍵が存在しない場合等に失敗する。<br/>
    /// 処理に成功した場合に返される文字列は[ &lt;identity id&gt; + &apos;-&apos; + &lt;認証アルゴリズム&gt; + &apos;-&apos; + &lt;公開鍵&gt; ]というフォーマットに従う。
    /// </summary>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<string> GetIdentityKeyAsync(CancellationToken token);

    /// <summary>
    /// ライセンスの一覧を取得する。
    /// </summary>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<AuthLicenseInfo[]> GetLicensesAsync(CancellationToken token);

    /// <summary>
    /// データストアから認証情報(<see cref="AuthorityData"/>)の一覧を、ライセンスの有効性確認に成功した場合のみ取得する<br/>
    /// <see cref="AuthorityData.Authorized"/>がtrueかつライセンス失効で認証手段無効化されている場合のみ新たにライセンスの有効性を再確認する
    /// </summary>
    /// <param name="targets"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<GetAuthoritiesResult[]> GetAuthoritiesAsync(AuthTarget[] targets, CancellationToken token);

    /// <summary>
    /// ライセンスの認証を行う。<br/>
    /// 認証に成功すると、ローカルへのライセンス保存は行われない。Open APIで実装しているライセンス認証と同様である。
    /// </summary>
    /// <param name="activationKey"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task ActivateLicenseAsync(string activationKey, CancellationToken token);

    /// <summary>
    /// ライセンスの失効を行う。<br/>
    /// 失効後、ローカルにライセンスの削除履歴(licenseId、有効性確認日時)が保存される。
    /// </summary>
    /// <param name="licenseId"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<string> DeactivateLicenseAsync(string licenseId, CancellationToken token);

    /// <summary>
    /// ライセンスを削除する。<br/>
    /// 失効後、ローカルにライセンスの削除履歴(licenseId、有効性確認日時)が保存される。
    /// </summary>
    /// <param name="licenseId"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task DeleteLicenseAsync(string licenseId, CancellationToken token);

    /// <summary>
    /// データストアに認証情報(<see cref="AuthorityData"/>)を追加する。
    /// </summary>
    /// <param name="parameter"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task<string> AddAuthorityAsync(AddAuthorityParameter parameter, CancellationToken token);

    /// <summary>
    /// データストアの認証情報(<see cref="AuthorityData"/>)を更新する。
    /// </summary>
    /// <param name="parameter"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task UpdateAuthorityAsync(UpdateAuthorityParameter parameter, CancellationToken token);

    /// <summary>
    /// データストアの認証情報(<see cref="AuthorityData"/>)を削除する。<br/>
    /// licenseIdを指定した場合、前提条件を満たすとライセンスの削除を行う。<br/>
    /// 前提条件:<br/>
    /// 1. 指定licenseIdが存在<br/>
    /// 2. 指定licenseIdの認証情報(<see cref="AuthorityData"/>)が全て削除される<br/>
    /// 3. licenseLogStorePath記載のライセンス削除履歴に表示される認証手段ID(<see cref="AuthorityData.Id"/>)がたかだかパラメーターで指定されている<br/>
    /// ライセンス削除を行う場合、ローカルにライセンスの削除履歴(licenseId、有効性確認日時)が保存される。
    /// </summary>
    /// <param name="parameter"></param>
    /// <param name="token"></param>
    /// <returns></returns>
    Task DeleteAuthorityAsync(DeleteAuthorityParameter parameter, CancellationToken token);
}
