/*
 * Code-behind for a resource dictionary whose constructor loads its XAML-defined resources through
 * InitializeComponent.
 */
#pragma warning disable IDE0005
using System.Windows;
using System.Windows.Controls;

namespace Galvolix.CommonUtilities.Windows.Wpf;

/// <summary>
/// DataGridStyle.xaml の相互作用ロジック
/// </summary>
public partial class DataGridStyle : ResourceDictionary
{
    public DataGridStyle()
    {
        InitializeComponent();
    }
}
