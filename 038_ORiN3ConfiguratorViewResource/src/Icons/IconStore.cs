/*
 * Turns an IconKind into a coloured ImageSource. A switch picks a Material Design pack icon and a
 * colour, and the icon's path data is then parsed into a geometry and filled with a solid brush.
 * The result is a vector DrawingImage, so it scales without losing sharpness. The outline and
 * filled variants of each kind share one colour.
 */
using MaterialDesignThemes.Wpf;
using System.Windows.Media;

namespace ORiN3.Configurator.ViewResource.Icons;

public static class IconStore
{
	public static ImageSource GetIcon(IconKind kind)
	{
		// Any IconKind not listed here throws NotImplementedException, so each new enum member
		// needs a row. ProviderRootObject maps to the same icon and colour as RootObject.
		var (icon, color) = kind switch
		{
			IconKind.RuntimeHost => (PackIconKind.Server, Colors.Black),
			IconKind.RootObject => (PackIconKind.Database, Colors.Blue),
			IconKind.RootObjectFilled => (PackIconKind.DatabaseEdit, Colors.Blue),
			IconKind.Controller => (PackIconKind.FactoryOutline, Colors.Goldenrod),
			IconKind.ControllerFilled => (PackIconKind.Factory, Colors.Goldenrod),
			IconKind.Module => (PackIconKind.PartOfModuleOutline, Colors.PaleVioletRed),
			IconKind.ModuleFilled => (PackIconKind.PartOfModule, Colors.PaleVioletRed),
			IconKind.Event => (PackIconKind.EventOutline, Colors.Green),
			IconKind.EventFilled => (PackIconKind.Event, Colors.Green),
			IconKind.File => (PackIconKind.FileOutline, Colors.Navy),
			IconKind.FileFilled => (PackIconKind.File, Colors.Navy),
			IconKind.Job => (PackIconKind.StarOutline, Colors.DarkRed),
			IconKind.JobFilled => (PackIconKind.Star, Colors.DarkRed),
			IconKind.Stream => (PackIconKind.TableOutline, Colors.DarkSeaGreen),
			IconKind.StreamFilled => (PackIconKind.Table, Colors.DarkSeaGreen),
			IconKind.Variable => (PackIconKind.VariableOutline, Colors.DarkOrange),
			IconKind.VariableFilled => (PackIconKind.Variable, Colors.DarkOrange),
			IconKind.Check => (PackIconKind.Check, Colors.Black),
			IconKind.CheckBoldCircle => (PackIconKind.CheckBoldCircle, Colors.Green),
			IconKind.Close => (PackIconKind.Close, Colors.Black),
			IconKind.ArrowUpBoldCircle => (PackIconKind.ArrowUpBoldCircle, Colors.Blue),
			IconKind.ProviderRootObject => (PackIconKind.Database, Colors.Blue),
			IconKind.Add => (PackIconKind.Plus, Colors.Green),
			_ => throw new NotImplementedException(),
		};
		return ConvertPackIconToImageSource(icon, color);
	}

	/// <summary>
	/// The PackIcon is created only to read the path string for the kind and is never shown. The
	/// geometry is drawn with no pen, so only its fill appears, at the path's own coordinate size.
	/// </summary>
	private static DrawingImage ConvertPackIconToImageSource(PackIconKind kind, Color color)
	{
		PackIcon packIcon = new PackIcon
		{
			Kind = kind
		};
		return new DrawingImage(new GeometryDrawing(new SolidColorBrush(color), null, Geometry.Parse((string?)packIcon.Data)));
	}
}
