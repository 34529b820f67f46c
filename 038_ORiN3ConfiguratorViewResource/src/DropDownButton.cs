/*
 * Button subclass that carries a bindable list of menu entries, which can be nested. Each entry
 * pairs a header with an optional command and its own optional child entries. Its look comes from
 * a default style keyed to the DropDownButton type.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ORiN3.Configurator.ViewResource;

/// <summary>
/// Window.Resources に登録しておくこと。
/// </summary>
public class DropDownButton : Button
{
	/// <summary>
	/// The default value is null and no collection is created here, so MenuItems stays null until a
	/// caller assigns a list.
	/// </summary>
	public static readonly DependencyProperty MenuItemsProperty = DependencyProperty.Register("MenuItems", typeof(ObservableCollection<DropDownButtonMenuItem>), typeof(DropDownButton), new PropertyMetadata((PropertyChangedCallback)null));

	public ObservableCollection<DropDownButtonMenuItem> MenuItems
	{
		get
		{
			return (ObservableCollection<DropDownButtonMenuItem>)GetValue(MenuItemsProperty);
		}
		set
		{
			SetValue(MenuItemsProperty, value);
		}
	}

	static DropDownButton()
	{
		// Makes WPF look up a style keyed on DropDownButton instead of reusing the plain Button
		// style.
		FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DropDownButton), new FrameworkPropertyMetadata(typeof(DropDownButton)));
	}
}

public class DropDownButtonMenuItem
{
	public string Header { get; set; } = string.Empty;

	public ICommand? Command { get; set; }

	/// <summary>
	/// Null means the entry has no submenu, and a non-null list nests entries to any depth.
	/// </summary>
	public ObservableCollection<DropDownButtonMenuItem>? SubMenuItems { get; set; }
}
