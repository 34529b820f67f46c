namespace ORiN3.RemoteEngined;

/// <summary>
/// 暗号化鍵の文字列を集めてくる。
/// </summary>
internal interface IEncKeyCollector
{
	/// <summary>
	/// Text of the encryption key, collected for use by the encryption code.
	/// </summary>
	string Key { get; } // 暗号化鍵
}
