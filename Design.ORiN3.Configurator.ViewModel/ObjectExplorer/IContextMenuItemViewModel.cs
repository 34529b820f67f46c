using System.Collections.Generic;
using System.Windows.Input;

namespace Design.ORiN3.Configurator.ViewModel.ObjectExplorer
{
    /// <summary>
    /// A context menu item: its header, its shortcut text, its submenu and the command it runs.
    /// </summary>
    public interface IContextMenuItemViewModel : IContextMenuItem
    {
        string HeaderText { get; }

        IList<IContextMenuItem> SubMenuItems { get; }

        string InputGestureText { get; }

        bool IsEnabled { get; set; }

        ICommand ExecuteCommand { get; }
    }
}
