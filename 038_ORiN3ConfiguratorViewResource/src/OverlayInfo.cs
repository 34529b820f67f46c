/*
 * Observable description of one badge: its icon kind, colour, corner and zoom. The toolkit
 * generates change-notifying properties from the fields.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using MaterialDesignThemes.Wpf;
using System.Windows.Media;

namespace ORiN3.Configurator.ViewResource;

public partial class OverlayInfo : ObservableObject
{
	[ObservableProperty]
	private PackIconKind _kind;

	[ObservableProperty]
	private Color _color;

	[ObservableProperty]
	private Position _position;

	/// <summary>
	/// OverlayIcon multiplies the 8-unit badge size by this value, so 1 keeps the default size.
	/// </summary>
	[ObservableProperty]
	private double _zoom = 1.0;
}
