/*
 * Reads the stored license data, groups its network-type licenses by name, and posts one
 * activation request per group to the configured license server, with each provider's start count
 * embedded as JSON. A group counts as sent only when the HTTP status is a success and the
 * deserialized body reports success. Then its licenses are reset to zero failures, stamped and
 * marked activated, and the provider start counts are subtracted. Any exception within a group
 * raises that group's failure counts and moves on to the next group. The mutated data is then
 * written back to the file, except when no network licenses exist, where counts are subtracted and
 * nothing is written.
 */
using System.Net.Http.Json;
using System.Text.Json;

using Galvolix.Licract;

using Microsoft.Extensions.Logging;

using ORiN3.RemoteEngined.Actions.Interfaces;
using ORiN3.RemoteEngined.ConfigFiles;
using ORiN3.RemoteEngined.Data;
using ORiN3.RemoteEngined.Loggers;
using ORiN3.RemoteEngined.Managers;
using ORiN3.RemoteEngined.Options;

namespace ORiN3.RemoteEngined.Actions;

internal class SendLicenseInfoAction : ISendLicenseInfoAction
{
    /// <summary>
    /// Camel-case options are shared by the provider-info string inside the payload and the debug
    /// log of the outgoing request.
    /// </summary>
    private static readonly JsonSerializerOptions _jsonSerializerOptions = new()
    {
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase
    };

    private readonly PlDataFileManager _plDataFileManager;
    private readonly IProviderProcessManager _providerProcessManager;
    private readonly RemoteEnginedSettings _remoteEnginedSettings;
    private readonly IAuditLogger _auditLogger;

    public SendLicenseInfoAction(
        PlDataFileManager plDataFileManager,
        IProviderProcessManager providerProcessManager,
        RemoteEnginedSettings remoteEnginedSettings,
        IAuditLogger auditLogger)
    {
        _plDataFileManager = plDataFileManager;
        _providerProcessManager = providerProcessManager;
        _remoteEnginedSettings = remoteEnginedSettings;
        _auditLogger = auditLogger;
    }

    public async Task ExecuteAsync(HttpClient httpClient, DateTimeOffset remoteEngineStartTime, CancellationToken cancellationToken)
    {
        // ファイルの作成(なければ)
        await _plDataFileManager.CreateIfNotExistsAsync(cancellationToken).ConfigureAwait(true);

        // ファイルから情報を取得
        var plData = await _plDataFileManager.ReadAsync(cancellationToken).ConfigureAwait(true);

        // Provider ごとに起動数を取得
        var providerInfos = (await _providerProcessManager.GetProviderStartCountAsync(cancellationToken).ConfigureAwait(true)).ToArray();

        // プロバイダチェック
        var licenses = plData.Licenses;

        // Each name becomes one request carrying all its license IDs; for example, network
        // licenses named A, A and B produce two requests, one with two IDs and one with one.
        var groups =
            (from license in licenses
             where license.LicenseType == ActivationLicenseType.Network
             group license by license.Name).ToArray();

        // With no network license, the start counts are still subtracted, and the method returns
        // before the data file is rewritten.
        if (groups.Length == 0)
        {
            await _providerProcessManager.SubtractProviderStartCountAsync(providerInfos, cancellationToken)
                .ConfigureAwait(false);
            return;
        }

        foreach (var group in groups)
        {
            var currentLicenses = group.Select(x => x).ToArray();
            var licenseIds = currentLicenses.Select(x => x.LicenseId).ToArray();

            try
            {
                // The start time is converted to UTC and formatted with the round-trip "o"
                // pattern, and the provider infos travel as an already-serialized JSON string
                // rather than a nested object.
                var payloadData = new NetworkLicensePayloadData(
                    licenseIds,
                    MachineIdCreator.Create(),
                    "ORiN3.RemoteEngined",
                    new RemoteEnginedVersion().ToString(),
                    remoteEngineStartTime.UtcDateTime.ToString("o"),
                    JsonSerializer.Serialize(providerInfos, _jsonSerializerOptions));

                var activationInfo = new NetworkActivationInfo(group.Key, payloadData);

                // HTTP リクエストにはタイムアウトを設定
                httpClient.Timeout = TimeSpan.FromSeconds(_remoteEnginedSettings.SendLicenseInfoTimeoutSeconds);

                // A logging exception here is swallowed so it cannot turn into a send failure for
                // the group.
                try
                {
                    _auditLogger.LogInformation("Send network license info.");
                    _auditLogger.LogDebug("Send license info request: " + JsonSerializer.Serialize(activationInfo, _jsonSerializerOptions));
                }
                catch { }

                var response =
                    await httpClient.PostAsJsonAsync(_remoteEnginedSettings.LicenseServerUrl, activationInfo, cancellationToken).ConfigureAwait(true);

                // A non-success status is thrown so the catch below records it as a failure for
                // every license in the group.
                if (!response.IsSuccessStatusCode)
                {
                    throw new Exception($"Status code {(int)response.StatusCode}({response.StatusCode}) was returned.");
                }

                _auditLogger.LogInformation($"Send network license info succeeded.");
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(true);

                _auditLogger.LogDebug("Send license info response: " + responseContent);

                var deserializeOptions = new JsonSerializerOptions();
                deserializeOptions.PropertyNamingPolicy = JsonNamingPolicy.CamelCase;

                // Both a null body and a false Succeeded are raised as exceptions, the latter
                // using the server's Detail as the message.
                var result = JsonSerializer.Deserialize<SendLicenseInfoResponse>(responseContent, deserializeOptions) ?? throw new Exception("Failed to deserialize response.");

                if (!result.Succeeded)
                {
                    throw new Exception(result.Detail);
                }

                // These licenses are the same objects held in plData, so the changes reach the
                // file written at the end.
                foreach (var license in currentLicenses)
                {
                    license.SendingFailedCount = 0;
                    license.LastSentDatetime = DateTimeOffset.Now;

                    // The activation message is logged only when a license goes from not activated
                    // to activated.
                    if (!license.IsActivated)
                    {
                        _auditLogger.LogInformation($"Activated (Send license info succeeded). [{nameof(license.LicenseId)}={license.LicenseId}, {nameof(license.Name)}={license.Name}]");
                    }

                    license.IsActivated = true;
                }

                // This runs once for each group that succeeds, always with the same providerInfos
                // array read at the start.
                await _providerProcessManager.SubtractProviderStartCountAsync(providerInfos, cancellationToken)
                    .ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Exceptions of any kind land here, including cancellation, and the loop then
                // continues with the next group.
                _auditLogger.LogError(e,
                    $"Failed to send network license or the server returns error. [licenses=[{string.Join(", ", licenseIds)}], detail={e.Message}]");

                foreach (var license in currentLicenses)
                {
                    license.SendingFailedCount++;

                    // The count is clamped so that repeated failures stay at 10000; for example,
                    // 10000 becomes 10001 and is set back to 10000.
                    if (license.SendingFailedCount > 10000)
                    {
                        license.SendingFailedCount = 10000;
                    }
                }
            }
        }

        // Success and failure updates from every group are saved together in one write.
        await _plDataFileManager.WriteAsync(plData, cancellationToken).ConfigureAwait(false);
    }
}
