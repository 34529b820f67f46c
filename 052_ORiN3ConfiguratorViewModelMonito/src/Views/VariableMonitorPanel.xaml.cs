/*
 * Code-behind for a dockable panel that loads its XAML, then links the data grid's context menu to
 * the panel's name scope.
 */
using DevZest.Windows.Docking;
using ORiN3.Configurator.ViewModel.Monitor.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ORiN3.Configurator.ViewModel.Monitor.Views
{
    /// <summary>
    /// VariableMonitorPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class VariableMonitorPanel : DevZest.Windows.Docking.DockItem
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public VariableMonitorPanel()
        {
            // Must run first, so the context menu field and the panel's name scope exist before
            // the next line.
            InitializeComponent();
            // A context menu lives outside the panel's visual tree, so it otherwise cannot resolve
            // the panel's element names.
            DataGridContextMenu.SetValue(NameScope.NameScopeProperty, NameScope.GetNameScope(this));
        }
    }
}
