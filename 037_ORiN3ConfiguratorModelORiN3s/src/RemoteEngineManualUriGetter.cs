/*
 * Finds a reachable base address for the remote engine's manual web content and builds manual and
 * license URLs on top of it. GetManualUriAsync either builds the address from a manually
 * configured port or asks the engine for its advertised URIs. In the second case it probes each
 * URI with an HTTP/2 GET and returns the first one that answers with success, or an empty string
 * when none does. The other four methods add paths and the current UI culture to that base, and
 * they return the empty string unchanged.
 */
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.ORiN3s;
using System.Globalization;
using System.Net;

namespace ORiN3.Configurator.Model.ORiN3s
{
    internal class RemoteEngineManualUriGetter : IRemoteEngineManualUriGetter
    {
        public RemoteEngineManualUriGetter(IRemoteEngineGetter remoteEngineGetter, IProjectsVault projectsVault)
        {
            _remoteEngineGetter = remoteEngineGetter;
            _projectsVault = projectsVault;
        }

        private IORiN3Data ORiN3Data => _projectsVault.GetORiN3Objects().GetORiN3s().Single();
        private IRemoteEngineGetter _remoteEngineGetter;
        private IProjectsVault _projectsVault;

        public async Task<string> GetManualUriAsync(CancellationToken cancellationToken)
        {
            // The client is created for each call and disposed when the call returns. HTTP/2 is
            // its default request version.
            using var client = new HttpClient
            {
                DefaultRequestVersion = new Version(2, 0)
            };

            if (ORiN3Data.ManualPortSpecified)
            {
                return new UriBuilder(ORiN3Data.Protocol == ProtocolType.Https ? Uri.UriSchemeHttps : Uri.UriSchemeHttp, _remoteEngineGetter.Host, ORiN3Data.ManualPort).ToString();
            }

            // The engine client is needed only to list the URIs and is disposed when the method
            // returns.
            using var remoteEngine = await _remoteEngineGetter.GetAsync(cancellationToken).ConfigureAwait(false);
            var uriStrings = await remoteEngine.GetManualUrisAsync(cancellationToken).ConfigureAwait(false);
            var orderedUriStrings = uriStrings.OrderByDescending(uriString => uriString.StartsWith(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase));
            foreach (var uriString in orderedUriStrings)
            {
                var connectionTestTarget = uriString;
                var uri = new Uri(uriString);
                if (IPAddress.TryParse(uri.Host, out var ip))
                {
                    if (ip.Equals(IPAddress.Any) || ip.Equals(IPAddress.IPv6Any))
                    {
                        connectionTestTarget = new UriBuilder(uri.Scheme, _remoteEngineGetter.Host, uri.Port, uri.LocalPath).ToString();
                    }
                }
                // Probes "<base>manual/", so each base is expected to end with '/'. Network errors
                // move on to the next address.
                bool isSuccessed;
                try
                {
                    isSuccessed = (await client.GetAsync(connectionTestTarget + "manual/", cancellationToken).ConfigureAwait(false)).IsSuccessStatusCode;
                }
                catch (HttpRequestException)
                {
                    continue;
                }
                catch (TaskCanceledException) when (!cancellationToken.IsCancellationRequested)
                {
                    continue;
                }
                // A response with a non-success status also moves on to the next address.
                if (isSuccessed)
                {
                    return connectionTestTarget;
                }
            }
            return string.Empty;
        }

        public async Task<string> GetRemoteEngineManualUriAsync(CancellationToken cancellationToken)
        {
            var uriString = await GetManualUriAsync(cancellationToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(uriString))
            {
                return uriString;
            }
            return new UriBuilder($"{uriString}manual/remoteengine/{CultureInfo.CurrentUICulture}/").ToString();
        }

        public async Task<string> GetProviderManualIndexUriAsync(CancellationToken cancellationToken)
        {
            var uriString = await GetManualUriAsync(cancellationToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(uriString))
            {
                return uriString;
            }
            // Here the culture goes into the query string ("?culture=ja-JP") rather than into the
            // path.
            return new UriBuilder($"{uriString}manual/")
            {
                Query = $"culture={CultureInfo.CurrentUICulture}"
            }.ToString();
        }

        public async Task<string> GetProviderManualUriAsync(string providerId, string version, CancellationToken cancellationToken)
        {
            var uriString = await GetManualUriAsync(cancellationToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(uriString))
            {
                return uriString;
            }
            var builder = new UriBuilder($"{uriString}manual/");
            // A slash is added only when the path lacks one. Since "manual/" already ends with
            // '/', the result is ".../manual/provider/{id}/{version}/{culture}/".
            builder.Path = $"{builder.Path}{(builder.Path.EndsWith('/') ? "" : "/")}provider/{providerId}/{version}/{CultureInfo.CurrentUICulture}/";
            return builder.ToString();
        }

        public async Task<string> GetProviderLicenseUriAsync(string providerId, string version, CancellationToken cancellationToken)
        {
            var uriString = await GetManualUriAsync(cancellationToken).ConfigureAwait(false);
            if (string.IsNullOrEmpty(uriString))
            {
                return uriString;
            }
            // Builds the same provider/id/version/culture layout, but under "license/" instead of
            // "manual/".
            var builder = new UriBuilder($"{uriString}license/");
            builder.Path = $"{builder.Path}{(builder.Path.EndsWith('/') ? "" : "/")}provider/{providerId}/{version}/{CultureInfo.CurrentUICulture}/";
            return builder.ToString();
        }
    }
}
