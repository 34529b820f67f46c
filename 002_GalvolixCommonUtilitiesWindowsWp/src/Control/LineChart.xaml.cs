/*
 * Draws one or more data series as a line chart inside the chart area that ChartBase provides,
 * with axes, labelled grid ticks and optional lines at the highest and lowest value. The X axis
 * works in one of two modes: by position, using the last DataCount items of each series, or by
 * time, using a window of TimeSpan length. Each render pass first turns the data into a ValueRect
 * of data-space bounds through GetValueRect, then maps values to pixels through
 * GetVerticalCoordinates and either GetHorizontalCoordinates or ConvertTimeToCoordinate. Redraws
 * come from AffectsRender metadata on the display properties, and from PropertyChanged events of
 * the bound Sources object.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Galvolix.CommonUtilities.Windows.Wpf.Control;

public partial class LineChart : ChartBase
{
    /// <summary>
    /// Has no AffectsRender flag, so the change callback starts the redraw itself and also moves
    /// the PropertyChanged subscription to the new value.
    /// </summary>
    public static readonly DependencyProperty SourcesProperty =
        DependencyProperty.Register(nameof(Sources), typeof(ChartDataSeriesCollection), typeof(LineChart),
            new FrameworkPropertyMetadata(OnSourcesPropertyChanged));

    /// <summary>
    /// The number of most recent items shown per series in Count mode. It is also the X range and
    /// the horizontal divisor, so 100 leaves a gap of width/100 pixels between neighbouring points.
    /// </summary>
    public static readonly DependencyProperty DataCountProperty =
        DependencyProperty.Register(nameof(DataCount), typeof(int), typeof(LineChart), new FrameworkPropertyMetadata(100, FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// The length of the visible time window in DateTime mode. GetTimeRange uses it to choose the
    /// start and end of the X range.
    /// </summary>
    public static readonly DependencyProperty TimeSpanProperty
        = DependencyProperty.Register(nameof(TimeSpan), typeof(TimeSpan), typeof(LineChart),
            new FrameworkPropertyMetadata(new TimeSpan(1, 0, 0), FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty XAxisTypeProperty =
        DependencyProperty.Register(nameof(XAxisType), typeof(ChartAxisType), typeof(LineChart),
            new FrameworkPropertyMetadata(ChartAxisType.Count, FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// When set, YMin and YMax replace the automatically computed Y bounds in GetValueRect.
    /// </summary>
    public static readonly DependencyProperty YMinProperty =
        DependencyProperty.Register(nameof(YMin), typeof(double?), typeof(LineChart), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty YMaxProperty =
        DependencyProperty.Register(nameof(YMax), typeof(double?), typeof(LineChart), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty AxisPenProperty =
        DependencyProperty.Register(nameof(AxisPen), typeof(Pen), typeof(LineChart),
            new FrameworkPropertyMetadata(new Pen(Brushes.Black, 1), FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty XTicksProperty =
        DependencyProperty.Register(nameof(XTicks), typeof(int), typeof(LineChart), new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// The default of 0 means no explicit count, so OnRender uses the ScaleNum that ChartUtility
    /// computes.
    /// </summary>
    public static readonly DependencyProperty YTicksProperty =
        DependencyProperty.Register(nameof(YTicks), typeof(int), typeof(LineChart), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty TickPenProperty =
        DependencyProperty.Register(nameof(TickPen), typeof(Pen), typeof(LineChart),
            new FrameworkPropertyMetadata(new Pen(Brushes.Black, 1), FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty XValueFormatProperty =
        DependencyProperty.Register(nameof(XValueFormat), typeof(string), typeof(LineChart),
            new FrameworkPropertyMetadata("0", FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty YValueFormatProperty =
        DependencyProperty.Register(nameof(YValueFormat), typeof(string), typeof(LineChart),
            new FrameworkPropertyMetadata("0.00", FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty ShowMaxLineProperty =
        DependencyProperty.Register(nameof(ShowMaxLine), typeof(bool), typeof(LineChart), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty MaxLinePenProperty =
        DependencyProperty.Register(nameof(MaxLinePen), typeof(Pen), typeof(LineChart),
            new FrameworkPropertyMetadata(new Pen(Brushes.Red, 1), FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty ShowMinLineProperty =
        DependencyProperty.Register(nameof(ShowMinLine), typeof(bool), typeof(LineChart), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

    public static readonly DependencyProperty MinLinePenProperty =
        DependencyProperty.Register(nameof(MinLinePen), typeof(Pen), typeof(LineChart),
            new FrameworkPropertyMetadata(new Pen(Brushes.Blue, 1), FrameworkPropertyMetadataOptions.AffectsRender));


    public LineChart()
    {
        InitializeComponent();
    }


    // 変更通知プロパティ
    public ChartDataSeriesCollection Sources
    {
        get => (ChartDataSeriesCollection)GetValue(SourcesProperty);
        set => SetValue(SourcesProperty, value);
    }


    /// <summary>
    /// Moves the change subscription from the old Sources object to the new one, so a chart never
    /// redraws because of a collection it no longer shows.
    /// </summary>
    private static void OnSourcesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var o = d as LineChart;
        if (o == null)
            return;
        if (e.OldValue is INotifyPropertyChanged oldINotifyPropertyChanged)
            oldINotifyPropertyChanged.PropertyChanged -= o.SourcesOnPropertyChanged;
        if (e.NewValue is INotifyPropertyChanged newINotifyPropertyChanged)
            newINotifyPropertyChanged.PropertyChanged += o.SourcesOnPropertyChanged;

        o.InvalidateVisual();
    }

    /// <summary>
    /// Queues the redraw on the control's Dispatcher, so PropertyChanged may be raised on a thread
    /// other than the UI thread.
    /// </summary>
    private void SourcesOnPropertyChanged(object? sender, PropertyChangedEventArgs args)
    {
        Dispatcher.BeginInvoke(() => { InvalidateVisual(); });
    }


    public int DataCount
    {
        get => (int)GetValue(DataCountProperty);
        set => SetValue(DataCountProperty, value);
    }

    public TimeSpan TimeSpan
    {
        get => (TimeSpan)GetValue(TimeSpanProperty);
        set => SetValue(TimeSpanProperty, value);
    }


    public ChartAxisType XAxisType
    {
        get => (ChartAxisType)GetValue(XAxisTypeProperty);
        set => SetValue(XAxisTypeProperty, value);
    }

    public double? YMin
    {
        get => (double?)GetValue(YMinProperty);
        set => SetValue(YMinProperty, value);
    }

    public double? YMax
    {
        get => (double?)GetValue(YMaxProperty);
        set => SetValue(YMaxProperty, value);
    }

    public Pen AxisPen
    {
        get => (Pen)GetValue(AxisPenProperty);
        set => SetValue(AxisPenProperty, value);
    }

    public int XTicks
    {
        get => (int)GetValue(XTicksProperty);
        set => SetValue(XTicksProperty, value);
    }

    public int YTicks
    {
        get => (int)GetValue(YTicksProperty);
        set => SetValue(YTicksProperty, value);
    }

    public Pen TickPen
    {
        get => (Pen)GetValue(TickPenProperty);
        set => SetValue(TickPenProperty, value);
    }

    public string XValueFormat
    {
        get => (string)GetValue(XValueFormatProperty);
        set => SetValue(XValueFormatProperty, value);
    }

    public string YValueFormat
    {
        get => (string)GetValue(YValueFormatProperty);
        set => SetValue(YValueFormatProperty, value);
    }

    public bool ShowMaxLine
    {
        get => (bool)GetValue(ShowMaxLineProperty);
        set => SetValue(ShowMaxLineProperty, value);
    }

    public Pen MaxLinePen
    {
        get => (Pen)GetValue(MaxLinePenProperty);
        set => SetValue(MaxLinePenProperty, value);
    }

    public bool ShowMinLine
    {
        get => (bool)GetValue(ShowMinLineProperty);
        set => SetValue(ShowMinLineProperty, value);
    }

    public Pen MinLinePen
    {
        get => (Pen)GetValue(MinLinePenProperty);
        set => SetValue(MinLinePenProperty, value);
    }


    protected override void OnRender(DrawingContext drawingContext)
    {
        try
        {
            // The axes are drawn before the data checks, so an empty chart still shows its frame.
            var chartArea = new Rect(ChartAreaLeft, ChartAreaTop, ChartAreaWidth, ChartAreaHeight);
            DrawAxis(drawingContext, chartArea, AxisPen);

            // Nothing more is drawn in the designer, without Sources, or when every series is
            // empty. This guard also keeps the Max and Min calls in GetValueRect away from an
            // empty sequence.
            if (DesignerProperties.GetIsInDesignMode(this) || Sources == null ||
                !Sources.Serieses.Any() || !Sources.Serieses.Any(x => x.Data.Any()))
            {
                return;
            }

            // maxValue and minValue are the raw data extremes used for the max and min lines.
            // valueRect holds the rounded or overridden display bounds.
            var (valueRect, maxValue, minValue, scaleNum) = GetValueRect(Sources, XAxisType);
            if (YTicks > 0)
            {
                // XTicks is clamped to at least 1 because DrawXTicks divides the chart width by
                // it.
                DrawTicks(drawingContext, chartArea, valueRect, XAxisType, TickPen, Math.Max(XTicks, 1), YTicks,
                    XValueFormat, YValueFormat);
            }
            else
            {
                DrawTicks(drawingContext, chartArea, valueRect, XAxisType, TickPen, Math.Max(XTicks, 1), scaleNum,
                    XValueFormat, YValueFormat);
            }

            if (ShowMaxLine)
            {
                drawingContext.DrawLine(MaxLinePen, new Point(chartArea.Left, GetVerticalCoordinates(maxValue, valueRect)),
                    new Point(chartArea.Right, GetVerticalCoordinates(maxValue, valueRect)));
            }

            if (ShowMinLine)
            {
                drawingContext.DrawLine(MinLinePen, new Point(chartArea.Left, GetVerticalCoordinates(minValue, valueRect)),
                    new Point(chartArea.Right, GetVerticalCoordinates(minValue, valueRect)));
            }

            foreach (var series in Sources.Serieses)
            {
                // In Count mode, point i sits at index i from the left edge. With 30 items and
                // DataCount 100 on a 500 px area, the line fills only the first 145 px. A series
                // with a single item draws nothing in this mode.
                if (XAxisType == ChartAxisType.Count)
                {
                    var lineData = series.Data.TakeLast(DataCount).ToArray();
                    for (var i = 0; i < lineData.Length - 1; i++)
                    {
                        drawingContext.DrawLine(series.Pen,
                            new Point(GetHorizontalCoordinates(i), GetVerticalCoordinates(lineData[i].Value, valueRect)),
                            new Point(GetHorizontalCoordinates(i + 1),
                                GetVerticalCoordinates(lineData[i + 1].Value, valueRect)));
                    }
                }
                else
                {
                    // Counts the points whose ticks fall inside the visible time window.
                    var dataCount = series.Data.Count(x =>
                    {
                        var ticks = x.DateTime.Ticks;
                        return valueRect.XMin <= ticks && ticks <= valueRect.XMax;
                    });
                    // Taking one item more than the count adds the point just before the window
                    // when Data is in time order. The first segment can then start outside the
                    // window, and AdjustPoint clips it at the left edge.
                    var lineData = series.Data.TakeLast(dataCount + 1).ToArray();
                    if (lineData.Length > 1)
                    {
                        for (var i = 0; i < lineData.Length - 1; i++)
                        {
                            DrawDateTimeLine(drawingContext, chartArea, valueRect, series.Pen, lineData[i], lineData[i + 1]);
                        }
                    }
                    else if (lineData.Length == 1)
                    {
                        // A lone point cannot form a segment, so it is drawn as a dot.
                        DrawDateTimePoint(drawingContext, chartArea, valueRect, series.Pen, lineData[0]);
                    }
                }
            }
        }
        catch (Exception)
        {
        }
    }


    /// <summary>
    /// Data-space bounds of the plot. X is an item index in Count mode and DateTime ticks in
    /// DateTime mode, and Y is the value range after rounding and overrides.
    /// </summary>
    private class ValueRect(double xMin, double xMax, double yMin, double yMax)
    {
        public double XMax { get; } = xMax;
        public double XMin { get; } = xMin;
        public double YMax { get; } = yMax;
        public double YMin { get; } = yMin;
        public double XRange => XMax - XMin;
        public double YRange => YMax - YMin;
    }


    /// <summary>
    /// Maps both points to pixels, clips the segment to the chart area, and then draws it.
    /// </summary>
    private void DrawDateTimeLine(DrawingContext drawingContext, Rect chartArea, ValueRect valueRect, Pen pen,
        ChartData data1, ChartData data2)
    {
        var point1 = new Point(ConvertTimeToCoordinate(chartArea, valueRect, data1.DateTime),
            GetVerticalCoordinates(data1.Value, valueRect));
        var point2 = new Point(ConvertTimeToCoordinate(chartArea, valueRect, data2.DateTime),
            GetVerticalCoordinates(data2.Value, valueRect));
        AdjustPoint(chartArea, ref point1, ref point2);
        drawingContext.DrawLine(pen, point1, point2);
    }

    private void DrawDateTimePoint(DrawingContext drawingContext, Rect chartArea, ValueRect valueRect, Pen pen,
        ChartData data)
    {
        var point = new Point(ConvertTimeToCoordinate(chartArea, valueRect, data.DateTime),
            GetVerticalCoordinates(data.Value, valueRect));
        // A point outside the chart area is skipped instead of being clipped.
        if (chartArea.Contains(point))
            drawingContext.DrawEllipse(pen.Brush, pen, point, 1, 1);
    }

    /// <summary>
    /// Moves the ends of a segment onto the chart border by sliding them along the segment's own
    /// slope. point1 is checked only against the left, top and bottom edges, and point2 only
    /// against the right, top and bottom edges. Example: point1 (-10,100) and point2 (10,80) with
    /// Left 0 give w=20 and h=-20, so inv_ratioY is -1 and point1 becomes (0,90).
    /// </summary>
    private static void AdjustPoint(Rect chartArea, ref Point point1, ref Point point2)
    {
        var w = point2.X - point1.X;
        var h = point2.Y - point1.Y;
        var inv_ratioX = w / h;
        var inv_ratioY = h / w;

        if (point1.X < chartArea.Left)
        {
            point1.Y += inv_ratioY * (chartArea.Left - point1.X);
            point1.X = chartArea.Left;
        }

        // The top and bottom checks come after the left-edge move, so they use the Y value that
        // the move already corrected.
        if (point1.Y < chartArea.Top)
        {
            point1.X += inv_ratioX * (chartArea.Top - point1.Y);
            point1.Y = chartArea.Top;
        }
        else if (point1.Y > chartArea.Bottom)
        {
            point1.X += inv_ratioX * (chartArea.Bottom - point1.Y);
            point1.Y = chartArea.Bottom;
        }

        if (point2.X > chartArea.Right)
        {
            point2.Y -= inv_ratioY * (point2.X - chartArea.Right);
            point2.X = chartArea.Right;
        }

        if (point2.Y < chartArea.Top)
        {
            point2.X -= inv_ratioX * (point2.Y - chartArea.Top);
            point2.Y = chartArea.Top;
        }
        else if (point2.Y > chartArea.Bottom)
        {
            point2.X -= inv_ratioX * (point2.Y - chartArea.Bottom);
            point2.Y = chartArea.Bottom;
        }
    }

    /// <summary>
    /// Only the left and bottom edges are drawn, which forms an L-shaped frame.
    /// </summary>
    private static void DrawAxis(DrawingContext drawingContext, Rect chartArea, Pen pen)
    {
        drawingContext.DrawLine(pen, chartArea.TopLeft, chartArea.BottomLeft);
        drawingContext.DrawLine(pen, chartArea.BottomLeft, chartArea.BottomRight);
    }

    private void DrawTicks(DrawingContext drawingContext, Rect chartArea, ValueRect valueRect, ChartAxisType xAxisType,
        Pen pen, int xTicks, int yTicks, string xValueFormat, string yValueFormat)
    {
        DrawXTicks(drawingContext, chartArea, valueRect, xAxisType, pen, xTicks, xValueFormat);
        DrawYTicks(drawingContext, chartArea, valueRect, pen, yTicks, yValueFormat);
    }

    private void DrawXTicks(DrawingContext drawingContext, Rect chartArea, ValueRect valueRect, ChartAxisType xAxisType,
        Pen pen, int xTicks, string xValueFormat)
    {
        // Ticks sit at (i+1) times the interval, so the last one lands on the right edge and the
        // left edge gets only the minimum label drawn after the loop. Example: width 400, Left 50
        // and 4 ticks give lines at x = 150, 250, 350 and 450.
        var intervalXPixel = chartArea.Width / xTicks;
        if (xAxisType == ChartAxisType.Count)
        {
            for (var i = 0; i < xTicks; i++)
            {
                var coordinateX = (i + 1) * intervalXPixel + chartArea.Left;
                drawingContext.DrawLine(pen, new Point(coordinateX, chartArea.Top),
                    new Point(coordinateX, chartArea.Bottom));
                // The tick value is the matching fraction of the X range. With XMin 0, XMax 100
                // and 4 ticks, the labels read 25, 50, 75 and 100.
                var displayValue = valueRect.XRange / xTicks * (i + 1) + valueRect.XMin;
                var formattedText = GetFormattedText(displayValue.ToString(xValueFormat));
                drawingContext.DrawText(formattedText,
                    new Point(coordinateX - formattedText.Width / 2, chartArea.Bottom + 2));
            }

            {
                var displayMin = valueRect.XMin;
                var formattedText = GetFormattedText(displayMin.ToString(xValueFormat));
                drawingContext.DrawText(formattedText,
                    new Point(chartArea.Left - formattedText.Width / 2, chartArea.Bottom + 2));
            }
        }
        else
        {
            for (var i = 0; i < xTicks; i++)
            {
                var coordinateX = (i + 1) * intervalXPixel + chartArea.Left;
                drawingContext.DrawLine(pen, new Point(coordinateX, chartArea.Top),
                    new Point(coordinateX, chartArea.Bottom));
                var displayValue = valueRect.XRange / xTicks * (i + 1) + valueRect.XMin;
                // In DateTime mode the X values are tick counts, so they are turned back into
                // DateTime before formatting with XValueFormat.
                var formattedText = GetFormattedText(new DateTime((long)displayValue).ToString(xValueFormat));
                drawingContext.DrawText(formattedText,
                    new Point(coordinateX - formattedText.Width / 2, chartArea.Bottom + 2));
            }

            {
                var displayMin = valueRect.XMin;
                var formattedText = GetFormattedText(new DateTime((long)displayMin).ToString(xValueFormat));
                drawingContext.DrawText(formattedText,
                    new Point(chartArea.Left - formattedText.Width / 2, chartArea.Bottom + 2));
            }
        }
    }

    private void DrawYTicks(DrawingContext drawingContext, Rect chartArea, ValueRect valueRect, Pen pen, int yTicks,
        string yValueFormat)
    {
        // Grid lines rise from the bottom edge, and the top one lands on chartArea.Top. Example:
        // height 200, Bottom 220 and 4 ticks give y = 170, 120, 70 and 20.
        var intervalYPixel = chartArea.Height / yTicks;
        for (var i = 0; i < yTicks; i++)
        {
            var coordinateY = chartArea.Bottom - (i + 1) * intervalYPixel;
            drawingContext.DrawLine(pen, new Point(chartArea.Left, coordinateY),
                new Point(chartArea.Right, coordinateY));
            var displayValue = valueRect.YRange / yTicks * (i + 1) + valueRect.YMin;
            var formattedText = GetFormattedText(displayValue.ToString(yValueFormat));
            // Y labels are placed at x = 0 and centered on their grid line, so they use the space
            // left of the chart area.
            drawingContext.DrawText(formattedText,
                new Point(0, coordinateY - formattedText.Height / 2));
        }

        {
            var displayMin = valueRect.YMin;
            var formattedText = GetFormattedText(displayMin.ToString(yValueFormat));
            drawingContext.DrawText(formattedText,
                new Point(0, chartArea.Bottom - formattedText.Height / 2));
        }
    }


    /// <summary>
    /// Returns the display bounds together with the raw maxima and minima and the suggested Y tick
    /// count. In Count mode X is fixed to 0..DataCount and Y uses the last DataCount values of
    /// every series. In DateTime mode X is the window from GetTimeRange, and Y uses every value at
    /// or after its start, with no upper time limit.
    /// </summary>
    private (ValueRect, double, double, int) GetValueRect(ChartDataSeriesCollection collection, ChartAxisType type)
    {
        double xMin, xMax, yMin, yMax, maxValue, minValue;
        int scaleNum;
        if (type == ChartAxisType.Count)
        {
            xMin = 0;
            xMax = DataCount;
            maxValue = collection.Serieses
                .SelectMany(it => it.Data.TakeLast(DataCount).Select(it2 => it2.Value))
                .Max();
            minValue = collection.Serieses
                .SelectMany(it => it.Data.TakeLast(DataCount).Select(it2 => it2.Value))
                .Min();
            // ChartUtility supplies the rounded Y bounds and the tick count, which are used unless
            // YMin, YMax or YTicks replace them.
            var param = ChartUtility.CalculateOptimalGraphParameter(maxValue, minValue);
            yMax = param.Max;
            yMin = param.Min;
            scaleNum = param.ScaleNum;
        }
        else
        {
            var (start, end) = GetTimeRange(collection);
            xMin = start.Ticks;
            xMax = end.Ticks;
            maxValue = collection.Serieses
                .SelectMany(it => it.Data.Where(x => x.DateTime >= start).Select(it2 => it2.Value))
                .Max();
            minValue = collection.Serieses
                .SelectMany(it => it.Data.Where(x => x.DateTime >= start).Select(it2 => it2.Value))
                .Min();
            var param = ChartUtility.CalculateOptimalGraphParameter(maxValue, minValue);
            yMax = param.Max;
            yMin = param.Min;
            scaleNum = param.ScaleNum;
        }

        if (YMin.HasValue)
            yMin = YMin.Value;
        if (YMax.HasValue)
            yMax = YMax.Value;

        // Equal bounds would make GetVerticalCoordinates divide by zero, so the range is widened
        // to one unit. For example, all values 5 with no rounding give 5 to 6.
        if (yMax == yMin)
        {
            yMax = yMin + 1;
        }

        return (new ValueRect(xMin, xMax, yMin, yMax), maxValue, minValue, scaleNum);
    }


    /// <summary>
    /// Labels use the invariant culture, a fixed size of 12, black, and a fixed pixels-per-dip of
    /// 1.25, together with the control's font family, style, weight and stretch.
    /// </summary>
    private FormattedText GetFormattedText(string text, FlowDirection flowDirection = FlowDirection.LeftToRight)
    {
        return new FormattedText(text, System.Globalization.CultureInfo.InvariantCulture, flowDirection,
            new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), 12, Brushes.Black, 1.25);
    }

    /// <summary>
    /// Maps a value linearly so that YMin lands on the bottom edge and YMax on the top edge.
    /// Example: height 200, bottom 220 and range 0..10 put 5 at 220 - 20 * 5 = 120.
    /// </summary>
    private double GetVerticalCoordinates(double data, ValueRect valueRect)
    {
        return ChartAreaBottom - ChartAreaHeight / (valueRect.YMax - valueRect.YMin) * (data - valueRect.YMin);
    }

    /// <summary>
    /// Each index step is ChartAreaWidth / DataCount pixels, measured from the left edge.
    /// </summary>
    private double GetHorizontalCoordinates(int index)
    {
        return ChartAreaLeft + ChartAreaWidth / DataCount * index;
    }

    /// <summary>
    /// Maps DateTime ticks linearly, so XMin lands on the left edge and XMax on the right edge.
    /// Times outside the window give coordinates beyond the area, which AdjustPoint or the Contains
    /// check then handles.
    /// </summary>
    private static double ConvertTimeToCoordinate(Rect chartArea, ValueRect valueRect, DateTime dateTime)
    {
        return chartArea.Left +
               (chartArea.Width / (valueRect.XMax - valueRect.XMin) * (dateTime.Ticks - valueRect.XMin));
    }

    /// <summary>
    /// Both ends start at the current time, so the scanned range always includes now. If the span
    /// is longer than TimeSpan, the window ends at the latest time. Otherwise it starts at the
    /// earliest time. Example: data 10:00 to 10:20, now 10:30 and TimeSpan 1h give a span of 30
    /// min, so the window is 10:00 to 11:00.
    /// </summary>
    private (DateTime min, DateTime max) GetTimeRange(ChartDataSeriesCollection chartDataSeriesCollection)
    {
        var minDate = DateTime.Now;
        var maxDate = DateTime.Now;
        foreach (var dateTime in chartDataSeriesCollection.Serieses.SelectMany(x => x.Data.Select(d => d.DateTime)))
        {
            if (dateTime < minDate)
            {
                minDate = dateTime;
            }

            if (maxDate < dateTime)
            {
                maxDate = dateTime;
            }
        }

        if ((maxDate - minDate) > TimeSpan)
        {
            return (maxDate - TimeSpan, maxDate);
        }

        return (minDate, minDate + TimeSpan);
    }
}
