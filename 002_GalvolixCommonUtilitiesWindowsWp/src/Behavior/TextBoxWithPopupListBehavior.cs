/*
 * Adds an autocomplete popup to a TextBox. A text change or Ctrl+Space asks FindWordFunc for
 * candidates, which fill a ListBox held in a Popup under the box; the first item starting with the
 * search word is preselected and the popup opens. Up and Down move the selection, Enter, Tab or a
 * double-click writes the choice into the box, and Escape closes the list. With PartialUpdate and
 * a separator set, only the segment around the caret is searched and replaced. _searching drops
 * requests made while a lookup is awaited, and _isSelected skips the lookup caused by writing a
 * choice back.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Microsoft.Xaml.Behaviors;

namespace Galvolix.CommonUtilities.Windows.Wpf.Behavior;

public class TextBoxWithPopupListBehavior : Microsoft.Xaml.Behaviors.Behavior<TextBox>
{
    /// <summary>
    /// Called with the search word and the hint word; its awaited result becomes the candidate
    /// list, and a null result closes the popup.
    /// </summary>
    public static readonly DependencyProperty FindWordFuncProperty =
        DependencyProperty.Register(nameof(FindWordFunc), typeof(FindWordDelegate), typeof(TextBoxWithPopupListBehavior),
            new PropertyMetadata());

    /// <summary>
    /// Takes effect only together with a separator character other than the default '\0'; each
    /// segment-aware method checks both.
    /// </summary>
    public static readonly DependencyProperty PartialUpdateProperty =
        DependencyProperty.Register(nameof(PartialUpdate), typeof(bool), typeof(TextBoxWithPopupListBehavior),
            new PropertyMetadata());

    public static readonly DependencyProperty PartialUpdateSeparateCharacterProperty =
        DependencyProperty.Register(nameof(PartialUpdateSeparateCharacter), typeof(char),
            typeof(TextBoxWithPopupListBehavior),
            new PropertyMetadata());

    /// <summary>
    /// When false, an empty text closes the popup instead of searching.
    /// </summary>
    public static readonly DependencyProperty FindEmptyWordProperty =
        DependencyProperty.Register(nameof(FindEmptyWord), typeof(bool), typeof(TextBoxWithPopupListBehavior),
            new PropertyMetadata());

    /// <summary>
    /// Read once, in InitListBox during attach, so a template set after attaching does not reach
    /// the list.
    /// </summary>
    public static readonly DependencyProperty ListItemTemplateProperty =
        DependencyProperty.Register(nameof(ListItemTemplate), typeof(DataTemplate), typeof(TextBoxWithPopupListBehavior),
            new PropertyMetadata());

    /// <summary>
    /// The list's ItemsSource; it is cleared and refilled on each lookup that returns items.
    /// </summary>
    private readonly ObservableCollection<object> _itemsSource = [];
    private readonly Popup _popup = new();
    private readonly ListBox _innerList = new();
    private bool _init;
    /// <summary>
    /// Set just before a chosen word is written into the box, and also on Escape, so that the next
    /// text change only clears the flag and closes the popup instead of searching.
    /// </summary>
    private bool _isSelected;
    /// <summary>
    /// True while FindWordFunc is being awaited; ShowPopup returns at once while it is set.
    /// </summary>
    private bool _searching;

    public FindWordDelegate FindWordFunc
    {
        get => (FindWordDelegate)GetValue(FindWordFuncProperty);
        set => SetValue(FindWordFuncProperty, value);
    }

    public bool PartialUpdate
    {
        get => (bool)GetValue(PartialUpdateProperty);
        set => SetValue(PartialUpdateProperty, value);
    }

    public char PartialUpdateSeparateCharacter
    {
        get => (char)GetValue(PartialUpdateSeparateCharacterProperty);
        set => SetValue(PartialUpdateSeparateCharacterProperty, value);
    }

    public bool FindEmptyWord
    {
        get => (bool)GetValue(FindEmptyWordProperty);
        set => SetValue(FindEmptyWordProperty, value);
    }

    public DataTemplate ListItemTemplate
    {
        get => (DataTemplate)GetValue(ListItemTemplateProperty);
        set => SetValue(ListItemTemplateProperty, value);
    }

    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject.PreviewKeyDown += PreviewKeyDownEventFunction;
        AssociatedObject.TextChanged += tbItem_TextChanged;
        _innerList.MouseDoubleClick += innerList_MouseDoubleClick;
        _innerList.PreviewGotKeyboardFocus += innerList_PreviewGotKeyboardFocus;
        _innerList.PreviewMouseDown += innerList_PreviewMouseDown;
        // InitPopup must run before OnLoaded, which finds the window through the popup's
        // PlacementTarget; if the box is not in a window yet, no move or resize hooks are added.
        InitPopup(_popup);
        InitListBox(_innerList);
        _popup.Child = _innerList;
        OnLoaded();
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        AssociatedObject.PreviewKeyDown -= PreviewKeyDownEventFunction;
        AssociatedObject.TextChanged -= tbItem_TextChanged;
        _innerList.MouseDoubleClick -= innerList_MouseDoubleClick;
        _innerList.PreviewGotKeyboardFocus -= innerList_PreviewGotKeyboardFocus;
        _innerList.PreviewMouseDown -= innerList_PreviewMouseDown;
    }

    private void InitPopup(Popup popup)
    {
        // The popup and list cannot take focus, which keeps the caret in the TextBox; StaysOpen
        // false closes the popup on a click outside it.
        popup.Focusable = false;
        popup.Placement = PlacementMode.Bottom;
        popup.PlacementTarget = AssociatedObject;
        popup.StaysOpen = false;
    }

    // listのプロパティ設定
    private void InitListBox(ListBox listBox)
    {
        listBox.MinWidth = 150;
        listBox.MaxWidth = 600;
        listBox.MaxHeight = 160; // 2020/10/23 キーボードの上下キー移動を可能とするためにリストの高さを追加
        listBox.Focusable = false; // 2020/10/23 キーボードの上下キー移動を可能とするためにフォーカスを当てられないように
        listBox.ItemsSource = _itemsSource;
        listBox.ItemTemplate = ListItemTemplate;
        listBox.HorizontalContentAlignment = HorizontalAlignment.Stretch;
        listBox.VerticalContentAlignment = VerticalAlignment.Stretch;
    }

    private void OnLoaded()
    {
        // InPopupは親ウィンドウの移動に対して追跡しないので、移動イベントのハックを行う。
        // 必要ならサイズ変更イベントや最小化イベント、最大化イベントなどもどうように行う。
        Window window = Window.GetWindow(_popup.PlacementTarget);
        if (window != null)
        {
            window.LocationChanged += Win_LocationChanged;
            window.SizeChanged += Win_SizeChanged;
        }

        _init = false;
    }

    // ウィンドウのサイズが変更された
    private void Win_SizeChanged(object? sender, SizeChangedEventArgs e)
    {
        _popup.IsOpen = false;
    }

    // ウィンドウが移動された
    private void Win_LocationChanged(object? sender, EventArgs e)
    {
        _popup.IsOpen = false;
    }

    // キーが入力された
    private async void PreviewKeyDownEventFunction(object sender, KeyEventArgs e)
    {
        // Runs in the preview phase so that Enter, Tab and Escape can be consumed before the
        // TextBox acts on them. Apart from Ctrl+Space, keys are only consumed while the popup is
        // open.
        switch (e.Key)
        {
            case Key.Space:
                // The modifiers must be exactly Control, so Ctrl+Shift+Space does nothing.
                // Clearing _isSelected stops an earlier choice or Escape from blocking this
                // lookup.
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    _isSelected = false;
                    e.Handled = true;
                    await ShowPopup().ConfigureAwait(true);
                }

                break;

            case Key.Up:
                // The selection stops at index 0, and with nothing selected (-1) Up does nothing.
                if (_popup.IsOpen && 0 < _innerList.SelectedIndex)
                {
                    _innerList.SelectedIndex--;
                    _innerList.ScrollIntoView(_innerList.SelectedItem);
                }

                break;

            case Key.Down:
                // From no selection (-1), Down selects the first item.
                if (_popup.IsOpen && _innerList.SelectedIndex < _innerList.Items.Count)
                {
                    _innerList.SelectedIndex++;
                    _innerList.ScrollIntoView(_innerList.SelectedItem);
                }

                break;

            case Key.Enter:
                if (_popup.IsOpen)
                {
                    // With no selection, Enter only closes the list and is not marked handled, so
                    // the TextBox still receives it.
                    if (_innerList.SelectedItem != null)
                    {
                        _isSelected = true;
                        UpdateText(_innerList.SelectedItem.ToString() ?? string.Empty);
                        _popup.IsOpen = false;
                        e.Handled = true;
                    }
                    else
                    {
                        _popup.IsOpen = false;
                    }
                }

                break;

            case Key.Tab:
                if (_popup.IsOpen)
                {
                    _isSelected = true;
                    // Falls back to the first item when nothing is selected.
                    string? selectedWord = _innerList.SelectedItem != null
                        ? _innerList.SelectedItem.ToString()
                        : _innerList.Items[0].ToString();
                    selectedWord ??= string.Empty;
                    UpdateText(selectedWord);
                    _popup.IsOpen = false;
                    e.Handled = true;
                }

                break;

            case Key.Escape:
                if (_popup.IsOpen)
                {
                    _isSelected = true;
                    _popup.IsOpen = false;
                    e.Handled = true;
                }

                break;
        }
    }

    // 自動縮小からの選択での、TextBoxのText更新
    private void UpdateText(string text)
    {
        // index is the character just before the caret, or 0 at the start. The code looks back
        // from there for the separator, which marks where the segment to replace begins.
        if (PartialUpdate && PartialUpdateSeparateCharacter != default)
        {
            // 入力URLの自動縮小化がされている場合
            int index = Math.Max(AssociatedObject.CaretIndex - 1, 0);
            int startIndex = AssociatedObject.Text.LastIndexOf(PartialUpdateSeparateCharacter, index);
            if (startIndex < 0)
            {
                int newIndex = text.Length;
                int endIndex =
                    AssociatedObject.Text.IndexOf(PartialUpdateSeparateCharacter, index); // カーソル位置より後を検索
                // startIndex is -1 here, so the test is endIndex <= 0. For "abc/def" with the
                // caret at 2 and the word "xyz", index is 1 and endIndex is 3, so the text becomes
                // "xyz/def" with the caret at 3.
                if (endIndex <= startIndex + 1)
                {
                    AssociatedObject.Text = text;
                }
                else
                {
                    // カーソル後方にセパレーターが存在する場合は、カーソル位置以降を維持する
                    AssociatedObject.Text = text +
                                            AssociatedObject.Text.Substring(endIndex,
                                                AssociatedObject.Text.Length - endIndex);
                }

                AssociatedObject.CaretIndex = newIndex;
                return;
            }

            {
                // 変換した文字列
                string converted = AssociatedObject.Text.Substring(0, startIndex + 1) + text;

                // 検索終了文字位置
                int endIndex = AssociatedObject.Text.IndexOf(PartialUpdateSeparateCharacter, index + 1);

                // converted is the kept prefix plus the new word, so its length puts the caret
                // right after the word. For "ab/cd/ef" with the caret at 4 and "xyz", index is 3,
                // startIndex is 2 and endIndex is 5, giving "ab/xyz/ef" with the caret at 6.
                int newIndex = converted.Length;
                // With no separator after the caret, everything after startIndex is replaced:
                // "ab/cd" with caret 3 becomes "ab/xyz".
                if (endIndex < 0)
                {
                    AssociatedObject.Text = AssociatedObject.Text.Substring(0, startIndex + 1) + text;
                }
                else
                {
                    // カーソル後方にセパレーターが存在する場合は、カーソル位置以降を維持する。
                    AssociatedObject.Text = AssociatedObject.Text.Substring(0, startIndex + 1) + text +
                                            AssociatedObject.Text.Substring(endIndex,
                                                AssociatedObject.Text.Length - endIndex);
                }

                AssociatedObject.CaretIndex = newIndex;
            }
        }
        else
        {
            // Without partial update, the whole text is replaced and the caret moves to the end.
            AssociatedObject.Text = text;
            AssociatedObject.CaretIndex = AssociatedObject.Text.Length;
        }
    }

    // 入力自動縮小を考慮した検索ワードの取得
    private string GetSearchWord()
    {
        // Finds the segment with the same index arithmetic as UpdateText, so the word searched is
        // exactly the word a choice later replaces.
        if (PartialUpdate && PartialUpdateSeparateCharacter != default)
        {
            // 入力URLの自動縮小化がされている場合
            int index = Math.Max(AssociatedObject.CaretIndex - 1, 0);
            int startIndex = AssociatedObject.Text.LastIndexOf(PartialUpdateSeparateCharacter, index);
            if (startIndex < 0)
            {
                int endIndex =
                    AssociatedObject.Text.IndexOf(PartialUpdateSeparateCharacter, index); // カーソル位置より後を検索
                // With startIndex -1, a separator at position 0, or none after the caret, returns
                // the whole text.
                return endIndex <= startIndex + 1
                    ? AssociatedObject.Text
                    : AssociatedObject.Text.Substring(0, endIndex); // カーソル位置より後までの文字列を返す
            }

            {
                // For "ab/cd/ef" with the caret at 4, startIndex is 2 and endIndex is 5, so "cd"
                // is returned.
                int endIndex = AssociatedObject.Text.IndexOf(PartialUpdateSeparateCharacter, index + 1);

                return endIndex < 0
                    ? AssociatedObject.Text.Substring(startIndex + 1,
                        AssociatedObject.Text.Length - (startIndex + 1))
                    : AssociatedObject.Text.Substring(startIndex + 1,
                        endIndex - (startIndex + 1)); // カーソル前後の文字列を返す
            }
        }

        return AssociatedObject.Text;
    }

    // 入力自動縮小を考慮した検索ヒントワードの取得
    private string GetHintWord()
    {
        if (PartialUpdate && PartialUpdateSeparateCharacter != default)
        {
            // 入力URLの自動縮小化がされている場合
            int index = Math.Max(AssociatedObject.CaretIndex - 1, 0);
            int startIndex = AssociatedObject.Text.LastIndexOf(PartialUpdateSeparateCharacter, index);
            // For "ab/cd/ef" with the caret at 4 this returns "ab", the text before the segment's
            // separator; in the first segment the hint is empty.
            return startIndex < 0 ? "" : AssociatedObject.Text.Substring(0, startIndex); // カーソル位置以前の文字列を返す
        }

        return "";
    }

    // 文字列が編集されるたびに確認
    private async void tbItem_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Also fires for text written by UpdateText; _isSelected makes that call close the popup
        // instead of searching.
        await ShowPopup().ConfigureAwait(true);
    }

    private async Task ShowPopup()
    {
        // A change that arrives while a lookup is awaited is dropped, not queued, so the list can
        // reflect an earlier text.
        if (_searching)
        {
            return;
        }

        try
        {
            _searching = true;
            // Clearing _isSelected here makes its suppression last for one call only.
            if ((FindEmptyWord == false && string.IsNullOrEmpty(AssociatedObject.Text)) || _isSelected || _init)
            {
                _isSelected = false;
                _popup.IsOpen = false;
                return;
            }

            // Without a delegate the popup is left as it is.
            if (FindWordFunc == null)
            {
                return;
            }

            string? searchWord = GetSearchWord();
            string? hintWord = GetHintWord();
            // ConfigureAwait(true) resumes on the UI thread, where the list and popup updates
            // below must run.
            var items = await FindWordFunc(searchWord, hintWord).ConfigureAwait(true);
            if (items != null)
            {
                _itemsSource.Clear();

                foreach (var item in items)
                {
                    _itemsSource.Add(item);
                }

                if (0 < _itemsSource.Count)
                {
                    // Selects the first item whose text starts with the search word, ignoring case
                    // under the current culture. For example, "ap" selects "Apple".
                    foreach (var item in _innerList.Items)
                    {
                        var itemStr = item.ToString();
                        if (itemStr is null)
                        {
                            continue;
                        }

                        if (itemStr.StartsWith(searchWord, StringComparison.CurrentCultureIgnoreCase))
                        {
                            _innerList.SelectedItem = item;
                            _innerList.ScrollIntoView(item);
                            break;
                        }
                    }

                    // If nothing is selected yet, the first item is used, so Enter and Tab have a
                    // choice.
                    if (_innerList.SelectedItem == null)
                    {
                        object? item = _innerList.Items[0];
                        _innerList.SelectedItem = item;
                        _innerList.ScrollIntoView(item);
                    }

                    OpenPopup();
                    return;
                }
            }

            // Reached when the delegate returns null or no items.
            _popup.IsOpen = false;
        }
        finally
        {
            // Runs on every exit, including early returns and exceptions, so later lookups are not
            // blocked.
            _searching = false;
        }
    }

    // リストボックスの開く場所を調整
    private void OpenPopup()
    {
        // 部分更新の場合はポップアップの位置を文字入力位置に合わせる。
        Rect rect = GetPopupPos();
        // Without partial update GetPopupPos returns an all-zero rect, which is not IsEmpty, so
        // the popup opens with zero offsets directly below the box. An empty rect, when the caret
        // character has no layout, leaves it closed.
        if (!rect.IsEmpty)
        {
            _popup.IsOpen = true;
            _popup.HorizontalOffset = rect.X;
            _popup.VerticalOffset = rect.Y + rect.Height;
        }
    }

    // ポップアップ表示位置の取得
    // 入力URL自動縮小を考慮した位置を返す
    private Rect GetPopupPos()
    {
        if (PartialUpdate == false || PartialUpdateSeparateCharacter == default)
        {
            return new Rect();
        }

        // Uses the character just before the caret, as the segment methods do.
        int index = Math.Max(AssociatedObject.CaretIndex - 1, 0);

        var rect = AssociatedObject.GetRectFromCharacterIndex(index);
        if (!rect.IsEmpty)
        {
            // The offsets are applied on top of Bottom placement, so OpenPopup's vertical offset
            // becomes Y + Height - ViewportHeight. This is about zero when the caret's line sits
            // at the bottom of the viewport and negative for higher lines, which lifts the list up
            // under that line.
            return new Rect(rect.X, rect.Y - AssociatedObject.ViewportHeight, rect.Width, rect.Height);
        }

        return rect;
    }

    private void tbItem_LostFocus(object sender, RoutedEventArgs e)
    {
        _popup.IsOpen = false;
    }

    // リストボックスをクリック
    private void innerList_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (_innerList.SelectedItem != null)
        {
            _isSelected = true;
            UpdateText(_innerList.SelectedItem.ToString() ?? string.Empty);
            _popup.IsOpen = false;
            // The double-click landed in the popup, so focus is returned to the box.
            AssociatedObject.Focus();
        }
    }

    // タッチパネル対応用
    private void innerList_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Selects the item under the pointer on press, before the ListBox's own handling, by
        // finding the ListBoxItem that contains the element that was hit.
        if (ItemsControl.ContainerFromElement(sender as ListBox, e.OriginalSource as DependencyObject) is ListBoxItem
            container)
        {
            container.IsSelected = true;
        }
    }

    private void innerList_PreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
        // Marking the focus change handled cancels it, so focus stays in the TextBox and arrow
        // keys keep going through PreviewKeyDownEventFunction.
        e.Handled = true;
    }
}
