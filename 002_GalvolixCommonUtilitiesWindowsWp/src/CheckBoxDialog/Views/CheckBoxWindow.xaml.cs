using System.Windows;

namespace Galvolix.CommonUtilities.Windows.Wpf.CheckBoxDialog.Views;

/// <summary>
/// CheckBoxWindow.xaml の相互作用ロジック
/// </summary>
public partial class CheckBoxWindow : Window
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CheckBoxWindow()
    {
        // Loads the markup; the view model comes from the caller through DataContext.
        InitializeComponent();
    }
}
