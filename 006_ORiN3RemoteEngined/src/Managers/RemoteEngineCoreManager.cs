/*
 * Holds one remote engine core's process, key and endpoints, which SetData replaces together and
 * DeleteData resets to empty values.
 */
using ORiN3.RemoteEngined.Data;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ORiN3.RemoteEngined.Managers;

internal class RemoteEngineCoreManager : IRemoteEngineCoreManager
{
    public Process? RemoteEngineCoreProcess { get; private set; }

    public bool IsRemoteEngineAlive
    {
        // A null process gives null here, so the engine counts as not alive until SetData supplies
        // one.
        get => RemoteEngineCoreProcess?.HasExited == false;
    }

    public string Key { get; private set; } = string.Empty;

    public IReadOnlyCollection<EndpointData> Endpoints { get; private set; } = Array.Empty<EndpointData>();

    public void SetData(
        string key,
        Process remoteEngineCoreProcess,
        IReadOnlyCollection<EndpointData> endpoints)
    {
        Key = key;
        RemoteEngineCoreProcess = remoteEngineCoreProcess;
        Endpoints = endpoints;
    }

    /// <summary>
    /// 管理対象とするデータを削除します。
    /// </summary>
    public void DeleteData()
    {
        // Any exception from Dispose is swallowed so the fields below are still cleared.
        try
        {
            RemoteEngineCoreProcess?.Dispose();
        }
        catch
        {
        }

        Key = string.Empty;
        RemoteEngineCoreProcess = null;
        Endpoints = Array.Empty<EndpointData>();
    }
}
