/*
 * Text box with placeholder text: an inner MainTextBox holds the typing, the Text dependency
 * property mirrors it and binds two-way by default, and WatermarkTextBlock is shown only while
 * Text is null or empty. Edits in the inner box and changes to Text from outside both rerun the
 * visibility check.
 */
using System.Windows;
using System.Windows.Controls;

namespace Galvolix.CommonUtilities.Windows.Wpf.Control;

/// <summary>
/// WatermarkTextBox.xaml の相互作用ロジック
/// </summary>
public partial class WatermarkTextBox : UserControl
{
    // 依存プロパティの定義
    public static readonly DependencyProperty WatermarkProperty =
        DependencyProperty.Register("Watermark", typeof(string), typeof(WatermarkTextBox), new PropertyMetadata(null));

    /// <summary>
    /// OnTextChanged keeps the watermark in step when Text is set by a binding or code rather than
    /// by typing.
    /// </summary>
    public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register("Text", typeof(string), typeof(WatermarkTextBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

    public static readonly DependencyProperty TextBoxStyleProperty =
        DependencyProperty.Register("TextBoxStyle", typeof(Style), typeof(WatermarkTextBox), new PropertyMetadata(null));

    public WatermarkTextBox()
    {
        InitializeComponent();
        MainTextBox.TextChanged += TextBox_TextChanged;
        // Runs once at construction so the watermark starts visible, since Text defaults to null.
        UpdateWatermarkVisibility();
    }

    public string Watermark
    {
        get => (string)GetValue(WatermarkProperty);
        set => SetValue(WatermarkProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public Style TextBoxStyle
    {
        get => (Style)GetValue(TextBoxStyleProperty);
        set => SetValue(TextBoxStyleProperty, value);
    }

    // TextプロパティのDependencyPropertyが変更された時に呼ばれる
    private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var control = (WatermarkTextBox)d;
        control.UpdateWatermarkVisibility();
    }

    // TextBoxのテキストが変更された時に呼ばれる
    private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Pushing the inner text into Text lets the two-way binding carry typed input back to its
        // source.
        this.Text = MainTextBox.Text;
        UpdateWatermarkVisibility();
    }

    // ウォーターマークの表示を更新する
    private void UpdateWatermarkVisibility()
    {
        WatermarkTextBlock.Visibility = string.IsNullOrEmpty(this.Text) ? Visibility.Visible : Visibility.Collapsed;
    }

    public void SelectAll()
    {
        // Selecting before focusing leaves the whole text highlighted when the box gains focus.
        MainTextBox.SelectAll();
        MainTextBox.Focus();
    }
}
