/*
 * Provides the view model for a job panel. It edits a job's type, option and tag, writing each
 * change back to the job data and recording it for undo. It also starts and stops the job through
 * its ORiN3 container, with a busy dialog shown during each call. While the job is opened, a
 * polling loop reads its standard output and error once a second into OutputText, keeping at most
 * 3000 lines. Status, attach and detach messages refresh the command states or start and stop the
 * loop. Init must run first, because Container, _data and _rootObjectId are only valid after it.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Wpf.Undo;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using Prism.Services.Dialogs;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels.Extensions;
using ORiN3.Configurator.ViewResource;
using ORiN3.Configurator.ViewModel.ObjectEditor.Properties;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using Design.ORiN3.Provider.V1;
using Design.ORiN3.Provider.V1.Base;
using System.Threading;
using NuGet.Versioning;
using Design.ORiN3.Configurator.Model.Data.Project;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;

public partial class JobSettingPanelViewModel : ORiN3SettingPanelViewModel<IORiN3JobData>,
  IRecipient<ObjectStatusChangedMessage<IORiN3JobData>>,
  IRecipient<ObjectDetachedMessage<IORiN3JobData>>,
  IRecipient<ObjectAttachedMessage<IORiN3JobData>>
{
  /// <summary>
  /// Holds the source of the polling loop that is running, or null when no loop runs; Start checks
  /// for null so it does not begin a second loop.
  /// </summary>
  private CancellationTokenSource? _cts = null;
  [ObservableProperty]
  private string _type = string.Empty;
  [ObservableProperty]
  private string _option = string.Empty;
  [ObservableProperty]
  private string _tag = string.Empty;
  [ObservableProperty]
  private bool _canCreate = true;
  [ObservableProperty]
  private bool _canDelete;

  public ObservableCollection<DropDownButtonMenuItem> OpenButtonMenuItems { get; } = new ObservableCollection<DropDownButtonMenuItem>();

  public ObservableCollection<DropDownButtonMenuItem> CloseButtonMenuItems { get; } = new ObservableCollection<DropDownButtonMenuItem>();

  [ObservableProperty]
  private string _openArguments = string.Empty;

  [ObservableProperty]
  [NotifyCanExecuteChangedFor(nameof(StartCommand))]
  private bool _canStart;

  [ObservableProperty]
  private string _closeArguments = string.Empty;

  [ObservableProperty]
  [NotifyCanExecuteChangedFor(nameof(StopCommand))]
  private bool _canStop;

  [ObservableProperty]
  private string _additionalNotification = string.Empty;
  [ObservableProperty]
  private string _additionalNotificationDetail = string.Empty;
  [ObservableProperty]
  private string _outputText = string.Empty;
  /// <summary>
  /// Set in Init; EditOption dereferences it with the null-forgiving operator, so the editor only
  /// works after Init.
  /// </summary>
  private IId<IORiN3RootObjectData>? _rootObjectId;

  public JobSettingPanelViewModel(
    IMessenger messenger,
    IProjectsVault projectsVault,
    IORiN3ConfiguratorBusyDialogService busyDialogService,
    IORiN3ConfiguratorMessageBoxService messageBoxService,
    IORiN3Containers orin3Containers,
    IObjectConfigurationDialogService objectConfigurationDialogService,
    IObjectValueSerializer valueSerializer,
    IObjectValueDeserializer valueDeserializer,
    IGlobalUndoService<string> undoService,
    IDispatcherWrapper dispatcherWrapper,
    IConfiguration configuration,
    ILogger<PropertyTabViewModel<IORiN3JobData>> propertyLogger,
    IAppOptionVault appOption)
    : base(messenger, projectsVault, busyDialogService, messageBoxService, orin3Containers, objectConfigurationDialogService, valueSerializer, valueDeserializer, undoService, dispatcherWrapper, configuration, propertyLogger, appOption)
  {
  }

  /// <summary>
  /// Looked up again on every access from ORiN3ObjectId, so it follows whichever id base.Init
  /// stored.
  /// </summary>
  private IORiN3OpenerContainer<IJob> Container => _orin3Containers.GetORiN3Job(ORiN3ObjectId);

  protected override IORiN3Container<IORiN3Object> ORiN3ObjectContainer => Container;
  private bool OpenButtonEnabled => !string.IsNullOrEmpty(OpenArguments);
  private bool CloseButtonEnabled => !string.IsNullOrEmpty(CloseArguments);

  public void Receive(ObjectStatusChangedMessage<IORiN3JobData> message)
  {
    this.OnReceived(message.Id, _dispatcherWrapper, RefreshStatus);
  }

  public override void Init(IDockState dockState)
  {
    base.Init(dockState);
    // Takes the first data id typed as a job id; the null-forgiving operator means a dock state
    // without one throws when jobId.Id is read.
    var jobId = dockState.DataIds.Where(x => x.Type == typeof(IId<IORiN3JobData>)).FirstOrDefault()!;
    var rootObjectId = dockState.DataIds.Where(x => x.Type == typeof(IId<IORiN3RootObjectData>)).FirstOrDefault()!;
    var projectObjects = ProjectsVault.GetORiN3Objects();

    Init(projectObjects.CreateJobId(jobId.Id), projectObjects.CreateRootObjectId(rootObjectId.Id));
  }

  public void Init(IId<IORiN3JobData> id, IId<IORiN3RootObjectData> rootObjectId)
  {
    using (_initLock.Lock())
    {
      // Keys the undo history by the job id's text, or by an empty string if ToString returns
      // null.
      UndoServiceKey = id.ToString() ?? string.Empty;
      OpenButtonMenuItems.Add(new DropDownButtonMenuItem(){Header= Resources.DisplayName_Detail, Command=EditOpenArgumentsCommand});
      CloseButtonMenuItems.Add(new DropDownButtonMenuItem(){Header= Resources.DisplayName_Detail, Command=EditCloseArgumentsCommand});
      _rootObjectId = rootObjectId;
      // After this call _data holds the job's data, which the next three lines copy into the
      // editable properties.
      base.Init(id, (i, o) => o.GetORiN3Job(id));
      // If the value differs from the field, OnTypeChanged runs, writing it back to _data and
      // calling AddHistory; Option and Tag behave the same way.
      Type = _data.Type;
      Option = _data.Option;
      Tag = _data.Tag;
      RefreshStatus();
      // Starts polling at once when the panel opens on a job that is already attached and opened.
      if (Container.Attached && Container.Opened)
      {
        ReadAsync();
      }
    }
  }

  [RelayCommand]
  private void EditOption()
  {
    var rootObject = ProjectsVault.GetORiN3Objects().GetORiN3RootObject(_rootObjectId!);
    // The editor uses the root object's provider id and version plus the current type; if the
    // dialog returns false, Option keeps its old value.
    if (!ShowOptionEditorDialog(rootObject.ProviderId, rootObject.Version, Type, Option, out string newOption))
    {
      return;
    }

    Option = newOption;
  }

  [RelayCommand]
  private void EditTag()
  {
    // Assigning through the property records the edit in the undo history via OnTagChanged.
    Tag = EditTag(Tag);
  }

  [RelayCommand]
  private void EditOpenArguments()
  {
    OpenArguments = EditArgument(OpenArguments);
  }

  [RelayCommand]
  private void EditCloseArguments()
  {
    CloseArguments = EditArgument(CloseArguments);
  }

  [RelayCommand(CanExecute = nameof(CanStart))]
  private void Start()
  {
    // The job is started with the open arguments; its output is polled once it runs.
    var dialogResult = _busyDialogService.Show(async token => await Container.OpenAsync(OpenArguments, token).ConfigureAwait(false));
    // Abort means the open call failed; the exception is read from the dialog parameters. Status
    // is refreshed either way.
    if (dialogResult.Result == ButtonResult.Abort)
    {
      _messageBoxService.ShowError(Resources.Message_FailedToStartJob, dialogResult.Parameters.GetData<Exception>());
    }
    RefreshStatus();
    // The _cts check keeps a second loop from starting while one is still running.
    if (Container.Attached && Container.Opened && _cts is null)
    {
      ReadAsync();
    }
  }

  [RelayCommand(CanExecute = nameof(CanStop))]
  private void Stop()
  {
    var dialogResult = _busyDialogService.Show(async token => await Container.CloseAsync(CloseArguments, token).ConfigureAwait(false));
    if (dialogResult.Result == ButtonResult.Abort)
    {
      _messageBoxService.ShowError(Resources.Message_FailedToStopJob, dialogResult.Parameters.GetData<Exception>());
    }
    RefreshStatus();
    // Polling stops only if the container now reports the job closed; if closing failed and the
    // job stays opened, output keeps being read.
    if (!Container.Opened)
    {
      _cts?.Cancel();
    }
  }

  private async Task ReadAsync()
  {
    // This loop keeps its own reference, so its checks and cleanup affect only this source, even
    // if _cts is later replaced.
    var cts = new CancellationTokenSource();
    _cts = cts;
    OutputText = string.Empty;
    try
    {
      while (!cts.IsCancellationRequested)
      {
        // Reads output, then error, on each pass; cancelling the token during either call throws,
        // and the catch below handles it.
        var standardOutput = await Container.Object.GetStandardOutputAsync(cts.Token).ConfigureAwait(true);
        var standardError = await Container.Object.GetStandardErrorAsync(cts.Token).ConfigureAwait(true);
        OutputText = MakeOutputText(standardOutput, standardError);   // UIスレッドから呼び出していることが前提となっているため、ConfigureAwait(false)は行わない
        // This is the one-second pause; cancelling during it also ends the loop through the catch.
        await Task.Delay(1000, cts.Token).ConfigureAwait(true);
      }
    }
    catch (Exception ex)
    {
      // An exception after cancellation is treated as a normal stop; any other exception is shown
      // as a notification with its message.
      if (!cts.IsCancellationRequested)
      {
        AdditionalNotification = Resources.Message_FailedToReadJobOutput;
        AdditionalNotificationDetail = ex.Message;
      }
    }
    finally
    {
      // The source is disposed and the field cleared if it still holds this source, so later
      // Cancel or Dispose calls through _cts?. find null.
      using (cts)
      {
        if (ReferenceEquals(_cts, cts))
        {
          _cts = null;
        }
      }
    }
  }

  /// <summary>
  /// Appends the new chunks to OutputText and keeps only the last 3000 lines. For example,
  /// OutputText "a\n" with inputs "b" and "" gives "a\nb\n"; splitting that yields "a", "b" and a
  /// trailing empty element, which also counts toward the 3000.
  /// </summary>
  private string MakeOutputText(params string[] texts)
  {
    const int _LinesLimitation = 3000;

    string tmp = "";
    foreach (var text in texts)
    {
      if (!string.IsNullOrEmpty(text))
      {
        // A newline is added only when missing, so each chunk starts on its own line.
        tmp += text + (text.EndsWith('\n') ? "" : "\n");
      }
    }

    var newText = OutputText + tmp;
    if (!string.IsNullOrEmpty(newText))
    {
      var lines = newText.Split('\n');
      // TakeLast drops the oldest lines first.
      newText = string.Join('\n', lines.TakeLast(_LinesLimitation));
    }

    return newText;
  }

  protected override void RefreshStatus()
  {
    var container = Container;
    // CanDelete follows Attached. Start needs an attached job that is not opened, and Stop needs
    // an attached job that is opened. Setting CanStart or CanStop raises CanExecuteChanged for the
    // matching command.
    CanCreate = container.CanCreate;
    CanDelete = container.Attached;
    CanStart = container.Attached && !container.Opened && (!OpenButtonEnabled || !string.IsNullOrEmpty(OpenArguments));
    CanStop = container.Attached && container.Opened && (!CloseButtonEnabled || !string.IsNullOrEmpty(CloseArguments));
  }

  protected override void OnClosedPanel()
  {
    base.OnClosedPanel();
    // Cancelling ends the polling loop when the panel closes.
    _cts?.Cancel();
    _cts?.Dispose();
  }

  partial void OnTypeChanged(string oldValue, string newValue)
  {
    // Edits go straight into the job data, and the old and new values are recorded under the
    // property name for undo.
    _data.Type = newValue;
    AddHistory(nameof(Type), oldValue, newValue);
  }
  partial void OnOptionChanged(string oldValue, string newValue)
  {
    _data.Option = newValue;
    AddHistory(nameof(Option), oldValue, newValue);
  }
  partial void OnTagChanged(string oldValue, string newValue)
  {
    _data.Tag = newValue;
    AddHistory(nameof(Tag), oldValue, newValue);
  }
  /// <summary>
  /// A change to the arguments recomputes whether Start and Stop can run.
  /// </summary>
  partial void OnOpenArgumentsChanged(string value)
  {
    RefreshStatus();
  }
  partial void OnCloseArgumentsChanged(string value)
  {
    RefreshStatus();
  }

  private void ClearNotification()
  {
    AdditionalNotification = string.Empty;
    AdditionalNotificationDetail = string.Empty;
  }

  public void Receive(ObjectDetachedMessage<IORiN3JobData> message)
  {
    this.OnReceived(message.Id, _dispatcherWrapper, () =>
    {
      // Detaching the job stops the polling loop.
      _cts?.Cancel();
      _cts?.Dispose();
    });
  }

  public void Receive(ObjectAttachedMessage<IORiN3JobData> message)
  {
    this.OnReceived(message.Id, _dispatcherWrapper, () =>
    {
      // Reattaching resumes polling, but only if the job is opened.
      if (Container.Attached && Container.Opened)
      {
        ReadAsync();
      }
    });
  }
}
