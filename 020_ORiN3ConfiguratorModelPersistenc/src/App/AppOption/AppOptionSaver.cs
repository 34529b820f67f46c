/*
 * Saves the application option file by writing a sibling temp file first and then moving it over
 * the real file, so the target is replaced only after a full write. A configured timeout bounds
 * the write, linked to the caller's token. Failures are logged and the temp file is removed rather
 * than thrown. Cancellation by the caller ends the save silently.
 */
using Galvolix.CommonUtilities.IO.Abstractions;
using Design.ORiN3.Configurator.Model.Persistence;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using System.IO.Abstractions;

namespace ORiN3.Configurator.Model.Persistence.App.AppOption;

public class AppOptionSaver : IAppOptionSaver
{
    private readonly IAppOptionDataHandler _appOptionDataHandler;
    private readonly IApplicationSetting _applicationSetting;
    private readonly IFileSystem _fileSystem;
    private readonly ILogger<AppOptionSaver> _logger;
    private readonly int _timeoutMilliseconds;

    public AppOptionSaver(
        IAppOptionDataHandler appOptionDataHandler,
        IApplicationSetting applicationSetting,
        IFileSystem fileSystem,
        ILogger<AppOptionSaver> logger,
        IConfiguration configuration)
    {
        _appOptionDataHandler = appOptionDataHandler;
        _applicationSetting = applicationSetting;
        _fileSystem = fileSystem;
        _logger = logger;
        // The ProjectFileIO setting wins, then Default, then 60000 ms, so the save waits one
        // minute when neither key is configured.
        _timeoutMilliseconds = 
            configuration.GetValue<int?>("Application:TimeoutMilliseconds:ProjectFileIO") ??
            configuration.GetValue<int?>("Application:TimeoutMilliseconds:Default") ??
            60000;
    }

    public async Task SaveFileAsync(CancellationToken token)
    {
        var file = _applicationSetting.GetOptionFileInfo();
        // Same directory, extension replaced: options.json gives options.temp. The null-forgiving
        // operator assumes the option file has a directory.
        var tempFile = _fileSystem.FileInfo.New(
            _fileSystem.Path.Combine(
            file.Directory!.FullName,
            _fileSystem.Path.GetFileNameWithoutExtension(file.Name) + ".temp"));
        try
        {
            if (tempFile.Exists)
            {
                // Clears a temp file left by an earlier failed save before writing a new one.
                await tempFile.SafeDeleteAsync().ConfigureAwait(true);
            }

            var cts = CancellationTokenSource.CreateLinkedTokenSource(token);
            cts.CancelAfter(_timeoutMilliseconds);

            await _appOptionDataHandler.SaveAppOptionAsync(tempFile, cts.Token).ConfigureAwait(true);

            // Overwrites the real file only once the temp file is fully written.
            _fileSystem.File.Move(tempFile.FullName, file.FullName, true);
        }
        catch (OperationCanceledException) when (token.IsCancellationRequested) { }
        catch (Exception ex)
        {
            _logger.LogError(ex, ex.Message);
            if (tempFile.Exists)
            {
                await tempFile.SafeDeleteAsync().ConfigureAwait(true);
            }
        }
    }
}
