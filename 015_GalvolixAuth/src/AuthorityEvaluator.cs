/*
 * Holds resource-side rules under generated Guid keys and decides whether a user may perform an
 * action. The four-argument Evaluate checks only these rules against the user name, the groups and
 * the source address. The overload that takes client rules first applies the client rules'
 * destination conditions. It then gets the resource result from a per-evaluator cache keyed by
 * CreateCacheKey and combines the two results. Adding, changing or removing a rule empties that
 * cache. ConvertToJson and ConvertFromJson go through the nested converter, which writes and reads
 * only the rule list, so a loaded evaluator gets new keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Galvolix.Auth.Condition;

namespace Galvolix.Auth
{
    /// <summary>
    /// 許可拒否を評価するエンジンです。
    /// </summary>
    public class AuthorityEvaluator
    {
        /// <summary>
        /// ResourceAuthority リストの要素数を取得します。
        /// </summary>
        public int ResourceAuthorityCount => _resourceAuthorities.Count;

        /// <summary>
        /// Keys are made with Guid.NewGuid when a rule is inserted. Callers use them as handles for
        /// Get, Change and Remove. They are never written to JSON.
        /// </summary>
        private readonly Dictionary<Guid, ResourceAuthority> _resourceAuthorities = new Dictionary<Guid, ResourceAuthority>();
        /// <summary>
        /// Results are cached per name, groups, source address and action and are cleared
        /// whenever rules are added, changed or removed.
        /// </summary>
        private readonly Dictionary<string, AuthorityEffectType> _cache = new Dictionary<string, AuthorityEffectType>();

        /// <summary>
        /// AuthorityEvaluator クラスの新しいインスタンスを生成します。
        /// </summary>
        /// <param name="resourceAuthorities">リソースの許可拒否リスト</param>
        public AuthorityEvaluator(params ResourceAuthority[] resourceAuthorities)
        {
            foreach (var auth in resourceAuthorities)
            {
                // Each element gets its own fresh key, so passing the same instance twice stores
                // it twice under different keys.
                _resourceAuthorities.Add(Guid.NewGuid(), auth);
            }
        }

        /// <summary>
        /// キャッシュのキーを生成します。
        /// </summary>
        /// <param name="name">ユーザー名</param>
        /// <param name="groups">グループ名配列</param>
        /// <param name="srcIpAddress">送信元 IP アドレス</param>
        /// <param name="action">アクション名</param>
        /// <returns>キャッシュのキー</returns>
        internal static string CreateCacheKey(string name, string[] groups, IPAddress srcIpAddress, string action)
        {
            // Parts are length-prefixed so that different combinations never produce the same key.
            var ipAddress = srcIpAddress.ToString();

            // The capacity counts only the text parts; the length digits and colons push the
            // builder past it, which StringBuilder handles by growing.
            var sb = new StringBuilder(
                capacity: name.Length
                + groups.Sum(x => x.Length)
                + ipAddress.Length
                + action.Length);

            sb.Append(name.Length).Append(':').Append(name);
            sb.Append(groups.Length).Append(':');
            // Groups are appended in the given order, so the same groups in another order give a
            // different key and a separate cache entry.
            foreach (var group in groups)
            {
                sb.Append(group.Length).Append(':').Append(group);
            }
            sb.Append(ipAddress.Length).Append(':').Append(ipAddress);
            sb.Append(action);

            return sb.ToString();
        }

        /// <summary>
        /// Sender 比較付きで許可拒否を評価します。
        /// </summary>
        /// <param name="name">ユーザー名</param>
        /// <param name="groups">グループ名配列</param>
        /// <param name="srcIpAddress">送信元 IP アドレス</param>
        /// <param name="dstIpAddress">送信先 IP アドレス</param>
        /// <param name="action">アクション名</param>
        /// <param name="clientAuthorities">クライアントの許可拒否リスト</param>
        /// <returns>許可拒否の評価結果</returns>
        public AuthorityEffectType Evaluate(string name, string[] groups, IPAddress srcIpAddress, IPAddress dstIpAddress, string action, params ClientAuthority[] clientAuthorities)
        {
            // Records whether any client rule for this action, after its destination check,
            // allows; it only matters when the resource rules end in ImplicitDeny.
            bool isAllow = false;

            foreach (var clientAuthority in clientAuthorities)
            {
                // Ordinal, case-sensitive string comparison; client rules for other actions are
                // ignored entirely.
                if (action == clientAuthority.TargetAction)
                {
                    // A client rule whose destination conditions are all NoCondition applies to
                    // any destination; so does one with none, since All is true on an empty list.
                    // Otherwise at least one condition must match dstIpAddress, or the rule is
                    // skipped.
                    if (!clientAuthority.DstConditions.DstIPAddressConditions.All(x => x.NoCondition)
                        && !clientAuthority.DstConditions.DstIPAddressConditions.Where(x => x.IsMatch(dstIpAddress)).Any())
                    {
                        continue;
                    }

                    if (clientAuthority.EffectType == AuthorityEffectType.ExplicitDeny)
                    {
                        // A client explicit deny ends the call before the resource rules are
                        // evaluated or the cache is touched.
                        return AuthorityEffectType.ExplicitDeny;
                    }
                    else if (clientAuthority.EffectType == AuthorityEffectType.Allow)
                    {
                        isAllow = true;
                    }
                }
            }

            // Only the resource-side result is cached, which is why the key holds no destination
            // address or client rules; the client part is recomputed on every call.
            var key = CreateCacheKey(name, groups, srcIpAddress, action);
            var isHit = _cache.ContainsKey(key);

            // On a miss the four-argument overload computes the result, and it is stored for later
            // calls with the same key.
            var result = isHit ? _cache[key] : Evaluate(name, groups, srcIpAddress, action);
            if (!isHit)
            {
                _cache.Add(key, result);
            }

            // A resource Allow or ExplicitDeny is final whatever the client rules say; for example
            // a resource Allow with no matching client rule still returns Allow.
            if (result != AuthorityEffectType.ImplicitDeny)
            {
                return result;
            }

            // Resource ImplicitDeny leaves the decision to the client rules. Example: a matching
            // client Allow for "read" and no resource rule for "read" gives Allow; without that
            // client rule the result is ImplicitDeny.
            if (!isAllow)
            {
                return AuthorityEffectType.ImplicitDeny;
            }

            return AuthorityEffectType.Allow;
        }

        /// <summary>
        /// 許可拒否を評価します。
        /// </summary>
        /// <param name="name">ユーザー名</param>
        /// <param name="groups">グループ名配列</param>
        /// <param name="srcIpAddress">送信元 IP アドレス</param>
        /// <param name="action">アクション名</param>
        /// <returns>許可拒否の評価結果</returns>
        public AuthorityEffectType Evaluate(string name, string[] groups, IPAddress srcIpAddress, string action)
        {
            // The result does not depend on enumeration order. Any applicable ExplicitDeny returns
            // at once; otherwise any applicable Allow gives Allow. A rule with another effect type
            // applies but changes nothing.
            var isAllow = false;
            foreach (var auth in _resourceAuthorities.Values)
            {
                if (action == auth.TargetAction)
                {
                    // Expired rules are skipped, judged at the time of this call; a result already
                    // in the cache is reused until the rule set changes.
                    if (auth.DateTimeCondition.Expired)
                    {
                        continue;
                    }

                    if (!auth.SrcConditions.UserConditions.All(x => x.NoCondition)
                        || !auth.SrcConditions.GroupConditions.All(x => x.NoCondition)
                        || !auth.SrcConditions.SrcIPAddressConditions.All(x => x.NoCondition))
                    {
                        // The group test passes when any of the caller's groups matches any group
                        // condition; an empty groups array never passes it.
                        if (!auth.SrcConditions.UserConditions.Where(x => x.IsMatch(name)).Any()
                            && !groups.Where(_1 => auth.SrcConditions.GroupConditions.Where(_2 => _2.IsMatch(_1)).Any()).Any()
                            && !auth.SrcConditions.SrcIPAddressConditions.Where(x => x.IsMatch(srcIpAddress)).Any())
                        {
                            continue;
                        }
                    }

                    if (auth.EffectType == AuthorityEffectType.ExplicitDeny)
                    {
                        return AuthorityEffectType.ExplicitDeny;
                    }
                    else if (auth.EffectType == AuthorityEffectType.Allow)
                    {
                        isAllow = true;
                    }
                }
            }

            // No applicable rule allowed and none denied explicitly, so the default is
            // ImplicitDeny.
            if (!isAllow)
            {
                return AuthorityEffectType.ImplicitDeny;
            }

            return AuthorityEffectType.Allow;
        }

        /// <summary>
        /// ResourceAuthority を追加します。
        /// </summary>
        /// <param name="resourceAuthority">追加する ResourceAuthority</param>
        public void AddResourceAuthority(ResourceAuthority resourceAuthority)
        {
            // Null is rejected here before the rule reaches the dictionary.
            if (resourceAuthority == null)
            {
                throw new ArgumentNullException(nameof(resourceAuthority));
            }

            _resourceAuthorities.Add(Guid.NewGuid(), resourceAuthority);
            // Cached results were computed from the old rule set, so all of them are dropped.
            _cache.Clear();
        }

        /// <summary>
        /// ResourceAuthority のキーを取得します。
        /// </summary>
        /// <returns>ResourceAuthority のキー</returns>
        public IEnumerable<Guid> GetResourceAuthorityKeys()
        {
            // Returns the dictionary's live key collection; enumerating it while a rule is added
            // or removed throws InvalidOperationException.
            return _resourceAuthorities.Keys;
        }

        /// <summary>
        /// ResourceAuthority を取得します。
        /// </summary>
        /// <param name="key">キー</param>
        /// <returns>指定したキーの ResourceAuthority</returns>
        public ResourceAuthority GetResourceAuthority(Guid key)
        {
            // An unknown key throws KeyNotFoundException.
            return _resourceAuthorities[key];
        }

        /// <summary>
        /// 指定された ResourceAuthority を削除します。
        /// </summary>
        /// <param name="key">キー</param>
        public void RemoveResourceAuthority(Guid key)
        {
            // An unknown key is ignored by Remove, but the cache is cleared regardless.
            _resourceAuthorities.Remove(key);
            _cache.Clear();
        }

        /// <summary>
        /// 指定された ResourceAuthority を変更します。
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="resourceAuthority">リソースの許可拒否を指定します。</param>
        public void ChangeResourceAuthority(Guid key, ResourceAuthority resourceAuthority)
        {
            // The indexer replaces the rule for an existing key and adds a new entry if the key is
            // absent.
            _resourceAuthorities[key] = resourceAuthority;
            _cache.Clear();
        }

        /// <summary>
        /// AuthorityEvaluator の変換クラスがライブラリ・コレクションに登録されていない場合は登録します。
        /// </summary>
        /// <param name="option">JsonSerializerOptionsを指定します。</param>
        private static void AddSerializerIfNeed(JsonSerializerOptions option)
        {
            // Converter をオプションに登録済みか確認
            bool registered = false;
            // The converter is added to the given options object; the callers pass a fresh copy,
            // since after its first use a JsonSerializerOptions is read-only.
            foreach (var converter in option.Converters)
            {
                // Only the exact converter type counts; a subclass of it would not stop another
                // instance from being added.
                if (converter.GetType() == typeof(AuthorityEvaluatorSerializer))
                {
                    registered = true;
                    break;
                }
            }

            // 未登録の場合は登録
            if (!registered)
            {
                option.Converters.Add(new AuthorityEvaluatorSerializer());
            }
        }

        /// <summary>
        /// JSON 文字列に変換します。
        /// </summary>
        /// <param name="option">JsonSerializerOptionsを指定します。</param>
        /// <returns>JSON 文字列</returns>
        public string ConvertToJson(JsonSerializerOptions option)
        {
            option = new JsonSerializerOptions(option);
            AddSerializerIfNeed(option);
            // The converter registered above handles the root object, so the output has the shape
            // {"resourceAuthorities":[...]}.
            return JsonSerializer.Serialize(this, option);
        }

        /// <summary>
        /// JSON 文字列から復元します。
        /// </summary>
        /// <param name="json">JSON 文字列</param>
        /// <param name="option">JsonSerializerOptionsを指定します。</param>
        /// <returns>AuthorityEvaluator クラスの新しいインスタンス</returns>
        public static AuthorityEvaluator ConvertFromJson(string json, JsonSerializerOptions option)
        {
            option = new JsonSerializerOptions(option);
            AddSerializerIfNeed(option);
            // A JSON null makes Deserialize return null, which is turned into a JsonException
            // here.
            return JsonSerializer.Deserialize<AuthorityEvaluator>(json, option) ?? throw new JsonException("Failed to deserialize.");
        }

        /// <summary>
        /// AuthorityEvaluator クラスのシリアライザー・デシリアライザー
        /// </summary>
        private class AuthorityEvaluatorSerializer : JsonConverter<AuthorityEvaluator>
        {
            /// <summary>
            /// 読み取りを行います。
            /// </summary>
            /// <param name="reader">読み取り元の Utf8JsonReader を指定します。</param>
            /// <param name="typeToConvert">ReadJson の型を指定します。</param>
            /// <param name="options">JsonSerializerOptions を指定します。</param>
            /// <returns>AuthorityEvaluator クラス</returns>
            public override AuthorityEvaluator Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                try
                {
                    // The ResourceAuthority converter is added to a copy because the options
                    // passed in are already in use and so read-only; adding to them would throw
                    // InvalidOperationException.
                    var newOptions = new JsonSerializerOptions(options);
                    newOptions.Converters.Add(new JsonResourceAuthorityConverter());

                    var list = new List<ResourceAuthority>();

                    // 最初のトークンは StartObject のはず
                    if (reader.TokenType != JsonTokenType.StartObject)
                    {
                        throw new FormatException(string.Format("Could not found start object.[token type={0}]", reader.TokenType));
                    }
                    // Moves from StartObject to the first property name. The object must start
                    // with that property, and the check after the array allows no other property.
                    reader.Read();

                    // PropertyName は resourceAuthorities
                    if (reader.TokenType != JsonTokenType.PropertyName)
                    {
                        throw new FormatException(string.Format("Could not found property name.[token type={0}]", reader.TokenType));
                    }
                    // The name comparison is ordinal, so a differently cased "ResourceAuthorities"
                    // is rejected with FormatException.
                    var propertyName = reader.GetString();
                    if ("resourceAuthorities" != propertyName)
                    {
                        throw new FormatException("Could not found property name.[token value=" + propertyName + "]");
                    }
                    reader.Read();

                    // 配列の内容を読み込む
                    if (reader.TokenType != JsonTokenType.StartArray)
                    {
                        throw new FormatException(string.Format("Could not found start array.[token type={0}]", reader.TokenType));
                    }
                    // Each iteration starts on an element's first token. Deserialize consumes the
                    // whole element and leaves the reader on its last token, so the next Read
                    // reaches the following element or EndArray.
                    while (reader.Read())
                    {
                        if (reader.TokenType == JsonTokenType.EndArray)
                        {
                            break;
                        }

                        // A null element in the array throws JsonException, which the general
                        // catch below wraps.
                        var auth = JsonSerializer.Deserialize<ResourceAuthority>(ref reader, newOptions) ?? throw new JsonException("Failed to deserialize.");
                        list.Add(auth);
                    }
                    // Steps past EndArray; anything other than the closing brace, such as a second
                    // property, fails the check below.
                    reader.Read();

                    // 最後のトークンは EndObject のはず
                    if (reader.TokenType != JsonTokenType.EndObject)
                    {
                        throw new FormatException(string.Format("Could not found end object.[token type={0}]", reader.TokenType));
                    }

                    // The constructor assigns new Guid keys, so keys from before serialization are
                    // not restored.
                    return new AuthorityEvaluator(list.ToArray());
                }
                catch (FormatException)
                {
                    // FormatException from the shape checks reaches the caller unchanged.
                    throw;
                }
                catch (Exception ex)
                {
                    // Every other exception is wrapped, including JsonException thrown inside the
                    // try, so callers see "Unknown error." with the cause as InnerException.
                    throw new JsonException("Unknown error.", ex);
                }
            }

            /// <summary>
            /// 書き込みを行います。
            /// </summary>
            /// <param name="writer">書き込み先の JsonWriter を指定します。</param>
            /// <param name="value">書き込む値を指定します。</param>
            /// <param name="options">JsonSerializerOptions を指定します。</param>
            public override void Write(Utf8JsonWriter writer, AuthorityEvaluator value, JsonSerializerOptions options)
            {
                var newOptions = new JsonSerializerOptions(options);
                newOptions.Converters.Add(new JsonResourceAuthorityConverter());

                writer.WriteStartObject();
                writer.WritePropertyName("resourceAuthorities");
                // Only the rules are written, in the dictionary's enumeration order; their keys
                // are not part of the JSON.
                JsonSerializer.Serialize(writer, value._resourceAuthorities.Values.ToArray(), newOptions);
                writer.WriteEndObject();
            }
        }
    }
}
