/*
 * Keeps a monitoring target's display name, a dot-separated path of object names, and rewrites it
 * when one of those objects is renamed. It handles messenger rename messages for remote engines,
 * root objects, controllers, modules and variables. It looks up the renamed object's id in _idDict
 * and splices the new name into Name. Every name change, whether direct or from a message, first
 * sends MonitoringTargetNameChangedMessage and then rebuilds _idDict through UpdateIdDict.
 */
using System;
using System.Collections.Generic;
using System.Text;

using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator.Core.Base;
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Monitoring.Messages;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Messages.ORiN3Objects;
using Design.ORiN3.Configurator.Model.Data.Project.WordDB;

namespace ORiN3.Configurator.Model.Data.Project.Monitoring.Data;

public partial class MonitoringTarget : ObservableRecipientBase, IMonitoringTarget
    , IRecipient<RemoteEngineNameChangedMessage>
    , IRecipient<RootObjectNameChangedMessage>
    , IRecipient<ControllerNameChangedMessage>
    , IRecipient<ModuleNameChangedMessage>
    , IRecipient<VariableNameChangedMessage>
{
    /// <summary>
    /// Keyed by an object's id string. ApplyRename's arithmetic expects before to be the part of
    /// Name that ends with that object's name, and after to be that name alone.
    /// </summary>
    private readonly Dictionary<string, (string before, string after)> _idDict = new();
    private readonly IWordDBService _wordDBService;

    public IMonitoringTargetId Id { get; }
    public string Name { get; private set; } = string.Empty;

    public MonitoringTarget(IMessenger messenger, IWordDBService wordDBService, IMonitoringTargetId id, string name)
        : base(messenger)
    {
        _wordDBService = wordDBService;
        Id = id;
        Name = name;
    }

    /// <summary>
    /// The name is set and announced synchronously. The id dictionary is refreshed afterwards, and
    /// callers cannot await that refresh.
    /// </summary>
    public async void SetName(string name)
    {
        UpdateNameCore(name);
        await UpdateIdDict(name).ConfigureAwait(false);
    }

    /// <summary>
    /// #サブ文字列、ドットで区切った名前表示全て取り出す
    /// </summary>
    /// <param name="input"></param>
    /// <returns>サブ文字列、ドットで区切った名前表示全て取り出す</returns>
    private static string[] GetAllNameParts(string input)
    {
        // Builds every cumulative prefix, so "A.B.C" gives "A", "A.B", "A.B.C". An empty input
        // gives one empty string.
        var result = new List<string>();

        var parts = input.Trim().Split('.');
        var joined = new StringBuilder();
        bool isFirst = true;
        foreach (var part in parts)
        {
            if (!isFirst)
            {
                joined.Append('.');
            }
            joined.Append(part);
            result.Add(joined.ToString());
            isFirst = false;
        }

        return result.ToArray();
    }

    private async void ApplyRename(string id, string newName)
    {
        if (_idDict.TryGetValue(id, out var item))
        {
            // Example: with before "Eng.Ctrl", after "Ctrl" and Name "Eng.Ctrl.Var", l is 4 and f
            // is 8, so bf is "Eng." and af is ".Var". Renaming to "C2" gives "Eng.C2.Var". Ids not
            // found in the dictionary are ignored.
            var l = item.before.Length - item.after.Length;
            var f = item.before.Length;
            var bf = Name.Substring(0, l);
            var af = Name[f..];
            var value = bf + newName + af;
            UpdateNameCore(value);
            await UpdateIdDict(value).ConfigureAwait(false);
        }
    }

    private void UpdateNameCore(string name)
    {
        Name = name;
        Messenger.Send(new MonitoringTargetNameChangedMessage(Id, Name));
    }

    public void Receive(RemoteEngineNameChangedMessage message)
    {
        var id = message.Id.ToString();
        ApplyRename(id, message.NewValue);
    }

    public void Receive(RootObjectNameChangedMessage message)
    {
        var id = message.Id.ToString();
        ApplyRename(id, message.NewValue);
    }

    public void Receive(ControllerNameChangedMessage message)
    {
        var id = message.Id.ToString();
        ApplyRename(id, message.NewValue);
    }

    public void Receive(ModuleNameChangedMessage message)
    {
        var id = message.Id.ToString();
        ApplyRename(id, message.NewValue);
    }

    public void Receive(VariableNameChangedMessage message)
    {
        var id = message.Id.ToString();
        ApplyRename(id, message.NewValue);
    }

    private bool _disposedValue;

    protected virtual void Dispose(bool disposing)
    {
        if (!_disposedValue)
        {
            if (disposing)
            {
                // Clearing IsActive deactivates the recipient, so rename messages stop updating
                // this target. This step is skipped on the finalizer path.
                IsActive = false;
            }
            _disposedValue = true;
        }
    }

    ~MonitoringTarget()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }
}
