/*
 * Resource dictionary filled from its packaged XAML the first time InitializeComponent runs.
 */
using System.Windows;

namespace ORiN3.Configurator.ViewResource;

public class CommonResources : ResourceDictionary
{
	private bool _contentLoaded;

	public CommonResources()
	{
		InitializeComponent();
	}

	public void InitializeComponent()
	{
		if (!_contentLoaded)
		{
			_contentLoaded = true;
			Application.LoadComponent(this, new Uri("/ORiN3.Configurator.ViewResource;component/commonresources.xaml", UriKind.Relative));
		}
	}
}
