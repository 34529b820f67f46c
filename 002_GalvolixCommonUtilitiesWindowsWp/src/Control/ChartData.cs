/*
 * Holds one chart point: a numeric value and its timestamp.
 */
using System;

namespace Galvolix.CommonUtilities.Windows.Wpf.Control;

public class ChartData
{
    public double Value { get; set; }
    public DateTime DateTime { get; set; }
}
