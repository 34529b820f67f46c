/*
 * Loads application options from a file into an IAppOptionVault and saves them back. Loading reads
 * the file as UTF-8 text and lets the shared JSON formatter and Serializer fill a fresh element
 * setter. It then copies the values into the vault, scalar fields first and the collections after
 * them. Saving reads the vault through a getter from the getter creator, serializes and hashes the
 * result, then writes to a newly created file. If the write fails, that file is removed again.
 * Dispose releases the HashCalculator the handler owns.
 */
using Galvolix.CommonUtilities.IO.Abstractions;
using Galvolix.CommonUtilities.IO.Persistence;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Persistence;
using Design.ORiN3.Configurator.Model.Persistence.App.AppOption;
using System.IO.Abstractions;
using System.Text;

namespace ORiN3.Configurator.Model.Persistence.App.AppOption;

internal class AppOptionDataHandler : IAppOptionDataHandler
{
    private IAppOptionVault _appOptionVault;
    private IAppOptionDataSetterCreator _dataSetterCreator;
    private IAppOptionDataGetterCreator _dataGetterCreator;
    private IFileSystem _fileSystem;

    /// <summary>
    /// Static, so every handler instance shares one formatter for both loading and saving.
    /// </summary>
    private static readonly IFormatter _formatter = new JsonFormatter();
    private readonly Serializer _serializer;
    private readonly HashCalculator _hashCalculator;

    /// <summary>
    /// Set once the first Dispose runs, so later calls to Dispose do nothing.
    /// </summary>
    private bool _disposedValue;

    public AppOptionDataHandler(
        IAppOptionVault appOptionVault,
        IAppOptionDataSetterCreator dataSetterCreator,
        IAppOptionDataGetterCreator dataGetterCreator,
        IFileSystem fileSystem)
    {
        _appOptionVault = appOptionVault;
        _dataSetterCreator = dataSetterCreator;
        _dataGetterCreator = dataGetterCreator;
        _fileSystem = fileSystem;

        _serializer = new Serializer();
        _hashCalculator = new HashCalculator();
    }

    ~AppOptionDataHandler()
    {
        // Finalizer path passes false, so the HashCalculator is not touched here and is released
        // only through an explicit Dispose.
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        // The managed cleanup has already run, so the finalizer is not needed.
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!_disposedValue)
        {
            if (disposing)
            {
                _hashCalculator.Dispose();
            }

            _disposedValue = true;
        }
    }

    public async Task LoadAppOptionAsync(IFileInfo fileInfo, CancellationToken token)
    {
        // The token only covers the file read; deserialization and the copy into the vault that
        // follow cannot be cancelled.
        var json = await _fileSystem.File.ReadAllTextAsync(fileInfo.FullName, Encoding.UTF8, token).ConfigureAwait(false);

        // A new setter per load, so values from an earlier load cannot leak into this one.
        var elemSetter = _dataSetterCreator.CreateAppOptionElemSetter();

        _serializer.Deserialize<AppOptionElem>(
            json,
            elemSetter,
            _formatter);

        // Each value comes from the setter's sub-setter for its section; whatever the setter holds
        // after deserialization is what the vault receives.
        _appOptionVault.SetCreatedDateTime(elemSetter.DataInformationElemSetter.CreatedDateTime);
        _appOptionVault.ProxyData.SetIsEnabled(elemSetter.ProxyDataElemSetter.IsEnabled);
        _appOptionVault.ProxyData.SetAddress(elemSetter.ProxyDataElemSetter.Address);
        _appOptionVault.ProxyData.SetEnabledBypassOnLocal(elemSetter.ProxyDataElemSetter.IsEnabledBypassOnLocal);
        _appOptionVault.EnvironmentData.SetLanguage(elemSetter.EnvironmentDataElemSetter.Language);
        _appOptionVault.DateTimeKindData.SetDateTimeKind(elemSetter.DateTimeKindElemSetter.DateTimeKind);

        // Dialog entries are added through TryAdd one at a time in file order. This method clears
        // nothing first, so entries join whatever the vault already holds.
        elemSetter.DisplaySuppressibleDialogDataElemSetters
            .ToList()
            .ForEach(x =>
            {
                _appOptionVault.TryAddDisplaySuppressibleDialogData(x.DialogType, x.DoNotShow);
            });

        // Bypass addresses are appended to the vault's proxy data in the order the file lists
        // them.
        elemSetter.ProxyDataElemSetter.BypassDataElemSetters
            .ToList()
            .ForEach(x =>
            {
                _appOptionVault.ProxyData.AddBypass(x.Address);
            });
    }

    /// <summary>
    /// Any existing target file is removed so Create starts from an empty file, but only once the
    /// content is serialized and hashed; a failure before that leaves the existing file.
    /// </summary>
    public async Task SaveAppOptionAsync(IFileInfo fileInfo, CancellationToken token)
    {
        var json = _serializer.Serialize<AppOptionElem>(
            _dataGetterCreator.CreateAppOptionElemGetter(_appOptionVault),
            _formatter);

        var hash = _hashCalculator.Execute(
            Encoding.UTF8.GetBytes(json));

        // Deleting first means Create below always starts from an empty file.
        await DeleteFileAsyncIfExists(fileInfo).ConfigureAwait(false);
        using var fs = _fileSystem.File.Create(fileInfo.FullName);
        try
        {
            await fs.WriteAsync(hash, token).ConfigureAwait(false);
        }
        catch
        {
            // A failed write removes the partly written file before the exception is rethrown to
            // the caller.
            await DeleteFileAsyncIfExists(fileInfo).ConfigureAwait(false);
            throw;
        }
    }

    /// <summary>
    /// Returns true only when a file existed and was deleted; both callers here ignore the result.
    /// </summary>
    private static async Task<bool> DeleteFileAsyncIfExists(IFileInfo file)
    {
        if (file.Exists)
        {
            await file.SafeDeleteAsync().ConfigureAwait(false);
            return true;
        }

        return false;
    }
}
