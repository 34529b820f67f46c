/*
 * Binds ApplicationCommands.Copy on the attached DataGrid so that Copy writes the selected rows to
 * the clipboard as tab-separated lines in the grid's item order. Each cell value is read by
 * reflection from the row item property named by the column's attached CopyPropertyName, or by its
 * SortMemberPath when that is unset, and is optionally passed through the column's attached
 * converter and parameter. Whether Copy may run comes from IsCopyEnabled, or, when that is null,
 * from whether any row is selected. Selection changes and IsCopyEnabled changes ask WPF to requery
 * CanExecute, and context-menu items showing Ctrl+C are enabled to match each time the menu opens.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace ORiN3.Configurator.ViewResource.Behaviors;

/// <summary>
/// DataGrid の選択行を Excel 貼り付け向けにクリップボードへコピーする動作を追加するビヘイビアです。
/// </summary>
public class CopyToClipboardCommandBehavior : Behavior<DataGrid>
{
    /// <summary>
    /// クリップボードへコピーする対象プロパティ名を表す添付プロパティです。
    /// </summary>
    public static readonly DependencyProperty CopyPropertyNameProperty =
        DependencyProperty.RegisterAttached(
            "CopyPropertyName",
            typeof(string),
            typeof(CopyToClipboardCommandBehavior));

    /// <summary>
    /// コピー時に使用する値変換器を表す添付プロパティです。
    /// </summary>
    public static readonly DependencyProperty CopyValueConverterProperty =
        DependencyProperty.RegisterAttached(
            "CopyValueConverter",
            typeof(IValueConverter),
            typeof(CopyToClipboardCommandBehavior));

    /// <summary>
    /// 値変換器へ渡すパラメーターを表す添付プロパティです。
    /// </summary>
    public static readonly DependencyProperty CopyValueConverterParameterProperty =
        DependencyProperty.RegisterAttached(
            "CopyValueConverterParameter",
            typeof(object),
            typeof(CopyToClipboardCommandBehavior));

    /// <summary>
    /// コピー処理の実行可否を示す依存関係プロパティです。
    /// null の場合は DataGrid の選択状態に応じて実行可否を決定します。
    /// </summary>
    public static readonly DependencyProperty IsCopyEnabledProperty =
        DependencyProperty.Register(
            nameof(IsCopyEnabled),
            typeof(bool?),
            typeof(CopyToClipboardCommandBehavior),
            new FrameworkPropertyMetadata(null, OnIsCopyEnabledChanged));

    /// <summary>
    /// コピー対象のプロパティ名を取得します。
    /// </summary>
    /// <param name="target">値を取得する対象のオブジェクト。</param>
    /// <returns>コピー対象のプロパティ名。</returns>
    public static string? GetCopyPropertyName(DependencyObject target)
    {
        // A non-string value or no value reads as null, which later falls back to the column's
        // SortMemberPath.
        return target.GetValue(CopyPropertyNameProperty) as string;
    }

    /// <summary>
    /// コピー対象のプロパティ名を設定します。
    /// </summary>
    /// <param name="target">値を設定する対象のオブジェクト。</param>
    /// <param name="value">設定するプロパティ名。</param>
    public static void SetCopyPropertyName(DependencyObject target, string? value)
    {
        target.SetValue(CopyPropertyNameProperty, value);
    }

    /// <summary>
    /// コピー時に使用する値変換器を取得します。
    /// </summary>
    /// <param name="target">値を取得する対象のオブジェクト。</param>
    /// <returns>コピー時に使用する値変換器。</returns>
    public static IValueConverter? GetCopyValueConverter(DependencyObject target)
    {
        return target.GetValue(CopyValueConverterProperty) as IValueConverter;
    }

    /// <summary>
    /// コピー時に使用する値変換器を設定します。
    /// </summary>
    /// <param name="target">値を設定する対象のオブジェクト。</param>
    /// <param name="value">設定する値変換器。</param>
    public static void SetCopyValueConverter(DependencyObject target, IValueConverter? value)
    {
        target.SetValue(CopyValueConverterProperty, value);
    }

    /// <summary>
    /// 値変換器へ渡すパラメーターを取得します。
    /// </summary>
    /// <param name="target">値を取得する対象のオブジェクト。</param>
    /// <returns>値変換器へ渡すパラメーター。</returns>
    public static object? GetCopyValueConverterParameter(DependencyObject target)
    {
        return target.GetValue(CopyValueConverterParameterProperty);
    }

    /// <summary>
    /// 値変換器へ渡すパラメーターを設定します。
    /// </summary>
    /// <param name="target">値を設定する対象のオブジェクト。</param>
    /// <param name="value">設定するパラメーター。</param>
    public static void SetCopyValueConverterParameter(DependencyObject target, object? value)
    {
        target.SetValue(CopyValueConverterParameterProperty, value);
    }

    /// <summary>
    /// コピー処理の実行可否を示す依存関係プロパティです。
    /// null の場合は DataGrid の選択状態に応じて実行可否を決定します。
    /// </summary>
    public bool? IsCopyEnabled
    {
        get { return (bool?)GetValue(IsCopyEnabledProperty); }
        set { SetValue(IsCopyEnabledProperty, value); }
    }

    private CommandBinding? _commandBinding;

    /// <inheritdoc />
    protected override void OnAttached()
    {
        // The binding is kept in a field so OnDetaching can remove the same instance it added.
        _commandBinding = new CommandBinding(
            ApplicationCommands.Copy,
            OnCopyExecuted,
            OnCopyCanExecute);
        AssociatedObject.CommandBindings.Add(_commandBinding);
        AssociatedObject.ContextMenuOpening += OnContextMenuOpening;
        AssociatedObject.SelectionChanged += OnSelectionChanged;

        base.OnAttached();
    }

    /// <inheritdoc />
    protected override void OnDetaching()
    {
        if (_commandBinding != null)
        {
            AssociatedObject.CommandBindings.Remove(_commandBinding);
            _commandBinding = null;
        }

        AssociatedObject.ContextMenuOpening -= OnContextMenuOpening;
        AssociatedObject.SelectionChanged -= OnSelectionChanged;

        base.OnDetaching();
    }

    private static void OnIsCopyEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Before attaching there is no command binding, so a requery would have nothing to update.
        if (d is CopyToClipboardCommandBehavior behavior && behavior.AssociatedObject != null)
        {
            // Makes the CommandManager reevaluate CanExecute, so Copy's enabled state follows the
            // new value.
            CommandManager.InvalidateRequerySuggested();
        }
    }

    private void OnCopyExecuted(object sender, ExecutedRoutedEventArgs e)
    {
        CopyToClipboard(sender);
        // Marking the event handled stops the routed Copy from travelling on to handlers on
        // ancestor elements.
        e.Handled = true;
    }

    private void OnCopyCanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = CanExecuteCopy();
        // Handled here as well, so the answer from CanExecuteCopy is not overwritten further up
        // the tree.
        e.Handled = true;
    }

    private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
        if (AssociatedObject.ContextMenu == null)
        {
            return;
        }

        bool isEnabled = CanExecuteCopy();
        foreach (MenuItem item in AssociatedObject.ContextMenu.Items.OfType<MenuItem>())
        {
            // Items are matched by their displayed gesture text, which must be exactly "Ctrl+C";
            // any other item is left as it is.
            if (item.InputGestureText == "Ctrl+C")
            {
                item.IsEnabled = isEnabled;
            }
        }
    }

    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // With an explicit IsCopyEnabled the selection does not affect CanExecute, so no requery
        // is needed.
        if (!IsCopyEnabled.HasValue)
        {
            CommandManager.InvalidateRequerySuggested();
        }
    }

    private bool CanExecuteCopy()
    {
        // For example, null with no selected row gives false and null with two selected rows gives
        // true, while an explicit false stays false even with rows selected.
        return IsCopyEnabled ?? AssociatedObject.SelectedItems.Count > 0;
    }

    /// <summary>
    /// ターゲットオブジェクトに適当な措置を行い、クリップボードにコピーします。ターゲットオブジェクトの種類によっては非対応です。
    /// </summary>
    /// <param name="targetObject">対象のオブジェクト</param>
    /// <exception cref="NotSupportedException">非対応。</exception>
    private static void CopyToClipboard(object targetObject)
    {
        try
        {
            // The wait cursor shows during the copy, and the finally block sets the arrow back
            // even when an exception is thrown.
            Mouse.SetCursor(Cursors.Wait);
            Mouse.UpdateCursor();

            if (targetObject is DataGrid dataGrid1)
            {
                CopyToClipboard(dataGrid1);
                return;
            }

            // The sender is the element holding the command binding, so only a DataGrid is handled
            // and any other sender raises NotSupportedException.
            throw new NotSupportedException();
        }
        finally
        {
            Mouse.SetCursor(Cursors.Arrow);
            Mouse.UpdateCursor();
        }
    }

    private static void CopyToClipboard(DataGrid dataGrid)
    {
        var itemsWithIndexList = new List<(int Index, object Value)>();
        foreach (object item in dataGrid.SelectedItems)
        {
            // Each selected item is paired with its position in Items so the output can follow the
            // grid's order.
            itemsWithIndexList.Add((dataGrid.Items.IndexOf(item), item));
        }

        // Sorting by position puts rows in grid order, not selection order: selecting row 5 and
        // then row 2 outputs row 2 first.
        itemsWithIndexList.Sort((x, y) => x.Index.CompareTo(y.Index));

        (string?, IValueConverter?, object?)[] columnInfo = dataGrid.Columns
            .Select(x =>
            {
                string? propertyName = x.GetValue(CopyPropertyNameProperty) as string;
                IValueConverter? valueConverter = x.GetValue(CopyValueConverterProperty) as IValueConverter;
                object? valueConverterParameter = x.GetValue(CopyValueConverterParameterProperty);

                if (propertyName == null)
                {
                    // Without an attached name, the column's SortMemberPath serves as the property
                    // name.
                    propertyName = x.SortMemberPath;
                }

                return (propertyName, valueConverter, valueConverterParameter);
            })
            .ToArray();

        var sb = new System.Text.StringBuilder();
        foreach (object item in itemsWithIndexList.Select(x => x.Value))
        {
            // Properties are looked up on each item's runtime type, so rows of different types are
            // resolved separately.
            Type type = item.GetType();
            var list = new List<object?>();
            foreach ((string? propertyName, IValueConverter? valueConverter, object? param) in columnInfo)
            {
                // The name must be a single public property; a dotted path such as A.B or an
                // unknown name gives null, which string.Join writes as an empty cell.
                object? value = type.GetProperty(propertyName!)?.GetValue(item);

                if (valueConverter != null)
                {
                    // The converter is asked for a string in the current thread's culture, with
                    // the column's attached parameter.
                    value = valueConverter.Convert(value, typeof(string), param, Thread.CurrentThread.CurrentCulture);
                }

                list.Add(value);
            }

            // Cells are joined with tabs and each row ends with a newline, a layout that pastes
            // into spreadsheet rows and columns.
            sb.AppendLine(string.Join("\t", list));
        }

        // Up to three attempts are made because Clipboard.SetText can throw when another process
        // holds the clipboard; exceptions are swallowed, so after three failures nothing is copied
        // and no error surfaces.
        for (int i = 0; i < 3; i++)
        {
            try
            {
                Clipboard.SetText(sb.ToString());
            }
            catch
            {
                continue;
            }

            // Leaves the loop after the first successful write.
            break;
        }
    }
}
