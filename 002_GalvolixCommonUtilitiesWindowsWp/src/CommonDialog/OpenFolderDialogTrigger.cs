/*
 * Trigger that runs its actions when the singleton CommonDialogService raises the event named by
 * OpenFolderDialogEventName; OnAttached makes that instance the event source.
 */
using Microsoft.Xaml.Behaviors;

namespace Galvolix.CommonUtilities.Windows.Wpf.CommonDialog;

/// <summary>
/// OpenFolderDialogを実行するトリガー
/// </summary>
public class OpenFolderDialogTrigger : EventTriggerBase<CommonDialogService>
{
    /// <summary>
    /// イベント名を返却
    /// </summary>
    protected override string GetEventName()
    {
        return CommonDialogService.OpenFolderDialogEventName;
    }

    /// <summary>
    /// デフォルトのサービスを指定する
    /// </summary>
    protected override void OnAttached()
    {
        SourceObject = CommonDialogService.Instance;
    }
}
