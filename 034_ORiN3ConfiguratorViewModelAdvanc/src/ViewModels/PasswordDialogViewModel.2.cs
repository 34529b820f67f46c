/*
 * Backs a password prompt for Prism's dialog service, with a localized title and two generated
 * commands that close the dialog through RequestClose.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using ORiN3.Configurator.ViewModel.AdvancedSetting.Parameters;
using Prism.Services.Dialogs;
using Properties = ORiN3.Configurator.ViewModel.AdvancedSetting.Properties;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels;

public partial class PasswordDialogViewModel : ObservableObject, IDialogAware
{
    public string Title => Properties.Resources.Title_InputPassword;

    /// <inheritdoc/>
    public bool CanCloseDialog()
    {
        return true;
    }

    /// <inheritdoc/>
    public void OnDialogOpened(IDialogParameters parameters)
    {
    }

    /// <inheritdoc/>
    public void OnDialogClosed()
    {
    }

    /// <summary>
    /// The view passes a getter instead of the text, so the password is read only when OK runs; it
    /// is wrapped in PasswordDialogResultData and returned with ButtonResult.OK.
    /// </summary>
    [RelayCommand]
    private void Ok(Func<string> passwordGetter)
    {
        var result = new DialogParameters();
        result.AddData(new PasswordDialogResultData(passwordGetter.Invoke()));
        this.RequestClose?.Invoke(new DialogResult(ButtonResult.OK, result));
    }

    [RelayCommand]
    private void Cancel()
    {
        // Closes with no parameters, so this path carries no password data.
        this.RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
    }

    /// <inheritdoc/>
    public event Action<IDialogResult>? RequestClose = static _ => { };
}
