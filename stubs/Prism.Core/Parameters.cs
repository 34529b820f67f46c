// Stand-in for the Prism.Core library (assembly Prism.Core): parameters passed to dialogs and views.
using System.Collections;
using System.Globalization;

namespace Prism.Navigation
{
    /// <summary>Key/value parameters; a key may hold several values.</summary>
    public interface IParameters : IEnumerable<KeyValuePair<string, object?>>
    {
        void Add(string key, object? value);
        bool ContainsKey(string key);
        int Count { get; }
        IEnumerable<string> Keys { get; }
        T GetValue<T>(string key);
        IEnumerable<T> GetValues<T>(string key);
        bool TryGetValue<T>(string key, out T value);
    }
}

namespace Prism.Common
{
    using Prism.Navigation;

    /// <summary>Holds parameters in the order they were added.</summary>
    public abstract class ParametersBase : IParameters
    {
        private readonly List<KeyValuePair<string, object?>> _entries = new();

        protected ParametersBase() { }

        /// <summary>Reads a query such as "?a=1&amp;b=2".</summary>
        protected ParametersBase(string query)
        {
            if (string.IsNullOrWhiteSpace(query))
            {
                return;
            }
            // Only leading '?' characters are stripped here, whereas Prism.Core drops everything
            // up to the first '?', so text before it is not read as part of the first key.
            var text = query.TrimStart('?');
            foreach (var pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var index = pair.IndexOf('=');
                if (index < 0)
                {
                    _entries.Add(new(Uri.UnescapeDataString(pair), string.Empty));
                }
                else
                {
                    _entries.Add(new(Uri.UnescapeDataString(pair[..index]), Uri.UnescapeDataString(pair[(index + 1)..])));
                }
            }
        }

        public object? this[string key]
        {
            get
            {
                foreach (var entry in _entries)
                {
                    if (string.Equals(entry.Key, key, StringComparison.Ordinal))
                    {
                        return entry.Value;
                    }
                }
                return null;
            }
        }

        public int Count => _entries.Count;

        public IEnumerable<string> Keys => _entries.Select(x => x.Key).Distinct();

        public void Add(string key, object? value) => _entries.Add(new(key, value));

        public bool ContainsKey(string key) => _entries.Any(x => string.Equals(x.Key, key, StringComparison.Ordinal));

        public IEnumerator<KeyValuePair<string, object?>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>The first value of the key converted to T, or default when the key is absent.</summary>
        public T GetValue<T>(string key)
        {
            foreach (var entry in _entries)
            {
                if (string.Equals(entry.Key, key, StringComparison.Ordinal))
                {
                    if (TryConvert(entry.Value, out T value))
                    {
                        return value;
                    }
                    throw new InvalidCastException($"Unable to convert the value of '{key}' to {typeof(T).Name}.");
                }
            }
            return default!;
        }

        public IEnumerable<T> GetValues<T>(string key)
        {
            var values = new List<T>();
            foreach (var entry in _entries)
            {
                if (string.Equals(entry.Key, key, StringComparison.Ordinal) && TryConvert(entry.Value, out T value))
                {
                    values.Add(value);
                }
            }
            return values;
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var entry in _entries)
            {
                if (string.Equals(entry.Key, key, StringComparison.Ordinal) && TryConvert(entry.Value, out value))
                {
                    return true;
                }
            }
            value = default!;
            return false;
        }

        private static bool TryConvert<T>(object? source, out T value)
        {
            if (source == null)
            {
                value = default!;
                return !typeof(T).IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null;
            }
            if (source is T typed)
            {
                value = typed;
                return true;
            }
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (target.IsEnum)
                {
                    value = (T)Enum.Parse(target, source.ToString()!);
                    return true;
                }
                if (source is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                {
                    value = (T)Convert.ChangeType(source, target, CultureInfo.CurrentCulture);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            value = default!;
            return false;
        }
    }
}
