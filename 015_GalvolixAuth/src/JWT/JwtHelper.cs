/*
 * Builds a signed JWT string from issuer, audience, expiry and claims, signing with HMAC-SHA256
 * keyed by the UTF-8 bytes of a shared password. All calls share one token handler.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Microsoft.IdentityModel.Tokens;

namespace Galvolix.Auth.JWT
{
    /// <summary>
    /// JWT を取り扱うユーティリティクラスです
    /// </summary>
    public static class JwtHelper
    {
        private static readonly JwtSecurityTokenHandler _jwtSecurityTokenHandler = new JwtSecurityTokenHandler();

        /// <summary>
        /// JWT 認可を発行します。
        /// </summary>
        /// <param name="issueName">トークンの発行者</param>
        /// <param name="audienceName">トークンの宛先</param>
        /// <param name="expiration">有効期限</param>
        /// <param name="claims">claim値</param>
        /// <param name="password">署名に使用する対称暗号キー</param>
        /// <returns>JWT</returns>
        public static string Create(string issueName, string audienceName, DateTimeOffset expiration, Claim[] claims, string password)
        {
            // The key is the raw UTF-8 encoding of the password string, with no key derivation.
            var credentials = new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(password)), SecurityAlgorithms.HmacSha256);
            // NotBefore lies five seconds in the past so that a validator whose clock runs
            // slightly behind still accepts a new token. The expiry is converted to UTC.
            var descriptor = new SecurityTokenDescriptor
            {
                Issuer = issueName,
                Subject = new ClaimsIdentity(claims),
                Audience = audienceName,
                Expires = expiration.UtcDateTime,
                NotBefore = DateTime.UtcNow.AddSeconds(-5),
                IssuedAt = DateTime.UtcNow,
                SigningCredentials = credentials
            };

            var securityToken = _jwtSecurityTokenHandler.CreateJwtSecurityToken(descriptor);

            // WriteToken produces the compact header.payload.signature string.
            return _jwtSecurityTokenHandler.WriteToken(securityToken);
        }
    }
}
