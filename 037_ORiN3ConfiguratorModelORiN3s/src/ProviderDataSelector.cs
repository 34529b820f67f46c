/*
 * Selects a provider configuration by unique ID and a version spec, which is either an exact
 * semantic version or an interval such as "[1.0.0, 2.0.0)". SingleOrDefaultAsync filters the
 * cached list of available providers and returns the newest config that matches. IsMatch applies
 * the same test to one config that the caller already holds. Both rely on IsMatchVersion, which
 * first tries the spec as an exact version and only then reads it as an interval.
 */
using Galvolix.CommonUtilities.Versioning;
using Design.ORiN3.Configurator.Model.ORiN3s;
using ORiN3.Provider.Config;

namespace ORiN3.Configurator.Model.ORiN3s
{
    internal class ProviderDataSelector : IProviderDataSelector
    {
        public ProviderDataSelector(IAvailableProvidersStore availableProvidersStore)
        {
            _availableProvidersStore = availableProvidersStore;
        }

        private IAvailableProvidersStore _availableProvidersStore;

        public async Task<ORiN3ProviderConfig?> SingleOrDefaultAsync(string specifiedProviderUniqueId, string specifiedProviderVersionString, CancellationToken cancellationToken)
        {
            // Sorting the matches by ascending version and taking the last one gives the highest
            // matching version, or null when nothing matches. Each entry's Version is parsed once
            // for the filter and once for the sort, and a null Version is parsed as an empty
            // string.
            return (await _availableProvidersStore.GetCacheAsync(cancellationToken)
                .ConfigureAwait(false)).Select(it => it.ProviderConfig)
                .Where(it => it.UniqueId == specifiedProviderUniqueId && IsMatchVersion(SemanticVersion.Parse(it.Version ?? string.Empty), specifiedProviderVersionString))
                .OrderBy(it => SemanticVersion.Parse(it.Version ?? string.Empty)).LastOrDefault();
        }

        public bool IsMatch(ORiN3ProviderConfig providerConfig, string specifiedProviderUniqueId, string specifiedProviderVersionString)
        {
            var version = SemanticVersion.Parse(providerConfig.Version ?? string.Empty);
            return providerConfig.UniqueId == specifiedProviderUniqueId && IsMatchVersion(version, specifiedProviderVersionString);
        }

        /// <summary>
        /// Parse is used only as a probe here; any exception it throws is turned into false.
        /// </summary>
        private static bool CanParseSemanticVersion(string version)
        {
            try
            {
                SemanticVersion.Parse(version);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static bool IsMatchVersion(SemanticVersion version, string specifiedVersionString)
        {
            var trimSpecifiedVersionString = specifiedVersionString.Trim();
            // An exact spec such as "1.2.3" matches only an equal version. Surrounding whitespace
            // is trimmed first, so " 1.2.3 " behaves the same.
            if (CanParseSemanticVersion(trimSpecifiedVersionString))
            {
                return version == SemanticVersion.Parse(trimSpecifiedVersionString);
            }

            try
            {
                // '[' includes the lower bound and '(' excludes it; any other first character is
                // rejected. An empty spec makes First throw, which the catch below also turns into
                // a FormatException.
                var baseInclusive = trimSpecifiedVersionString.First() switch
                {
                    '(' => false,
                    '[' => true,
                    _ => throw new FormatException()
                };
                var topInclusive = trimSpecifiedVersionString.Last() switch
                {
                    ')' => false,
                    ']' => true,
                    _ => throw new FormatException()
                };

                // The brackets are stripped and the rest is split on commas, and exactly two parts
                // are required. For example, "[1.0.0, 2.0.0)" gives "1.0.0" as an inclusive lower
                // bound and "2.0.0" as an exclusive upper bound, so 1.0.0 matches but 2.0.0 does
                // not.
                var versionRanges = trimSpecifiedVersionString[1..^1].Split(',').Select(it => it.Trim()).ToArray();
                if (versionRanges.Length != 2)
                {
                    throw new Exception();
                }

                var baseVersion = SemanticVersion.Parse(versionRanges[0]);
                var topVersion = SemanticVersion.Parse(versionRanges[1]);

                return (baseVersion < version || baseInclusive && baseVersion == version)
                    && (version < topVersion || topInclusive && version == topVersion);
            }
            catch
            {
                // Every failure in the interval path becomes one FormatException with a single
                // message. This covers a bad bracket, a wrong part count and an unparsable bound,
                // and callers cannot tell which of them occurred.
                throw new FormatException("The specified version format is invalid.");
            }
        }
    }
}
