/*
 * Resource dictionary loaded from the icon XAML, with a shared instance created on demand.
 */
using System.Windows;

namespace ORiN3.Configurator.ViewResource.Icons;

public class IconDictionary : ResourceDictionary
{
	private static IconDictionary? _instance;

	private bool _contentLoaded;

	/// <summary>
	/// Built the first time it is read, and the same object is returned afterwards.
	/// </summary>
	internal static IconDictionary Instance => _instance ?? (_instance = new IconDictionary());

	public IconDictionary()
	{
		InitializeComponent();
	}

	public void InitializeComponent()
	{
		if (!_contentLoaded)
		{
			_contentLoaded = true;
			Application.LoadComponent(this, new Uri("/ORiN3.Configurator.ViewResource;component/icons/icondictionary.xaml", UriKind.Relative));
		}
	}
}
