/*
 * Resolves the locations of the configurator's JSON settings files through an injected file system
 * abstraction. The config, state, option and package-feed files live in the current version's user
 * directory, which is created on demand whenever one of their file infos is requested.
 * Environment-specific package-feed files are looked up beside the application binaries and never
 * trigger directory creation.
 */
namespace ORiN3.Configurator.Model.Persistence;

using Galvolix.CommonUtilities.IO.Abstractions;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Persistence;
using System;
using System.IO.Abstractions;

public class ApplicationSetting : IApplicationSetting
{
    private readonly IFileSystem _fileSystem;
    private readonly IRootDirectoryLocationProvider _rootDirectoryLocationProvider;

    public ApplicationSetting(IFileSystem fileSystem, IRootDirectoryLocationProvider rootDirectoryLocationProvider)
    {
        _fileSystem = fileSystem;
        _rootDirectoryLocationProvider = rootDirectoryLocationProvider;
        // The four names are fixed here; only the directory they are combined with varies.
        AppConfigFileName = "appconfig.json";
        AppStateFileName = "appstate.json";
        AppOptionFileName = "appoption.json";
        AppPackageFeedsFileName = "apppackagefeeds.json";
    }

    /// <summary>
    /// Read through the provider on every access, so each call works against whatever directory the
    /// provider reports at that moment.
    /// </summary>
    private string BaseDirectoryPath => _rootDirectoryLocationProvider.CurrentVersionsUserDir.FullName;

    public string AppConfigFileName { get; }

    public string AppStateFileName { get; }

    public string AppOptionFileName { get; }

    public string AppPackageFeedsFileName { get; }

    public IFileInfo GetConfigFileInfo()
    {
        return GetFileInfoInUserDirectory(AppConfigFileName);
    }

    public IFileInfo GetStateFileInfo()
    {
        return GetFileInfoInUserDirectory(AppStateFileName);
    }

    public IFileInfo GetOptionFileInfo()
    {
        return GetFileInfoInUserDirectory(AppOptionFileName);
    }

    public IFileInfo GetPackageFeedFileInfo()
    {
        return GetFileInfoInUserDirectory(AppPackageFeedsFileName);
    }

    /// <summary>
    /// For env "dev" this resolves "apppackagefeeds.dev.json" in AppContext.BaseDirectory, and no
    /// check is made that the file exists.
    /// </summary>
    public IFileInfo GetPackageFeedFileInfo(string env)
    {
        return GetFileInfoInAppContextBase($"apppackagefeeds.{env}.json");
    }

    private IFileInfo GetFileInfoInUserDirectory(string fileName)
    {
        // Ensures the parent directory exists so callers can write to the returned file; the file
        // itself is not created here.
        PrepareDirectory();
        return _fileSystem.FileInfo.New(_fileSystem.Path.Combine(BaseDirectoryPath, fileName));
    }

    private IFileInfo GetFileInfoInAppContextBase(string fileName)
    {
        return _fileSystem.FileInfo.New(_fileSystem.Path.Combine(AppContext.BaseDirectory, fileName));
    }

    private void PrepareDirectory()
    {
        IDirectoryInfo directory = _fileSystem.DirectoryInfo.New(BaseDirectoryPath);
        if (!directory.Exists)
        {
            directory.SafeCreate();
        }
    }
}
