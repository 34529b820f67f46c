/*
 * Loads the provider list from ProviderList.json next to the executing assembly and deserializes
 * the camelCase JSON into ProviderInfo records.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using WixToolset.BootstrapperApplicationApi;

namespace GalsaDex.RemoteEngine.Bootstrapper
{
    internal static class Utility
    {
        public static ProviderInfo[] ReadProviders(IEngine engine)
        {
            try
            {
                var options = new JsonSerializerOptions
                {
                    PropertyNamingPolicy = JsonNamingPolicy.CamelCase
                };
                var fileInfo = new FileInfo(Assembly.GetExecutingAssembly().Location);
                var source = File.ReadAllText(Path.Combine(fileInfo.DirectoryName!, "ProviderList.json"));
                // A blank file yields an empty array. Any read or parse failure is logged and also
                // yields an empty array, so this method does not throw to its callers.
                if (string.IsNullOrWhiteSpace(source))
                {
                    engine.Log(LogLevel.Standard, "No providers.");
                    return Array.Empty<ProviderInfo>();
                }
                engine.Log(LogLevel.Standard, "Providers:");
                engine.Log(LogLevel.Standard, source);
                return JsonSerializer.Deserialize<ProviderInfo[]>(source, options)!;
            }
            catch (Exception ex)
            {
                engine.Log(LogLevel.Error, ex.Message);
                return Array.Empty<ProviderInfo>();
            }
        }
    }
}
