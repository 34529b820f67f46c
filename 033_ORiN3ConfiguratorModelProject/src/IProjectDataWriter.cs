using System.Threading;
using System.Threading.Tasks;

namespace ORiN3.Configurator.Model.Project;

/// <summary>
/// プロジェクト情報の保存をサポートする
/// </summary>
internal interface IProjectDataWriter
{
    /// <summary>
    /// プロジェクト情報を保存する。
    /// </summary>
    /// <param name="projectRoot">プロジェクトのルートディレクトリパス</param>
    /// <param name="projectFile">プロジェクトに関する情報が書き込まれたファイルパス</param>
    /// <param name="cancellationToken">キャンセルトークン</param>
    /// <returns>エラー情報が含まれる保存結果</returns>
    Task<ProjectDataWritingResult> WriteAsync(string projectRoot, string projectFile, CancellationToken cancellationToken);

    /// <summary>
    /// プロジェクトの追加情報を保存する。
    /// </summary>
    /// <param name="projectRoot">プロジェクトのルートディレクトリパス</param>
    /// <param name="cancellationToken">キャンセルトークン</param>
    /// <returns>エラー情報が含まれる保存結果</returns>
    Task<ProjectDataWritingResult> WriteAdditionalAsync(string projectRoot, CancellationToken cancellationToken);
}
