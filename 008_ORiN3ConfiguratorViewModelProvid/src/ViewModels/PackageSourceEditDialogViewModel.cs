/*
 * Backs a Prism dialog that adds or edits one package source by name, URI and access token.
 * OnDialogOpened takes the existing sources and, when editing, the source to fill in, and decrypts
 * its token for display. Confirm trims the name and URI and warns and stays open on the first
 * failed check: a duplicate name, then a duplicate source, then a URI that is not absolute. If all
 * checks pass, it encrypts the token and closes with OK, returning a new PackageSource under the
 * "IPackageSource" key. Search queries and filters are not editable here and are carried through
 * unchanged.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Packages;
using ORiN3.Configurator.Model.Packages;
using ORiN3.Configurator.ViewModel.ProviderConfiguration.Properties;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ORiN3.Configurator.ViewModel.ProviderConfiguration.ViewModels;

internal partial class PackageSourceEditDialogViewModel : ObservableObject, IDialogAware
{
    private readonly IORiN3ConfiguratorMessageBoxService _messageBoxService;
    private readonly IPackageSourceHandler _packageSourceHandler;
    /// <summary>
    /// The sources that Confirm checks for clashes; empty until the dialog is opened.
    /// </summary>
    private IEnumerable<IPackageSource> _existingPackageSources;
    private string _searchQueries;
    private string _searchFilters;
    public event Action<IDialogResult>? RequestClose;

    public PackageSourceEditDialogViewModel(IORiN3ConfiguratorMessageBoxService messageBoxService, IPackageSourceHandler packageSourceHandler)
    {
        _messageBoxService = messageBoxService;
        _packageSourceHandler = packageSourceHandler;
        _sourceName = string.Empty;
        _sourceUri = string.Empty;
        _accessToken = string.Empty;
        _existingPackageSources = [];
        _searchQueries = string.Empty;
        _searchFilters = string.Empty;
    }

    public string Title => Resources.Title_PackageSourceEditDialog;

    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(ConfirmCommand))]
    private string _sourceName;

    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(ConfirmCommand))]
    private string _sourceUri;
    /// <summary>
    /// Both fields must contain non-whitespace text; the attributes on them re-evaluate
    /// ConfirmCommand whenever either one changes.
    /// </summary>
    public bool CanConfirm => !string.IsNullOrWhiteSpace(SourceName)
        && !string.IsNullOrWhiteSpace(SourceUri);

    [ObservableProperty]
    private string _accessToken;

    public bool CanCloseDialog() => true;

    public void OnDialogOpened(IDialogParameters parameters)
    {
        // The caller supplies the "existingPackageSources" parameter; the "IPackageSource"
        // parameter is needed only when editing.
        _existingPackageSources = parameters.GetValue<IEnumerable<IPackageSource>>("existingPackageSources");

        var packageSource = parameters.GetValue<IPackageSource>("IPackageSource");
        if (packageSource != null)
        {
            SourceName = packageSource.Name;
            SourceUri = packageSource.Source;
            // The stored token is kept encrypted and is decrypted only for editing; Confirm
            // encrypts it again.
            AccessToken = _packageSourceHandler.Decrypt(packageSource.AccessToken);
            _searchQueries = packageSource.SearchQueries;
            _searchFilters = packageSource.SearchFilters;
        }
    }

    public void OnDialogClosed()
    { }

    [RelayCommand(CanExecute = nameof(CanConfirm))]
    private void Confirm()
    {
        // パッケージ参照元の名称とソースを数珠繋ぎで検査する
        // 次の場合はエラーとする
        // - 重複した名称を持っている場合
        // - 重複したソースを持っている場合
        // - ソースの文字列が正しくない場合

        // 前処理
        var name = SourceName.Trim();
        // Only the entered values are trimmed; existing names and sources are compared as stored.
        var source = SourceUri.Trim();

        // 既存の名称と重複していないか調べる
        if (IsExistingName(_existingPackageSources.Select(x => x.Name), name))
        {
            _messageBoxService.ShowWarning(Resources.Message_NameAlreadyInUse);
            return;
        }

        // 既存のソースと重複していないか調べる
        if (IsExistingSource(_existingPackageSources.Select(x => x.Source), source))
        {
            _messageBoxService.ShowWarning(Resources.Message_SourceAlreadyInUse);
            return;
        }

        // ソースの形式が正しいか調べる
        if (Uri.TryCreate(source, UriKind.Absolute, out _) == false)
        {
            _messageBoxService.ShowWarning(Resources.Message_IncorrectSourceFormat);
            return;
        }

        var parameters = new DialogParameters
        {
            { "IPackageSource", new PackageSource { Name = name, Source = source, AccessToken = _packageSourceHandler.Encrypt(AccessToken), SearchQueries = _searchQueries, SearchFilters = _searchFilters } },
        };
        // The dialog closes only on success; on any warning it stays open with its input kept.
        RequestClose?.Invoke(new DialogResult(ButtonResult.OK, parameters));
    }

    private static bool IsExistingName(IEnumerable<string> names, string testedName)
    {
        return names.Any(x => IsSame(x, testedName));
    }

    private static bool IsExistingSource(IEnumerable<string> sources, string testedSource)
    {
        return sources.Any(x => IsSame(x, testedSource));
    }

    /// <summary>
    /// 二つの文字列を比較して、同じ内容であるかを確かめる
    /// 大文字小文字は区別しない
    /// </summary>
    /// <param name="a">比較対象の文字列</param>
    /// <param name="b">比較対象の文字列</param>
    /// <returns>同じ文字列の場合はtrue、異なる文字列場合はfalse</returns>
    private static bool IsSame(string a, string b)
    {
        // Ordinal comparison that ignores case, so "NuGet" and "nuget" count as duplicates.
        return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }
}
