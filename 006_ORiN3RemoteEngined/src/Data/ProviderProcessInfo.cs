/*
 * Mutable description of one launched provider process; its string and collection properties start
 * empty rather than null unless a caller assigns null.
 */
namespace ORiN3.RemoteEngined.Data
{
    internal class ProviderProcessInfo : IProviderProcessInfo
    {
        public Guid Id { get; set; }

        public int ProcessId { get; set; }

        public DateTime StartTime { get; set; }

        public string ProviderName { get; set; } = string.Empty;

        public string ProviderVersion { get; set; } = string.Empty;

        public IList<string> EndPoints { get; set; } = new List<string>();

        public string InstallPath { get; set; } = string.Empty;

        public string MaintenanceEndpoint { get; set; } = string.Empty;

        public string ProviderId { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to its own empty list, separate from the EndPoints list.
        /// </summary>
        public IList<string> ActualEndPoints { get; set; } = new List<string>();

        public string[] Groups { get; set; } = Array.Empty<string>();
    }
}
