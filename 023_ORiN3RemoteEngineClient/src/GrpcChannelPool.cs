/*
 * Caches gRPC channels by scheme, host, port and optional client certificate, so callers reuse one
 * channel per endpoint and identity. Get checks the cache first and builds and stores a channel
 * only when the key is missing. A channel built for a certificate gets its own HttpClient, which
 * is kept in the cache alongside it. Dispose releases the cached clients and channels once, and
 * later calls return at once.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Design.ORiN3.GrpcChannelUtilities;
using Grpc.Core;
using Grpc.Net.Client;

namespace ORiN3.RemoteEngine.Client;

/// <inheritdoc cref="IGrpcChannelPool"/>
internal class GrpcChannelPool : IGrpcChannelPool, IDisposable
{
    /// <summary>
    /// The comparer ignores the URI path and query, so addresses that differ only there share one
    /// channel. The HttpClient slot is null for channels built without a certificate.
    /// </summary>
    private readonly ConcurrentDictionary<(Uri Uri, X509Certificate2? Certificate), (HttpClient? HttpClient, GrpcChannel Channel)> _channels
        = new(new UriAndCertificateEqualityComparer());
    private bool _disposedValue;

    /// <inheritdoc/>
    public ChannelBase Get(Uri uri, X509Certificate2? certificate = null)
    {
        if (_channels.TryGetValue((uri, certificate), out var cached))
        {
            return cached.Channel;
        }

        (HttpClient? HttpClient, GrpcChannel Channel) entry;
        if (certificate == null)
        {
            entry = (null, GrpcChannel.ForAddress(uri));
        }
        else
        {
            // Each certificate gets its own handler, so the client certificate travels only on
            // that channel's connections. The HttpClient is cached so that Dispose can release it.
            var handler = new HttpClientHandler();
            handler.ClientCertificates.Add(certificate);
            var httpClient = new HttpClient(handler);
            entry = (httpClient, GrpcChannel.ForAddress(uri, new GrpcChannelOptions { HttpClient = httpClient }));
        }

        _channels[(uri, certificate)] = entry;
        return entry.Channel;
    }

    protected virtual void Dispose(bool disposing)
    {
        if (_disposedValue)
        {
            return;
        }

        if (disposing)
        {
            // Entries are disposed in parallel. The HttpClient, present only for certificate
            // entries, is released before its channel.
            Parallel.ForEach(_channels.Values, value =>
            {
                value.HttpClient?.Dispose();
                value.Channel.Dispose();
            });
        }

        _disposedValue = true;
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    private class UriAndCertificateEqualityComparer : IEqualityComparer<(Uri Uri, X509Certificate2? Certificate)>
    {
        public bool Equals((Uri Uri, X509Certificate2? Certificate) x, (Uri Uri, X509Certificate2? Certificate) y)
        {
            var sameEndpoint = x.Uri.Scheme == y.Uri.Scheme
                && x.Uri.IdnHost == y.Uri.IdnHost
                && x.Uri.Port == y.Uri.Port;
            // Certificates match when both are null, or when both are set and equal by the
            // certificate's own Equals. A null certificate never matches a set one.
            var sameCertificate = (x.Certificate == null && y.Certificate == null)
                || (x.Certificate != null && y.Certificate != null && x.Certificate.Equals(y.Certificate));
            return sameEndpoint & sameCertificate;
        }

        public int GetHashCode((Uri Uri, X509Certificate2? Certificate) obj)
        {
            // The hash uses the same scheme, host and port as Equals, so equal keys hash alike. A
            // missing URI or certificate adds 0.
            var uriHash = obj.Uri == null ? 0 : HashCode.Combine(obj.Uri.Scheme, obj.Uri.IdnHost, obj.Uri.Port);
            var certificateHash = obj.Certificate == null ? 0 : obj.Certificate.GetHashCode();
            return uriHash ^ certificateHash;
        }
    }
}
