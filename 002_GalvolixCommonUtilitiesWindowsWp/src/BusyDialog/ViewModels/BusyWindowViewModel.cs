/*
 * Runs a caller-supplied asynchronous operation while the busy dialog is open, then closes the
 * dialog with a result that reports how the operation ended. OnDialogOpened reads the caption,
 * text, owner and operation from the dialog parameters and starts DoAsync without awaiting it.
 * DoAsync maps normal completion to OK, OperationCanceledException to Cancel, and any other
 * exception to Abort, or to Cancel if the user had already pressed Cancel. The cancel command,
 * enabled through CanCancel, sets the shared _cancelled flag, changes the text, disables itself
 * and signals the token source whose token the operation received.
 */
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Galvolix.CommonUtilities.Windows.Wpf.BusyDialog.ViewModels.Internal;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Reactive.Disposables;
using System.Diagnostics.CodeAnalysis;
using Reactive.Bindings.Extensions;

namespace Galvolix.CommonUtilities.Windows.Wpf.BusyDialog.ViewModels;

/// <summary>
/// BusyWindowのViewModel
/// </summary>
public class BusyWindowViewModel : NotificationDialogViewModel
{
    /// <summary>
    /// 処理キャンセルされたら true
    /// </summary>
    private bool _cancelled = false;

    /// <summary>
    /// オーナーウィンドウ
    /// </summary>
    private Window? _owner;

    /// <summary>
    /// 購読の破棄対象
    /// </summary>
    private readonly CompositeDisposable _disposable = new();

    /// <summary>
    /// キャンセル通知
    /// </summary>
    private readonly CancellationTokenSource _cancellationTokenSource = new();

    #region Bindable and Observable Properties

    /// <summary>
    /// キャンセルコマンド
    /// </summary>
    public ReactiveCommand CancelCommand { get; }

    /// <summary>
    /// キャンセルボタンを押せるか
    /// </summary>
    public ReactiveProperty<bool> CanCancel { get; } = new(true);

    /// <summary>
    /// キャンセルボタンの文言
    /// </summary>
    public ReactiveProperty<string> CancelText { get; } = new(Properties.Resources.Cancel);

    /// <summary>
    /// 表示テキスト
    /// </summary>
    public ReactiveProperty<string> Text { get; } = new(Properties.Resources.Wait_Message);

    /// <summary>
    /// ダイアログのオーナーウィンドウ
    /// </summary>
    public Window Owner
    {
        // While no owner has been set from the parameters, the getter falls back to the
        // application's main window.
        get => _owner ?? Application.Current.MainWindow;
        set => SetProperty(ref _owner, value);
    }

    #endregion

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public BusyWindowViewModel()
    {
        // キャンセルコマンド
        CancelCommand = CanCancel.ToReactiveCommand(true)
            .WithSubscribe(Cancel)
            .AddTo(_disposable);
    }

    #region ダイアログリクエストクローズ

    /// <summary>
    /// ダイアログを開いたとき
    /// </summary>
    /// <param name="parameters"></param>
    public override void OnDialogOpened(IDialogParameters parameters)
    {
        // ウィンドウのキャプション
        if (parameters.TryGetValue("Caption", out string? caption))
        {
            // Title is the base view model's property and raises change notification when set.
            Title = caption;
        }

        // 本文
        if (parameters.TryGetValue("Text", out string? text))
        {
            Text.Value = text;
        }

        // オーナーウィンドウ
        if (parameters.TryGetValue("Owner", out Window? owner) && owner != null)
        {
            // A null owner in the parameters is ignored, so Owner keeps its main-window fallback.
            Owner = owner;
        }

        // 引数からアクションを取得
        if (parameters.TryGetValue("Action", out Func<CancellationToken, Task>? action))
        {
            // 非同期で処理を開始
            DoAsync(action);
        }
    }

    /// <summary>
    /// 指定したアクションを実行
    /// </summary>
    /// <param name="action"></param>
    private async Task DoAsync(Func<CancellationToken, Task> action)
    {
        // Holds the exception, if one is thrown, so the dialog's caller can read it from the
        // result parameters.
        DialogParameters parameters = new();

        // 結果のデフォルトは None
        var result = ButtonResult.None;

        // Task.Yield makes the rest run as a continuation, so OnDialogOpened returns before the
        // operation starts even when it completes synchronously; ConfigureAwait(true) resumes on
        // the captured context, so CloseDialog runs there.
        try
        {
            // 強制的に非同期処理にする
            await Task.Yield();

            // 監視するため待ち受ける
            await action
                .Invoke(_cancellationTokenSource.Token)
                .ConfigureAwait(true);

            // 正常終了
            result = ButtonResult.OK;
        }
        catch (OperationCanceledException)
        {
            // キャンセル
            result = ButtonResult.Cancel;
        }
        catch (Exception ex)
        {
            // 失敗
            result = _cancelled ? ButtonResult.Cancel : ButtonResult.Abort;
            // Example: the user presses Cancel and the operation then throws an
            // InvalidOperationException; the result is Cancel rather than Abort, and the exception
            // is still attached.
            parameters.AddData(ex);
        }
        finally
        {
            // 処理を終了する
            await Task.Yield();

            // ダイアログを閉じる
            CloseDialog(result, parameters);
        }
    }

    /// <summary>
    /// キャンセル
    /// </summary>
    private void Cancel()
    {
        // 異常終了フラグを記録
        _cancelled = true;
        // _cancelled is set before the token is signalled, so an exception thrown in reaction to
        // the cancellation is already classified as Cancel by DoAsync.
        Text.Value = Properties.Resources.Cancel_Message;

        // キャンセルボタンを無効にする
        CanCancel.Value = false;

        // 処理キャンセルを通知
        _cancellationTokenSource?.Cancel();
    }
    #endregion

    /// <summary>
    /// オブジェクトが破棄される際に呼ばれます。
    /// </summary>
    public override void OnDialogClosed()
    {
        base.OnDialogClosed();

        // Releases the token source whose token was handed to the operation in DoAsync.
        _cancellationTokenSource?.Dispose();
    }
}
