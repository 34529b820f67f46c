namespace Galvolix.OpenTelemetry.Metrics;

/// <summary>
/// An observable instrument; its values are read by its callback when the metrics are collected.
/// </summary>
public interface IObservableMetrics
{
}
