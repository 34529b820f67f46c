/*
 * Control that renders itself: a base pack icon centred in its area, plus optional small badges in
 * the top-left and bottom-right corners, each described by an OverlayInfo. A change to any of the
 * four dependency properties invalidates the visual, and OnRender then repaints everything. A
 * property change inside an existing OverlayInfo does not trigger a redraw; only assigning a
 * different object does.
 */
using MaterialDesignThemes.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ORiN3.Configurator.ViewResource;

public class OverlayIcon : Control
{
	public static readonly DependencyProperty TopLeftProperty;

	public static readonly DependencyProperty BottomRightProperty;

	public static readonly DependencyProperty KindProperty;

	public static readonly DependencyProperty ColorProperty;

	public OverlayInfo TopLeft
	{
		get
		{
			return (OverlayInfo)GetValue(TopLeftProperty);
		}
		set
		{
			SetValue(TopLeftProperty, value);
		}
	}

	public OverlayInfo BottomRight
	{
		get
		{
			return (OverlayInfo)GetValue(BottomRightProperty);
		}
		set
		{
			SetValue(BottomRightProperty, value);
		}
	}

	public PackIconKind Kind
	{
		get
		{
			return (PackIconKind)GetValue(KindProperty);
		}
		set
		{
			SetValue(KindProperty, value);
		}
	}

	public Color Color
	{
		get
		{
			return (Color)GetValue(ColorProperty);
		}
		set
		{
			SetValue(ColorProperty, value);
		}
	}

	static OverlayIcon()
	{
		TopLeftProperty = DependencyProperty.Register("TopLeft", typeof(OverlayInfo), typeof(OverlayIcon), new PropertyMetadata(null, OnPropertiesChanged));
		BottomRightProperty = DependencyProperty.Register("BottomRight", typeof(OverlayInfo), typeof(OverlayIcon), new PropertyMetadata(null, OnPropertiesChanged));
		// The default is the enum's default value, which DrawOverlayIcon treats as no badge when
		// it appears on an OverlayInfo.
		KindProperty = DependencyProperty.Register("Kind", typeof(PackIconKind), typeof(OverlayIcon), new PropertyMetadata(default(PackIconKind), OnPropertiesChanged));
		// The base icon is black unless Color is set.
		ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(OverlayIcon), new PropertyMetadata(Colors.Black, OnPropertiesChanged));
		// Makes WPF look up a style keyed on OverlayIcon rather than the Control default.
		DefaultStyleKeyProperty.OverrideMetadata(typeof(OverlayIcon), new FrameworkPropertyMetadata(typeof(OverlayIcon)));
	}

	/// <summary>
	/// Shared by all four properties, and it only schedules a new OnRender pass.
	/// </summary>
	private static void OnPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		OverlayIcon? overlayIcon = d as OverlayIcon;
		if (overlayIcon != null)
		{
			overlayIcon.InvalidateVisual();
		}
	}

	protected override void OnRender(DrawingContext drawingContext)
	{
		base.OnRender(drawingContext);
		// Both placements use the arranged size: the base icon is centred in it and the
		// bottom-right badge is aligned to its far edges.
		var actualSize = (base.ActualWidth, base.ActualHeight);
		DrawBackgroundIcon(drawingContext, actualSize);
		// The base icon is drawn first so the badges paint over it.
		DrawOverlayIcon(drawingContext, TopLeft, Position.TopLeft, actualSize);
		DrawOverlayIcon(drawingContext, BottomRight, Position.BottomRight, actualSize);
	}

	/// <summary>
	/// オーバーレイアイコンの描画
	/// </summary>
	private static void DrawOverlayIcon(DrawingContext drawingContext, OverlayInfo overlayInfo, Position position, (double Width, double Height) actualSize)
	{
		// A null OverlayInfo or a default Kind means that corner gets no badge.
		if (overlayInfo == null || overlayInfo.Kind == default(PackIconKind))
		{
			return;
		}
		int iconSize = 8;
		PackIcon packIcon = new PackIcon() { Kind = overlayInfo.Kind };
		Geometry baseGeometry = Geometry.Parse((string?)packIcon.Data);
		Rect originalBounds = baseGeometry.Bounds;
		// The longer side of the badge becomes 8 units times Zoom. For example, path bounds of
		// 20×16 with Zoom 1 give scale 0.4, so the badge is 8×6.4, and Zoom 1.5 makes it 12×9.6.
		double scale = (double)iconSize / Math.Max(originalBounds.Width, originalBounds.Height) * overlayInfo.Zoom;
		double translateX = 0.0;
		double translateY = 0.0;
		switch (position)
		{
			case Position.TopLeft:
				translateX = (translateY = 0.0);
				break;
			case Position.BottomRight:
				// The badge's far corner touches the control's far corner. For example, an 8×6.4
				// badge in a 32×32 control gets translateX 24 and translateY 25.6.
				translateX = actualSize.Width - originalBounds.Width * scale;
				translateY = actualSize.Height - originalBounds.Height * scale;
				break;
		}
		TransformGroup transformGroup = new TransformGroup();
		transformGroup.Children.Add(new ScaleTransform(scale, scale));
		// Subtracting the scaled bounds origin moves the path's own top-left point to the target,
		// whatever offset the raw path data has.
		transformGroup.Children.Add(new TranslateTransform(translateX - originalBounds.X * scale, translateY - originalBounds.Y * scale));
		// The transform is set on a copy, so baseGeometry stays unscaled.
		Geometry geometry = baseGeometry.Clone();
		geometry.Transform = transformGroup;
		// A transparent badge gets no outline. Otherwise a white stroke 2 units wide is drawn
		// under the fill, which leaves about 1 unit of halo outside it that separates the badge
		// from the base icon.
		SolidColorBrush outlineColor = (overlayInfo.Color == Colors.Transparent) ? Brushes.Transparent : Brushes.White;
		int outlineThickness = 2;
		drawingContext.DrawGeometry(Brushes.Transparent, new Pen(outlineColor, outlineThickness), geometry);
		drawingContext.DrawGeometry(new SolidColorBrush(overlayInfo.Color), null, geometry);
	}

	/// <summary>
	/// 背景アイコンの描画
	/// </summary>
	private void DrawBackgroundIcon(DrawingContext drawingContext, (double Width, double Height) actualSize)
	{
		// The base icon fits inside a 16×16 box.
		int iconSize = 16;
		PackIcon packIcon = new PackIcon()
		{
			Kind = Kind,
			Foreground = new SolidColorBrush(Color)
		};
		Geometry baseGeometry = Geometry.Parse((string?)packIcon.Data);
		Rect originalBounds = baseGeometry.Bounds;
		// Min keeps the aspect ratio. For example, bounds of 20×16 give min(0.8, 1) = 0.8, so the
		// icon is 16×12.8, and in a 32×32 control that centres it at offsets 8 and 9.6.
		double scale = Math.Min((double)iconSize / originalBounds.Width, (double)iconSize / originalBounds.Height);
		double translateX = (actualSize.Width - originalBounds.Width * scale) / 2.0;
		double translateY = (actualSize.Height - originalBounds.Height * scale) / 2.0;
		TransformGroup transformGroup = new TransformGroup();
		transformGroup.Children.Add(new ScaleTransform(scale, scale));
		transformGroup.Children.Add(new TranslateTransform(translateX - originalBounds.X * scale, translateY - originalBounds.Y * scale));
		Geometry geometry = baseGeometry.Clone();
		geometry.Transform = transformGroup;
		drawingContext.DrawGeometry(new SolidColorBrush(Color), null, geometry);
	}
}
