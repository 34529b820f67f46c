// Stand-in for the DevZest WpfDocking library (assembly WpfDocking): splitter distances.
namespace DevZest.Windows;

/// <summary>The unit of a splitter distance.</summary>
public enum SplitterUnitType
{
    Pixel = 1,
    Star = 2,
}

/// <summary>The size of a side pane: pixels, or a share (star) of the available size.</summary>
public readonly struct SplitterDistance : IEquatable<SplitterDistance>
{
    public SplitterDistance(double value) : this(value, SplitterUnitType.Pixel) { }

    public SplitterDistance(double value, SplitterUnitType unitType)
    {
        if (double.IsNaN(value) || double.IsInfinity(value) || value < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(value));
        }
        Value = value;
        UnitType = unitType;
    }

    public double Value { get; }

    public SplitterUnitType UnitType { get; }

    public bool IsStar => UnitType == SplitterUnitType.Star;

    /// <summary>The length in pixels within an available length.</summary>
    public double ToPixels(double available) => IsStar ? available * Math.Min(Value, 1.0) : Value;

    public bool Equals(SplitterDistance other) => Value.Equals(other.Value) && UnitType == other.UnitType;

    public override bool Equals(object? obj) => obj is SplitterDistance other && Equals(other);

    public override int GetHashCode() => HashCode.Combine(Value, UnitType);

    public static bool operator ==(SplitterDistance left, SplitterDistance right) => left.Equals(right);

    public static bool operator !=(SplitterDistance left, SplitterDistance right) => !left.Equals(right);

    public override string ToString() => IsStar ? $"{Value}*" : Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
}
