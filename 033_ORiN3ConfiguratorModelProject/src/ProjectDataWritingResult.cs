/*
 * Carries the outcome of one write: a cancel flag, notifications whose levels drive HasError and
 * HasWarning, and deferred actions that Apply runs. Merge folds several results into a new
 * instance so the outcomes of concurrent writers can be judged together.
 */
using Design.ORiN3.Configurator.Model.Project;

namespace ORiN3.Configurator.Model.Project;

/// <summary>
/// プロジェクトへの書き出し結果のクラスを表します。
/// </summary>
internal class ProjectDataWritingResult : IProjectDataWritingResult, IProjectDataIOResult, IMergeableResult<ProjectDataWritingResult>
{
    /// <summary>
    /// ファイルに書き出す前にキャンセルされたかどうかを取得または設定します。
    /// </summary>
    public bool IsCanceled { get; internal set; }

    /// <summary>
    /// エラーを保持しているかどうかを取得します。
    /// </summary>
    public bool HasError => Notifications.Any(n => n.Level == NotificationLevel.Error);

    /// <summary>
    /// 警告を保持しているかどうかを取得します。
    /// </summary>
    public bool HasWarning => Notifications.Any(n => n.Level == NotificationLevel.Warning);

    /// <summary>
    /// Starts with a no-op handler so Apply can invoke it without a null check.
    /// </summary>
    internal event EmptyEventHandler OnApplied = () => { };

    internal Notifications Notifications { get; } = [];

    IEnumerable<INotification> IProjectDataIOResult.Notifications => Notifications;

    /// <summary>
    /// 書き出し結果として処理を適用します。
    /// </summary>
    [System.Diagnostics.StackTraceHidden]
    public void Apply()
    {
        OnApplied.Invoke();
    }

    /// <summary>
    /// このインスタンスと指定した <see cref="ProjectDataWritingResult"/> インスタンスをマージします。
    /// </summary>
    /// <param name="results">マージ対象リスト</param>
    /// <returns>マージ結果を含んだ <see cref="ProjectDataWritingResult"/> インスタンス</returns>
    public ProjectDataWritingResult Merge(IEnumerable<ProjectDataWritingResult> results)
    {
        // Example: merging a canceled result with one holding a warning gives IsCanceled true,
        // that one warning, HasError false, and an OnApplied that runs both results' handlers in
        // input order.
        var result = new ProjectDataWritingResult();
        foreach (var target in results)
        {
            result.IsCanceled |= target.IsCanceled;
            result.Notifications.AddRange(target.Notifications);
            result.OnApplied += target.OnApplied;
        }
        return result;
    }
}
