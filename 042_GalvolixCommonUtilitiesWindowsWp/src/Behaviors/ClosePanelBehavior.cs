/*
 * Runs a bound command when the DockItem it is attached to is hidden. It subscribes to
 * StateChanged on attach and unsubscribes on detach. A state change whose method is Hide triggers
 * CanExecute and then Execute, while every other change method is ignored.
 */
using CommunityToolkit.Mvvm.Input;
using DevZest.Windows.Docking;
using Microsoft.Xaml.Behaviors;
using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.Docking.Behaviors;

/// <summary>
/// Dockアイテムを閉じる時に呼ばれるコマンドを実行するためのビヘイビア
/// </summary>
public class ClosePanelBehavior : Behavior<DockItem> {
    /// <summary>
    /// ドッキングアイテムを閉じるときに実行するコマンドのバインディングプロパティ
    /// </summary>
    public static readonly DependencyProperty CloseCommandProperty =
        DependencyProperty.Register("CloseCommand", typeof(IRelayCommand), typeof(ClosePanelBehavior));

    /// <summary>
    /// ドッキングアイテムを閉じるときに実行するコマンド
    /// </summary>
    public IRelayCommand? CloseCommand {
        get => (IRelayCommand?)GetValue(CloseCommandProperty);
        set => SetValue(CloseCommandProperty, value);
    }

    protected override void OnAttached() {
        AssociatedObject.StateChanged += OnStateChanged;
        base.OnAttached();
    }

    protected override void OnDetaching() {
        AssociatedObject.StateChanged -= OnStateChanged;
        base.OnDetaching();
    }

    /// <summary>
    /// The command gets null as its parameter for both CanExecute and Execute, so it must identify
    /// the closed item from its own context.
    /// </summary>
    private void OnStateChanged(object sender, DockItemStateEventArgs e) {
        if (e.StateChangeMethod != DockItemStateChangeMethod.Hide) {
            return;
        }

        if (CloseCommand!.CanExecute(null)) {
            CloseCommand.Execute(null);
        }
    }
}
