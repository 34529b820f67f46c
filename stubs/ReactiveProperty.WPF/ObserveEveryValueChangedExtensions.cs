// Stand-in for the ReactiveProperty.WPF library (assembly ReactiveProperty.WPF): ObserveEveryValueChanged, which polls a value on every WPF frame.
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Reactive.Bindings.ObjectExtensions
{
    public static class ObserveEveryValueChangedExtensions
    {
        /// <summary>
        /// Reads <paramref name="propertySelector"/> on <paramref name="source"/> at once and then on every rendered
        /// frame of the WPF dispatcher, and publishes the value when it differs from the last one published (the
        /// first value is always published). The source is held weakly: polling ends when it has been collected or
        /// when the subscription is disposed.
        /// </summary>
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector, IEqualityComparer<TProperty>? comparer = null)
            where TSource : class
        {
            ArgumentNullException.ThrowIfNull(source);
            ArgumentNullException.ThrowIfNull(propertySelector);
            return new EveryValueChangedObservable<TSource, TProperty>(new WeakReference<TSource>(source), propertySelector, comparer ?? EqualityComparer<TProperty>.Default);
        }

        private sealed class EveryValueChangedObservable<TSource, TProperty>(WeakReference<TSource> source, Func<TSource, TProperty> propertySelector, IEqualityComparer<TProperty> comparer) : IObservable<TProperty>
            where TSource : class
        {
            public IDisposable Subscribe(IObserver<TProperty> observer)
            {
                ArgumentNullException.ThrowIfNull(observer);
                return new Subscription<TSource, TProperty>(source, propertySelector, comparer, observer);
            }
        }

        private sealed class Subscription<TSource, TProperty> : IDisposable
            where TSource : class
        {
            private readonly WeakReference<TSource> _source;
            private readonly Func<TSource, TProperty> _propertySelector;
            private readonly IEqualityComparer<TProperty> _comparer;
            private readonly IObserver<TProperty> _observer;
            private TProperty _lastValue = default!;
            private bool _hasValue;
            private bool _disposed;

            public Subscription(WeakReference<TSource> source, Func<TSource, TProperty> propertySelector, IEqualityComparer<TProperty> comparer, IObserver<TProperty> observer)
            {
                _source = source;
                _propertySelector = propertySelector;
                _comparer = comparer;
                _observer = observer;
                Poll();
                if (!_disposed)
                {
                    CompositionTarget.Rendering += OnRendering;
                }
            }

            private void OnRendering(object? sender, EventArgs e) => Poll();

            private void Poll()
            {
                if (_disposed)
                {
                    return;
                }

                if (!_source.TryGetTarget(out var target))
                {
                    _observer.OnCompleted();
                    Dispose();
                    return;
                }

                TProperty value;
                try
                {
                    value = _propertySelector(target);
                }
                catch (Exception ex)
                {
                    _observer.OnError(ex);
                    Dispose();
                    return;
                }

                if (!_hasValue || !_comparer.Equals(_lastValue, value))
                {
                    _hasValue = true;
                    _lastValue = value;
                    _observer.OnNext(value);
                }
            }

            public void Dispose()
            {
                if (_disposed)
                {
                    return;
                }

                _disposed = true;
                CompositionTarget.Rendering -= OnRendering;
            }
        }
    }
}
