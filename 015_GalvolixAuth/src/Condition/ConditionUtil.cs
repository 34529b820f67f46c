/*
 * Turns an ExpirationDatetime of type Perpetual, Absolute or Relative into one DateTimeOffset to
 * compare against, plus a flag that says whether the expiry is unlimited. Relative values are
 * offsets counted from the creation time the caller passes in.
 */
using System;
using Galvolix.Auth.Data;

namespace Galvolix.Auth.Condition
{
    internal static class ConditionUtil
    {
        /// <summary>
        /// Expiration Datetime オブジェクトから、絶対 DateTime 形式に変換する。
        /// </summary>
        ///
        /// <returns>
        /// (1) expiration datetime のクラス
        /// (2) expiration datetime が無期限か否か
        /// </returns>
        public static (DateTimeOffset onEvaluateDateTime, bool isPerpetualDateTime) GetAbsoluteExpirationDateTime(ExpirationDatetime expirationDatetime, DateTimeOffset createdDateTime)
        {
            switch (expirationDatetime.Type)
            {
                // The flag lets callers tell an unlimited expiry apart from a real date, because
                // MaxValue alone is still a valid date.
                case ExpirationDatetimeType.Perpetual:
                    // NOTE: 判定日時にユーザが指定できる最大の日時を入れる。
                    return (onEvaluateDateTime: DateTimeOffset.MaxValue, isPerpetualDateTime: true);
                case ExpirationDatetimeType.Absolute:
                    var attachedDateTime = DateTimeOffset.Parse(expirationDatetime.Value);
                    return (onEvaluateDateTime: attachedDateTime, isPerpetualDateTime: false);
                case ExpirationDatetimeType.Relative:
                    // NOTE: 文字列で渡ってくる値の単位が 0.1 秒なので 100 倍する。
                    var deltaTime = long.Parse(expirationDatetime.Value) * 100;
                    // Example: Value "36000" is 36000 tenths of a second, which is 3,600,000 ms,
                    // so the result is createdDateTime plus one hour.
                    return (onEvaluateDateTime: createdDateTime.AddMilliseconds((double)deltaTime), isPerpetualDateTime: false);
                // Any other Type value throws instead of returning an expiry.
                default:
                    throw new InvalidOperationException();
            }
        }
    }
}
