/*
 * Holds the state of the running remote engine core: its Process, a key and its endpoints,
 * together with an alive flag. SetData sets the Process, key and endpoints together, and
 * DeleteData removes them.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Abstractions;
using ORiN3.RemoteEngined.Data;

namespace ORiN3.RemoteEngined.Managers;

/// <summary>
/// Interface of ORiN3.RemoteEngineCore manager.
/// </summary>
internal interface IRemoteEngineCoreManager
{
	public bool IsRemoteEngineAlive { get; }

	public Process RemoteEngineCoreProcess { get; }

	public string Key { get; }

	public IReadOnlyCollection<EndpointData> Endpoints { get; }

	void SetData(string key, Process remoteEngineCoreProcess, IReadOnlyCollection<EndpointData> endpoints);

	void DeleteData();
}
