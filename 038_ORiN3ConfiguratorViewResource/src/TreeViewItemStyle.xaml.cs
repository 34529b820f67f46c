/*
 * Resource dictionary with code-behind. When its XAML is connected, a Border in a style gets a
 * right-button preview handler, and right-clicking that Border selects the TreeViewItem that
 * contains it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace ORiN3.Configurator.ViewResource;

public class TreeViewItemStyle : ResourceDictionary, IComponentConnector, IStyleConnector
{
	private bool _contentLoaded;

	public TreeViewItemStyle()
	{
		InitializeComponent();
	}

	private void OnBorderMouseRightButtonDown(object sender, MouseButtonEventArgs e)
	{
		if (sender is Border element && FindParent<TreeViewItem>(element) is TreeViewItem treeViewItem)
		{
			treeViewItem.IsSelected = true;
			// Marking the event handled stops further routing of this right-button press.
			e.Handled = true;
		}
	}

	/// <summary>
	/// Walks up the visual tree recursively and returns the nearest ancestor of type T, never the
	/// child itself. It returns null when the root is reached without a match.
	/// </summary>
	private static T? FindParent<T>(DependencyObject child) where T : DependencyObject
	{
		if (VisualTreeHelper.GetParent(child) is DependencyObject dependencyObject)
		{
			if (!(dependencyObject is T result))
			{
				return FindParent<T>(dependencyObject);
			}
			return result;
		}
		return null;
	}

	public void InitializeComponent()
	{
		if (!_contentLoaded)
		{
			_contentLoaded = true;
			Application.LoadComponent(this, new Uri("/ORiN3.Configurator.ViewResource;component/treeviewitemstyle.xaml", UriKind.Relative));
		}
	}

	void IComponentConnector.Connect(int connectionId, object target)
	{
		// Setting the flag here keeps a later InitializeComponent call from loading the XAML
		// again.
		_contentLoaded = true;
	}

	void IStyleConnector.Connect(int connectionId, object target)
	{
		// Only connection 1 is wired, and any other id is ignored.
		if (connectionId == 1)
		{
			((Border)target).PreviewMouseRightButtonDown += this.OnBorderMouseRightButtonDown;
		}
	}
}
