/*
 * Lets view-model code show the check-box dialog without holding a view: the static Show raises an
 * event on the singleton, a CheckBoxDialogTrigger subscribes to it by name, and the result comes
 * back through a callback placed in the event args.
 */
using System;
using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.CheckBoxDialog;

public class CheckBoxDialogService
{
    /// <summary>
    /// シングルトン
    /// </summary>
    public static CheckBoxDialogService Instance { get; private set; } = new();

    public event EventHandler<CheckBoxDialogEventArgs?>? OnShowCheckBoxDialogCalled;

    /// <summary>
    /// The trigger looks the event up by this string, so it must stay equal to the event's name.
    /// </summary>
    public static string CheckBoxDialogEventName()
    {
        return "OnShowCheckBoxDialogCalled";
    }

    private CheckBoxDialogService()
    {
    }

    /// <summary>
    /// ダイアログを表示する
    /// </summary>
    /// <param name="caption"></param>
    /// <param name="text"></param>
    /// <param name="isDefaultChecked"></param>
    /// <param name="checkBoxText"></param>
    /// <param name="icon"></param>
    public static CheckBoxDialogResult Show(string caption, string text, bool isDefaultChecked, string checkBoxText, MessageBoxImage icon)
    {
        // Returned unchanged, as not confirmed and unchecked, when no handler is attached or the
        // handler never calls NotifyResult.
        CheckBoxDialogResult dialogResult = new(false);

        Instance.OnShowCheckBoxDialogCalled?.Invoke(Instance, new CheckBoxDialogEventArgs
        {
            Caption = caption,
            Text = text,
            IsDefaultChecked = isDefaultChecked,
            checkBoxText = checkBoxText,
            Icon = icon,
            NotifyResult = (checkBoxDialogResult) =>
            {
                dialogResult = checkBoxDialogResult;
            }
        });

        // The handler runs synchronously and CheckBoxDialogAction shows the dialog modally, so by
        // this point the callback has already replaced dialogResult.
        return dialogResult;
    }
}
