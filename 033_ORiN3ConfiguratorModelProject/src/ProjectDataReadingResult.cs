/*
 * Carries the outcome of reading a project: notifications, cancel and hash-difference flags, and
 * three callback events that the caller fires through Apply, Fail or Cancel. Partial results from
 * several readers merge into one result whose events invoke every part's handlers.
 */
using Design.ORiN3.Configurator.Model.Project;
using System.Diagnostics;

namespace ORiN3.Configurator.Model.Project;

internal class ProjectDataReadingResult : IProjectDataReadingResult, IMergeableResult<ProjectDataReadingResult>
{
    #region Properties

    internal Notifications Notifications { get; } = new();

    #endregion
    #region IProjectDataReadingResult Members

    public bool IsCanceled { get; internal set; }

    public bool HasError => Notifications.Any(n => n.Level == NotificationLevel.Error);

    public bool HasWarning => Notifications.Any(n => n.Level == NotificationLevel.Warning);

    /// <summary>
    /// Each event starts with an empty handler, so raising it never meets null even when nobody has
    /// subscribed.
    /// </summary>
    internal event EmptyEventHandler OnApplied = () => { };

    internal event EmptyEventHandler OnFailed = () => { };

    internal event EmptyEventHandler OnCanceled = () => { };

    public bool HasHashDifference { get; internal set; }

    #endregion
    #region IProjectDataIOResult Members

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    IEnumerable<INotification> IProjectDataIOResult.Notifications => Notifications;

    [StackTraceHidden]
    public void Apply()
    {
        OnApplied();
    }

    [StackTraceHidden]
    public void Fail()
    {
        OnFailed();
    }

    [StackTraceHidden]
    public void Cancel()
    {
        OnCanceled();
    }

    #endregion
    #region IMergeableResult Members

    public ProjectDataReadingResult Merge(IEnumerable<ProjectDataReadingResult> results)
    {
        // The instance Merge is called on contributes nothing; only the given results are
        // combined. For example, one canceled part and one part with a warning give IsCanceled
        // true and HasWarning true.
        var merged = new ProjectDataReadingResult();

        foreach (var r in results)
        {
            merged.IsCanceled |= r.IsCanceled;
            merged.HasHashDifference |= r.HasHashDifference;
            merged.Notifications.AddRange(r.Notifications);
            merged.OnApplied += r.OnApplied;
            merged.OnFailed += r.OnFailed;
            merged.OnCanceled += r.OnCanceled;
        }

        return merged;
    }

    #endregion
}
