/*
 * Reads a project by running its setting, monitoring and display-state readers concurrently and
 * merging their three results into one reading result. A semaphore allows only one read at a time,
 * so overlapping calls wait their turn.
 */
using Design.ORiN3.Configurator.Model.Project;

namespace ORiN3.Configurator.Model.Project;

internal class ProjectDataReader : IProjectDataReader, IDisposable
{
    #region Fields

    private IProjectSettingDataReader _settingDataReader;

    private IProjectDisplayStateDataReader _displayStateDataReader;

    private IProjectMonitoringDataReader _monitoringDataReader;

    private readonly SemaphoreSlim _semaphore;

    #endregion
    #region Constructors

    public ProjectDataReader(
        IProjectSettingDataReader settingDataReader,
        IProjectDisplayStateDataReader displayStateDataReader,
        IProjectMonitoringDataReader monitoringDataReader
    )
    {
        _settingDataReader = settingDataReader;
        _displayStateDataReader = displayStateDataReader;
        _monitoringDataReader = monitoringDataReader;
        // A single permit: a second ReadAsync waits until the first has released it.
        _semaphore = new SemaphoreSlim(1, 1);
    }

    #endregion
    #region IDisposable Members

    // Dispose() calls Dispose(true)
    public void Dispose()
    {
        // The bulk of the clean-up code is implemented in Dispose(bool)
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private bool _disposedValue;

    protected virtual void Dispose(bool disposing)
    {
        if (_disposedValue)
        {
            return;
        }

        if (disposing)
        {
            // The semaphore is the only resource this class owns; the injected readers are not
            // disposed here.
            _semaphore.Dispose();
        }

        _disposedValue = true;
    }

    #endregion
    #region IProjectDataReader Members

    public async Task<ProjectDataReadingResult> ReadAsync(string projectRoot, string projectFile,
        CancellationToken cancellationToken)
    {
        try
        {
            // Cancellation while waiting becomes a result with IsCanceled set instead of a thrown
            // exception; no permit was taken, so none is released.
            await _semaphore.WaitAsync(cancellationToken).ConfigureAwait(false);

        }
        catch (OperationCanceledException)
        {
            return new ProjectDataReadingResult() { IsCanceled = true };
        }

        try
        {
            // Only the setting reader gets the project file name; the other two read from the root
            // alone. An exception from any of them propagates out of the merge, and the finally
            // block still releases the permit.
            var results = await Helper.MergeResultsAsync(
                new[]
                {
                    _settingDataReader.ReadAsync(projectRoot, projectFile, cancellationToken),
                    _monitoringDataReader.ReadAsync(projectRoot, cancellationToken),
                    _displayStateDataReader.ReadAsync(projectRoot, cancellationToken)
                }
            ).ConfigureAwait(false);

            return results;
        }
        finally
        {
            _semaphore.Release();
        }
    }

    #endregion
}
