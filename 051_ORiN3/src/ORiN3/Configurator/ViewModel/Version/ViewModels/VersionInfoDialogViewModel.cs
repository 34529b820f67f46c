using CommunityToolkit.Mvvm.ComponentModel;
using ORiN3.Configurator.ViewModel.Version.Properties;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Abstractions;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace ORiN3.Configurator.ViewModel.Version.ViewModels;

internal partial class VersionInfoDialogViewModel : ObservableObject, IDialogAware
{
    private readonly IFileSystem _fileSystem;
    private static readonly Regex _licenseRegex = CreateLicenseRegex();
    
    public VersionInfoDialogViewModel(IFileSystem fileSystem)
    {
        _fileSystem = fileSystem;
        _appVersion = string.Empty;
        _appCopyright = string.Empty;
        _appCopyrightExplanation = Resources.CopyrightExplanation;
        _useLibraryTitle = Resources.UseLibraryTitle;
        _licenseTitle = Resources.LicenseTitle;
        _licenseExplanation = string.Empty;
        _licenses = [];
        _selectedLicense = string.Empty;
    }

    /// <summary>
    /// Matches "license" alone or "license." followed by at least one character, in any case:
    /// "LICENSE.txt" and "License" match, while "license." and "license-mit" do not.
    /// </summary>
    [GeneratedRegex(@"^license(\..+|)$", RegexOptions.IgnoreCase)]
    private static partial Regex CreateLicenseRegex();

    /// <summary>
    /// The empty accessors store no handlers, so this view model never raises a close request.
    /// </summary>
    public event Action<IDialogResult>? RequestClose{ add{} remove{} }
    public string Title => Resources.VersionInfoTitle;
    [ObservableProperty]
    private string _appVersion;

    [ObservableProperty]
    private string _appCopyright;

    [ObservableProperty]
    private string _appCopyrightExplanation;

    [ObservableProperty]
    private string _useLibraryTitle;

    [ObservableProperty]
    private string _licenseTitle;

    [ObservableProperty]
    private string _licenseExplanation;

    [ObservableProperty]
    private List<string> _licenses;

    [ObservableProperty]
    private string _selectedLicense;

    /// <summary>
    /// Set by BuildLicenseList and null until then, or if that method fails before assigning it.
    /// </summary>
    private IDirectoryInfo? _licenseDirectoryInfo;

    public bool CanCloseDialog()
    {
        return true;
    }
    public void OnDialogClosed()
    {
    }

    public void OnDialogOpened(IDialogParameters parameters)
    {
        var assembly = Assembly.GetExecutingAssembly();
        BuildLicenseList(assembly);
        FileVersionInfo info = FileVersionInfo.GetVersionInfo(assembly.Location);
        AppVersion = $"{info.FileMajorPart}.{info.FileMinorPart}.{info.FileBuildPart}";
        AppCopyright = info.LegalCopyright!;
    }

    private void BuildLicenseList(Assembly assembly)
    {
        // A failure, such as a missing _License folder, keeps any names already added, and the
        // dialog still opens.
        try
        {
            var fileInfo = _fileSystem.FileInfo.New(assembly.Location);
            _licenseDirectoryInfo = _fileSystem.DirectoryInfo.New(_fileSystem.Path.Combine(fileInfo.Directory!.FullName, "_License"));

            foreach (var dirInfo in _licenseDirectoryInfo.EnumerateDirectories())
            {
                // Items are added to the existing list rather than replacing Licenses, so no
                // property change is raised for them.
                Licenses.Add(dirInfo.Name);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Generated hook that runs when SelectedLicense changes. The folder is enumerated again and
    /// matched ignoring case.
    /// </summary>
    partial void OnSelectedLicenseChanged(string value)
    {
        // Any exception, including a null folder field, leaves the previous explanation text
        // displayed.
        try
        {
            //ライセンスフォルダからディレクトリを探索
            var selectedLicenseDirectoryInfo = _licenseDirectoryInfo!.EnumerateDirectories().FirstOrDefault(dir => value.Equals(dir.Name, StringComparison.OrdinalIgnoreCase));
            if(selectedLicenseDirectoryInfo == null)
            {
                LicenseExplanation = Resources.NotFoundLicenseDir;
                return;
            }

            //ディレクトリ直下から"license"で始まるファイルを取得。＊複数構成はチェックしない。
            var licenseFilepath = selectedLicenseDirectoryInfo.EnumerateFiles()
                                    .Select(file => file.FullName)
                                    .FirstOrDefault(filePath => _licenseRegex.IsMatch(_fileSystem.Path.GetFileName(filePath)));
            // Only the first matching file in enumeration order is used.
            if(licenseFilepath == null)
            {
                LicenseExplanation = Resources.NotFoundLicenseFile;
                return;
            }
            var licenseFileInfo = _fileSystem.FileInfo.New(licenseFilepath);
            // The whole file's content becomes the displayed explanation.
            LicenseExplanation = licenseFileInfo.OpenText().ReadToEnd();

        }
        catch
        {
        }
    }
}
