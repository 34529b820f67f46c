/*
 * Turns an authority JSON document into a flat claim list. It yields one TenantID claim, four
 * claims for each license, and one claim for each authority, whose type is the action and whose
 * value is the effect.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using Galvolix.CommonUtilities;

namespace Galvolix.Auth.Json
{
    /// <summary>
    /// AuthJson Claim値変換ヘルパークラス
    /// </summary>
    public static class AuthJsonToClaimHelper
    {
        /// <summary>
        /// AuthJson文字列から、Claimパラメータ配列を作成します。
        /// </summary>
        /// <param name="json">AuthJson文字列</param>
        /// <returns>Claimパラメータ配列</returns>
        public static Claim[] Convert(string json)
        {
            var result = new List<Claim>();

            // Null or empty input returns an empty array without parsing.
            if (!string.IsNullOrEmpty(json))
            {
                // AuthJSON文字列をAuthorityModelに変換する
                var authorityModel = JsonHelper.Deserialize<AuthorityModel>(json) ?? throw new ArgumentException("Can not deserialize json. json = " + json);

                // テナントIDを追加する
                result.Add(new Claim("TenantID", authorityModel.TenantId));

                // Licenseを追加する
                foreach (var license in authorityModel.Licenses)
                {
                    // Each license adds its ID, type, count and end-time claims in that order, so
                    // several licenses repeat the same claim types and can only be paired up by
                    // position.
                    result.Add(new Claim("LicenseID", license.Id));
                    result.Add(new Claim("LicenseType", license.Type));
                    result.Add(new Claim("LicenseCount", license.Count.ToString()));
                    result.Add(new Claim("LicenseEndTime", license.EndTime));
                }

                // 認可を追加する
                foreach (var authority in authorityModel.Authorities)
                {
                    // A missing Effect throws ArgumentNullException. Repeated actions give several
                    // claims with the same type.
                    result.Add(new Claim(authority.Action, authority.Effect ?? throw new ArgumentNullException("Effect is null in json. json = " + json)));
                }
            }

            return result.ToArray();
        }
    }
}
