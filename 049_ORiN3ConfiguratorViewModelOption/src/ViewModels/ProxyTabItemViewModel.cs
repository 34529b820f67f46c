/*
 * Edits proxy settings. The constructor copies the vault's proxy data into bindable properties,
 * joining the bypass list into one semicolon-separated string, and records those starting values.
 * IsChanged compares the current values against that record. SaveData writes the values back and
 * rebuilds the vault's bypass list from the text.
 */
using System;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using ORiN3.Configurator.ViewModel.Option.Properties;

namespace ORiN3.Configurator.ViewModel.Option.ViewModels;

internal partial class ProxyTabItemViewModel : ObservableObject, ITabItemViewModel
{
    private readonly Design.ORiN3.Configurator.Model.Data.App.AppOption.IAppOptionVault _appOptionVault;

    [ObservableProperty]
    private bool _useProxy;

    [ObservableProperty]
    private string _address = string.Empty;

    [ObservableProperty]
    private string _bypass = string.Empty;

    [ObservableProperty]
    private bool _isEnabledBypassOnLocal;

    /// <summary>
    /// Captured once in the constructor and never refreshed, so IsChanged stays true after
    /// SaveData.
    /// </summary>
    private readonly bool _oldUseProxy;
    private readonly string _oldAddress;
    private readonly string _oldBypass;
    private readonly bool _oldIsEnabledBypassOnLocal;

    public string Header => Resources.Proxy;

    /// <summary>
    /// The bypass text is compared as a raw string, so "a;b" versus "a; b" counts as a change even
    /// though both save the same list.
    /// </summary>
    public bool IsChanged =>
        _oldUseProxy != UseProxy ||
        _oldAddress != Address ||
        _oldBypass != Bypass ||
        _oldIsEnabledBypassOnLocal != IsEnabledBypassOnLocal;

    public ProxyTabItemViewModel(Design.ORiN3.Configurator.Model.Data.App.AppOption.IAppOptionVault appOptionVault)
    {
        _appOptionVault = appOptionVault;
        UseProxy = _appOptionVault.ProxyData.IsEnabled;
        Address = _appOptionVault.ProxyData.Address;
        Bypass = string.Join(";", _appOptionVault.ProxyData.BypassList.Select(x => x.Address));
        IsEnabledBypassOnLocal = _appOptionVault.ProxyData.IsEnabledBypassOnLocal;

        _oldUseProxy = UseProxy;
        _oldAddress = Address;
        _oldBypass = Bypass;
        _oldIsEnabledBypassOnLocal = IsEnabledBypassOnLocal;
    }

    public void SaveData()
    {
        _appOptionVault.ProxyData.SetIsEnabled(UseProxy);
        _appOptionVault.ProxyData.SetAddress(Address);
        _appOptionVault.ProxyData.SetEnabledBypassOnLocal(IsEnabledBypassOnLocal);
        // For example, " a; ;b;" yields "a" and "b"; empty text yields no entries, so the list
        // ends up empty.
        var bypassItems = Bypass.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        // Clearing first makes the list a replacement rather than an append onto the old entries.
        _appOptionVault.ProxyData.ClearBypassList();
        foreach (var bypassItem in bypassItems)
        {
            _appOptionVault.ProxyData.AddBypass(bypassItem);
        }
    }
}
