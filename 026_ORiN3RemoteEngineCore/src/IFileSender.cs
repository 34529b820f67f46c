using Microsoft.AspNetCore.Http;

namespace ORiN3.RemoteEngine.Core;
internal interface IFileSender
{
    /// <summary>
    /// HttpResponseを使用してファイルを送信を行う。
    /// <para>ファイルの終端到達を検知した場合は、送信処理を終了する。</para>
    /// </summary>
    /// <param name="httpResponse">送信に使用されるHttpResponseインスタンス</param>
    /// <param name="fullFilePath">ファイルのフルパス</param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task SendFileAsync(HttpResponse httpResponse, string fullFilePath, CancellationToken cancellationToken);
}
