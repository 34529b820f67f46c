using System;

namespace ORiN3.RemoteEngined.Data
{
    /// <summary>
    /// 証明書ファイル（pfx）のバイナリとパスワードのデータクラス。
    /// </summary>
    /// <param name="Id">プロバイダID</param>
    /// <param name="Binary">証明書ファイルのバイナリデータ</param>
    /// <param name="Password">パスワード</param>
    internal record PfxBinaryKeyPair(Guid Id, byte[] Binary, string Password)
    { }
}
