/*
 * Holds the observable instrument it is constructed with; the class adds no members, so the
 * instrument is kept only through this private field.
 */
using System.Diagnostics.Metrics;

namespace Galvolix.OpenTelemetry.Metrics;

#pragma warning disable CS0419 // Ambiguous reference in cref attribute
/// <inheritdoc cref="IObservableMetrics" />>
#pragma warning restore CS0419 // Ambiguous reference in cref attribute
internal class ObservableMetrics<T> : IObservableMetrics where T : struct
{
    private readonly ObservableInstrument<T> _instrument;
    
    public ObservableMetrics(ObservableInstrument<T> instrument)
    {
        _instrument = instrument;
    }
}
