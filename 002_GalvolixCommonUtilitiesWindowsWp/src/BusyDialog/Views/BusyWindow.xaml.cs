/*
 * Code-behind for the busy dialog view: a UserControl that only loads its XAML markup and has no
 * logic of its own.
 */
using Galvolix.CommonUtilities.Windows.Wpf.BusyDialog.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Galvolix.CommonUtilities.Windows.Wpf.BusyDialog.Views;

/// <summary>
/// BusyWindow.xaml の相互作用ロジック
/// </summary>
public partial class BusyWindow : UserControl
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public BusyWindow()
    {
        InitializeComponent();
    }
}
