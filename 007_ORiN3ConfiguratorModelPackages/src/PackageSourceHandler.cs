/*
 * Keeps the configured package feeds in memory, follows changes to them through an options
 * monitor, and writes edited feeds back to a JSON file. The constructor takes the current feed
 * snapshot and picks its first source as CurrentSource. When the monitored settings change to a
 * different value, the snapshot is replaced, CurrentSource is cleared and a change message is
 * broadcast. Disposing releases the change subscription. Access tokens pass through the crypto
 * service only when they are non-empty.
 */
using System;
using System.Collections.Generic;
using System.IO.Abstractions;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Packages;
using Design.ORiN3.Configurator.Model.Packages.Messages;
using Design.ORiN3.Configurator.Model.Persistence;
using Microsoft.Extensions.Options;

namespace ORiN3.Configurator.Model.Packages
{
    internal class PackageSourceHandler : IPackageSourceHandler, IDisposable
    {
        /// <summary>
        /// Latest feed snapshot, replaced whole on each differing change notification.
        /// </summary>
        private PackageFeed _current;
        private bool _disposedValue;

        /// <summary>
        /// Change subscription from the options monitor. It stays alive until Dispose(true)
        /// releases it.
        /// </summary>
        private readonly IDisposable? _disposable;
        private readonly IMessenger _messenger;
        private readonly ICryptoService _cryptoService;
        private readonly IFileInfo _packageFeedFile;

        public PackageSourceHandler(IMessenger messenger, IApplicationSetting applicationSetting, ICryptoService cryptoService, IOptionsMonitor<PackageFeed> optionsMonitor)
        {
            _messenger = messenger;
            _cryptoService = cryptoService;
            _packageFeedFile = applicationSetting.GetPackageFeedFileInfo();

            _current = optionsMonitor.CurrentValue;
            _disposable = optionsMonitor.OnChange(OnFileContentChanged);
            // Null when the feed has no sources.
            CurrentSource = _current.Sources.FirstOrDefault();
        }

        ~PackageSourceHandler()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(false);
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// _disposedValue makes repeat calls do nothing. The subscription is released only on an
        /// explicit Dispose, not from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _disposable?.Dispose();
                }

                _disposedValue = true;
            }
        }

        public IPackageSource? CurrentSource { get; set; }

        public IEnumerable<IPackageSource> GetSources(bool containAdditional)
        {
            if (containAdditional)
            {
                // Primary sources come first, followed by the additional ones.
                return _current.Sources.Concat(_current.AdditionalSources);
            }
            else
            {
                return _current.Sources;
            }
        }

        /// <summary>
        /// Writes only the given sources, each copied into a PackageSource, under a top-level
        /// "PackageFeed" key as indented JSON. The file is overwritten, and nothing in memory
        /// changes until the monitor reports the new content.
        /// </summary>
        public async Task SaveSourcesAsync(IEnumerable<IPackageSource> packageSources, CancellationToken cancellationToken)
        {
            var f = new PublicPackageFeed();
            foreach (var packageSource in packageSources.Select(x => new PackageSource(x)))
            {
                f.Sources.Add(packageSource);
            }

            var feed = new Dictionary<string, PublicPackageFeed>()
            {
                { "PackageFeed", f },
            };
            var jsonString = JsonSerializer.Serialize(feed, _jsonSerializerOptions);
            await _packageFeedFile.FileSystem.File.WriteAllTextAsync(_packageFeedFile.FullName, jsonString, cancellationToken).ConfigureAwait(false);
        }

        private static readonly JsonSerializerOptions _jsonSerializerOptions = new JsonSerializerOptions()
        {
            WriteIndented = true,
        };

        /// <summary>
        /// Null or empty input is returned as is, so an unset token stays unset after a round trip.
        /// </summary>
        public string Encrypt(string input)
        {
            if (!string.IsNullOrEmpty(input))
            {
                return _cryptoService.EncryptString(input);
            }
            else
            {
                return input;
            }
        }

        public string Decrypt(string input)
        {
            if (!string.IsNullOrEmpty(input))
            {
                return _cryptoService.DecryptString(input);
            }
            else
            {
                return input;
            }
        }

        private void OnFileContentChanged(PackageFeed setting)
        {
            // An equal snapshot is ignored, so CurrentSource and listeners are left untouched.
            if (_current.Equals(setting))
            {
                return;
            }

            _current = setting;
            // The previous selection may not exist in the new feed, so callers must choose again.
            CurrentSource = null;
            _messenger.Send<PackageSourcesChangedMessage>();
        }
    }
}
