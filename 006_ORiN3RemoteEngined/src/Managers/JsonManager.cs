/*
 * Reads and writes JSON through System.Text.Json with one shared set of settings: camelCase
 * property names, trailing commas and comments accepted on input, and compact output. File
 * overloads open the file and pass the stream on, and converter-free overloads pass an empty
 * converter list to the full overload. Every call builds fresh options, so converters added for
 * one call never carry over to the next.
 */
using System.IO.Abstractions;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ORiN3.RemoteEngined.Managers;

internal static class JsonManager
{
    /// <summary>
    /// Returns a new instance on each call rather than a shared one, because callers add converters
    /// to it and a JsonSerializerOptions instance cannot be changed once it has been used.
    /// </summary>
    private static JsonSerializerOptions CreateSerializerOption()
    {
        return new JsonSerializerOptions()
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase, // 書き込む際のプロパティネーミング
            AllowTrailingCommas = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            WriteIndented = false,
        };
    }

    internal static async ValueTask<T?> DeserializeAsync<T>(IFileInfo file, CancellationToken cancellationToken = default)
    {
        // FileShare.Read lets other readers open the file at the same time but blocks writers
        // until the stream is disposed.
        using var stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.Read);
        return await DeserializeAsync<T>(stream, cancellationToken).ConfigureAwait(false);
    }

    internal static ValueTask<T?> DeserializeAsync<T>(Stream utf8Json, CancellationToken cancellationToken = default)
        => DeserializeAsync<T>(utf8Json, Enumerable.Empty<JsonConverter>(), cancellationToken);

    internal static ValueTask<T?> DeserializeAsync<T>(Stream utf8Json, IEnumerable<JsonConverter> converters, CancellationToken cancellationToken = default)
    {
        var options = CreateSerializerOption();
        // Converters are added in the order given; for a type handled by two of them,
        // System.Text.Json uses the first that can convert it.
        foreach(var converter in converters)
        {
            options.Converters.Add(converter);
        }
        return JsonSerializer.DeserializeAsync<T>(utf8Json, options, cancellationToken);
    }

    internal static T? Deserialize<T>(string json)
    {
        return Deserialize<T>(json, Enumerable.Empty<JsonConverter>());
    }

    internal static T? Deserialize<T>(string json, IEnumerable<JsonConverter> converters)
    {
        var options = CreateSerializerOption();
        foreach (var converter in converters)
        {
            options.Converters.Add(converter);
        }
        // A JSON literal null gives default(T), so callers must handle a null result even for
        // reference types.
        return JsonSerializer.Deserialize<T>(json, options);
    }

    internal static async Task SerializeAsync<T>(IFileInfo file, T value, CancellationToken cancellationToken = default)
    {
        // FileMode.Create truncates an existing file before writing, so a failed serialization can
        // leave it empty or partial.
        using var stream = file.Open(FileMode.Create);
        await SerializeAsync(stream, value, cancellationToken).ConfigureAwait(false);
    }

    internal static Task SerializeAsync<T>(Stream utf8Json, T value, CancellationToken cancellationToken = default)
        => SerializeAsync(utf8Json, value, Enumerable.Empty<JsonConverter>(), cancellationToken);

    internal static Task SerializeAsync<T>(Stream utf8Json, T value, IEnumerable<JsonConverter> converters, CancellationToken cancellationToken = default)
    {
        var options = CreateSerializerOption();
        foreach (var converter in converters)
        {
            options.Converters.Add(converter);
        }
        return JsonSerializer.SerializeAsync(utf8Json, value, options, cancellationToken);
    }

    /// <summary>
    /// Takes no converter list, so enums and other types with no built-in handling use the default
    /// output format.
    /// </summary>
    internal static string? Serialize<T>(T value)
    {
        return JsonSerializer.Serialize(value, CreateSerializerOption());
    }
}
