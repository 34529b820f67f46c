/*
 * Gives chart controls a plot rectangle inside the control. Its left and top offsets are
 * dependency properties that trigger a re-render when changed, and its height, width and bottom
 * are derived from the rendered size minus fixed margins.
 */
using System.Windows;
using System.Windows.Controls;

namespace Galvolix.CommonUtilities.Windows.Wpf.Control;

public class ChartBase : UserControl
{
    public static readonly DependencyProperty ChartAreaLeftProperty =
        DependencyProperty.Register("ChartAreaLeft", typeof(double), typeof(ChartBase),
            new FrameworkPropertyMetadata(60.0, FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty ChartAreaTopProperty =
        DependencyProperty.Register("ChartAreaTop", typeof(double), typeof(ChartBase),
            new FrameworkPropertyMetadata(10.0, FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// This reserves 30 below the plot area. For example, ActualHeight 200 with top 10 gives height
    /// 160 and bottom 170. Before layout ActualHeight is 0, so the result is negative.
    /// </summary>
    protected double ChartAreaHeight => ActualHeight - 30 - ChartAreaTop;
    /// <summary>
    /// This reserves 20 on the right. For example, ActualWidth 300 with left 60 gives width 220.
    /// </summary>
    protected double ChartAreaWidth => ActualWidth - 20 - ChartAreaLeft;
    protected double ChartAreaBottom => ChartAreaTop + ChartAreaHeight;

    public double ChartAreaLeft
    {
        get => (double)GetValue(ChartAreaLeftProperty);
        set => SetValue(ChartAreaLeftProperty, value);
    }

    public double ChartAreaTop
    {
        get => (double)GetValue(ChartAreaTopProperty);
        set => SetValue(ChartAreaTopProperty, value);
    }
}
