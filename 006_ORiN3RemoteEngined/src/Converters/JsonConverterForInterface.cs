using System.Text.Json;
using System.Text.Json.Serialization;

namespace ORiN3.RemoteEngined.Converters
{
    /// <summary>
    /// <typeparamref name="TInterface"/> を JSON で シリアライズ(逆もまた然り)するクラス
    /// 
    /// Jsonを PowerShell から操作する際は、
    /// $optionForInterface = New-Object System.Text.Json.JsonSerializerOptions
    /// $optionForInterface.Converters.Add( (New-Object ORiN3.RemoteEngined.Converters.JsonConverterForInterface(Not Supported)) )
    /// 
    /// </summary>
    /// <typeparam name="TInterface">シリアライズ/デシリアライズするデータの型情報(インターフェイス形式)</typeparam>
    /// <typeparam name="TImplement">TInterface の具象クラス</typeparam>
    public class JsonConverterForInterface<TInterface, TImplement> : JsonConverter<TInterface>
        where TImplement : TInterface
    {
        /// <summary>
        /// JSON から .NET インスタンスへデシリアライズする処理
        /// </summary>
        /// <param name="reader">入力元 UTF8 エンコード JSON テキストリーダ</param>
        /// <param name="typeToConvert">解析/コンバートするJSONデータの型名</param>
        /// <param name="options">パフォーマンスと解釈のオプション</param>
        /// <returns>ユーザが読み取ったJSONから作成した <typeparamref name="TInterface"/> 型のインスタンス</returns>
        /// <exception cref="InvalidOperationException">読み取ったトークンの JSON データの解析に失敗した</exception>
        public override TInterface? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Reads into the concrete type, because an interface cannot be constructed. A JSON
            // null, or any input that yields null, throws instead of returning null. This keeps
            // the non-null contract for callers.
            return JsonSerializer.Deserialize<TImplement>(ref reader, options)
                ?? throw new InvalidOperationException($"Failed to json deserialize. Type: {typeof(TInterface).Name}");
        }

        /// <summary>
        /// JSON フォーマットのオブジェクト配下にネストされた <typeparamref name="TImplement"/>を JSON に書き込む処理
        /// </summary>
        /// <param name="writer">書込み実施先の JsonWriter</param>
        /// <param name="value">write へ変換する .NET のデータを保持しているデータ</param>
        /// <param name="options">コンバートに用いるオプション</param>
        public override void Write(Utf8JsonWriter writer, TInterface value, JsonSerializerOptions options)
        {
            // Serializing as TImplement writes the concrete type's members rather than only those
            // of the interface. Because this converter is registered for TInterface, it is not
            // re-entered. The value must actually be a TImplement, or Serialize rejects it.
            JsonSerializer.Serialize(writer, value, typeof(TImplement), options);
        }
    }
}
