/*
 * Data contract for a provider process, mapped to JSON with System.Text.Json using the lower-case
 * key names set by each JsonPropertyName attribute. The attribute names, not the C# property
 * names, decide the JSON keys, so renaming a property is harmless but changing an attribute string
 * breaks reading existing JSON.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ORiN3.RemoteEngined.Data;

/// <summary>
/// Data contract for process of provider
/// </summary>
internal interface IProviderProcessInfo
{
	/// <summary>
	/// The key is end_points with an underscore, while ActualEndPoints below uses actual_endpoints
	/// without one.
	/// </summary>
	[JsonPropertyName("end_points")]
	public IList<string> EndPoints { get; set; }

	[JsonPropertyName("id")]
	public Guid Id { get; set; }

	/// <summary>
	/// Integer process ID, kept apart from the Guid Id above.
	/// </summary>
	[JsonPropertyName("process_id")]
	public int ProcessId { get; set; }

	[JsonPropertyName("provider_name")]
	public string ProviderName { get; set; }

	[JsonPropertyName("provider_version")]
	public string ProviderVersion { get; set; }

	[JsonPropertyName("start_time")]
	public DateTime StartTime { get; set; }

	[JsonPropertyName("install_path")]
	public string InstallPath { get; set; }

	[JsonPropertyName("maintenance_endpoint")]
	public string MaintenanceEndpoint { get; set; }

	[JsonPropertyName("provider_id")]
	public string ProviderId { get; set; }

	/// <summary>
	/// A separate list from EndPoints, stored under its own key.
	/// </summary>
	[JsonPropertyName("actual_endpoints")]
	public IList<string> ActualEndPoints { get; set; }

	[JsonPropertyName("groups")]
	public string[] Groups { get; set; }
}
