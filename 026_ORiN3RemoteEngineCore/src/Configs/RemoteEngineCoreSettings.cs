/*
 * Settable settings whose defaults use the loopback address; each property keeps its initializer
 * value until something assigns it.
 */
namespace ORiN3.RemoteEngine.Core.Configs;

#region Import: ORiN3.Config

/// <summary>
/// remのJSONファイルに記述するプロパティの定義
/// </summary>
internal class RemoteEngineCoreSettings
{
    /// <summary>
    /// Host and port only, with no scheme, unlike the http URL form below.
    /// </summary>
    public string MaintenanceEndpoint { get; set; } = "127.0.0.1:7104";

    public string RemoteEnginedEndpoint { get; set; } = "http://127.0.0.1:17103";

    public string FileOutputDirectory { get; set; } = string.Empty;

    public int MaxProviderStartupArgumentLength { get; set; } = 8000;
}

#endregion Import: ORiN3.Config
