/*
 * Shows the name, id, option and creation time of an attached ORiN3 object, and lets the user edit
 * its tag list and write that list back. Attach and detach messages are handed to OnReceived with
 * the message id and the dispatcher wrapper. On attach, SetProperty fills the fields and reads the
 * tags. On detach, everything is cleared. Each ORiN3Tag holds a callback to Refresh, so any edit
 * to a key, type or value revalidates every tag and re-checks whether SetTags can run. GetTags and
 * SetTags run inside the busy dialog, and an error box is shown when that dialog ends with Abort.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Core.Base;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.Messages;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using Design.ORiN3.Provider.V1.Base;
using Microsoft.Extensions.Configuration;
using ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels.Extensions;
using Prism.Services.Dialogs;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using Microsoft.Extensions.Logging;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels;

public partial class PropertyTabViewModel<T> :
    ObservableRecipientBase,
    IDisposable,
    IORiN3SettingView<T>,
    IRecipient<ObjectAttachedMessage<T>>,
    IRecipient<ObjectDetachedMessage<T>>
    where T : IORiN3ObjectData, IDisplayData
{
    private readonly IORiN3Container<IORiN3Object> _orin3Container;
    private readonly IORiN3ConfiguratorBusyDialogService _busyDialogService;
    private readonly IORiN3ConfiguratorMessageBoxService _messageBoxService;
    private readonly IObjectConfigurationDialogService _objectConfigurationDialogService;
    private readonly IObjectValueSerializer _objectValueSerializer;
    private readonly IObjectValueDeserializer _objectValueDeserializer;
    private readonly IDispatcherWrapper _dispatcherWrapper;
    private readonly ILogger<PropertyTabViewModel<T>> _logger;
    private readonly IAppOptionVault _appOption;
    /// <summary>
    /// Limits only the blocking tag read in SetProperty; GetTags and SetTags rely on the busy
    /// dialog's token instead.
    /// </summary>
    private readonly int _timeoutMilliseconds;

    /// <summary>
    /// Gates all four tag commands; the generated setter raises CanExecuteChanged for each, so
    /// attach and detach enable or disable them together.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AddTagCommand))]
    [NotifyCanExecuteChangedFor(nameof(RemoveTagCommand))]
    [NotifyCanExecuteChangedFor(nameof(GetTagsCommand))]
    [NotifyCanExecuteChangedFor(nameof(SetTagsCommand))]
    protected bool _attached;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(RemoveTagCommand))]
    [NotifyPropertyChangedFor(nameof(CanCopy))]
    private ORiN3Tag? _selectedTag;

    private bool _disposed;

    /// <summary>
    /// Always true; this view model has no separate initialization step.
    /// </summary>
    public bool Initialized => true;

    public bool CanCopy => SelectedTag is not null;

    public IId<T> ORiN3ObjectId { get; }

    [ObservableProperty]
    protected string _name = string.Empty;

    [ObservableProperty]
    protected string _id = string.Empty;

    [ObservableProperty]
    protected string _option = string.Empty;

    [ObservableProperty]
    protected string _createdDatetime = string.Empty;

    public ObservableCollection<ORiN3Tag> Tags { get; } = new();

    public PropertyTabViewModel(
        IMessenger messenger,
        IORiN3Container<IORiN3Object> orin3Container,
        IORiN3ConfiguratorBusyDialogService busyDialogService,
        IObjectConfigurationDialogService objectConfigurationDialogService,
        IObjectValueSerializer objectValueSerializer,
        IObjectValueDeserializer objectValueDeserializer,
        IId<T> id,
        IDispatcherWrapper dispatcherWrapper,
        IORiN3ConfiguratorMessageBoxService messageBoxService,
        IConfiguration configuration,
        ILogger<PropertyTabViewModel<T>> logger,
        IAppOptionVault appOption)
            : base(messenger)
    {
        _orin3Container = orin3Container;
        _busyDialogService = busyDialogService;
        _messageBoxService = messageBoxService;
        _objectConfigurationDialogService = objectConfigurationDialogService;
        _objectValueSerializer = objectValueSerializer;
        _objectValueDeserializer = objectValueDeserializer;
        ORiN3ObjectId = id;
        _dispatcherWrapper = dispatcherWrapper;
        // GetValue<int?> yields null when the key is absent, so the fallback of 300000 ms (five
        // minutes) applies.
        _timeoutMilliseconds = configuration.GetValue<int?>("Application:TimeoutMilliseconds:Default") ?? 300000;
        _logger = logger;
        // Adding or removing tags must re-check the 50-tag limit of AddTag; this handler is
        // removed again in Dispose.
        Tags.CollectionChanged += OnTagsCollectionChanged;
        _appOption = appOption;

        // Fills the fields immediately when the container is already attached at construction
        // time, because the attach message may already have been sent.
        SetProperty();
    }

    /// <summary>
    /// Caps the list at 50 tags; once the 50th is added, OnTagsChanged disables AddTag.
    /// </summary>
    private bool CanAddTag() => Attached && Tags.Count < 50;
    private bool CanRemoveTag() => Attached && SelectedTag is not null;
    private bool CanGetTags() => Attached;
    /// <summary>
    /// SetTags stays disabled while any tag is invalid; Refresh re-raises this check after each
    /// revalidation.
    /// </summary>
    private bool CanSetTags() => Attached && !Tags.Any(it => it.HasError);

    private void OnTagsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        => OnTagsChanged();

    [RelayCommand(CanExecute = nameof(CanAddTag))]
    private void AddTag()
    {
        // Each new tag starts with key "tag", so a second added tag gets a duplicate key, and
        // Refresh flags both until one is renamed.
        Tags.Add(new ORiN3Tag("tag", ORiN3ValueType.String, string.Empty, Refresh, _objectConfigurationDialogService));
        SelectedTag = Tags.Last();
        Refresh();
    }

    [RelayCommand(CanExecute = nameof(CanRemoveTag))]
    private void RemoveTag()
    {
        // Keeps a nearby selection. With A,B,C and B removed (idx 1), C moves to index 1 and
        // becomes selected. With C removed (idx 2), the count drops to 2, so the new last item, B,
        // is selected.
        int idx = Tags.IndexOf(SelectedTag);
        Tags.Remove(SelectedTag);

        if (idx < Tags.Count)
        {
            SelectedTag = Tags[idx];
        }
        else if (Tags.Count > 0)
        {
            SelectedTag = Tags.Last();
        }
        else
        {
            SelectedTag = null;
        }
        Refresh();
    }

    [RelayCommand(CanExecute = nameof(CanGetTags))]
    private void GetTags()
    {
        // ConfigureAwait(true) resumes on the captured context, so UpdateTags changes the bound
        // collection there rather than on a pool thread.
        var result = _busyDialogService.Show(async token =>
        {
            var tags = await GetTagsAsync(token).ConfigureAwait(true);
            UpdateTags(tags);
        });

        if (result.Result == ButtonResult.Abort)
        {
            // On Abort the busy dialog carries the failure as an Exception in its parameters.
            var exception = result.Parameters.GetData<Exception>();
            _messageBoxService.ShowError(Properties.Resources.Message_FailedToGetTags, exception);
        }
    }

    private void UpdateTags(IEnumerable<ORiN3Tag> tags)
    {
        // Replaces the list wholesale; Refresh then runs because every new ORiN3Tag starts with
        // HasError set to true.
        Tags.Clear();
        Tags.AddRange(tags);
        Refresh();
    }

    private async Task<IEnumerable<ORiN3Tag>> GetTagsAsync(CancellationToken token)
    {
        var ret = new List<ORiN3Tag>();

        // ConfigureAwait(false) is enough here, since the loop only fills a local list and touches
        // no bound state.
        await foreach (var x in _orin3Container.GetTagsAsync(token).ConfigureAwait(false))
        {
            ret.Add(new ORiN3Tag(x.Key, x.ValueType, x.Value, Refresh, _objectConfigurationDialogService));
        }
        return ret;
    }

    [RelayCommand(CanExecute = nameof(CanSetTags))]
    private void SetTags()
    {
        var result = _busyDialogService.Show(async token =>
        {
            // The object's tags are replaced rather than merged: every existing key is removed
            // first, then each edited tag is written in list order.
            var keys = await _orin3Container.GetTagKeysAsync(token).ConfigureAwait(true);
            foreach (var key in keys)
            {
                await _orin3Container.RemoveTagAsync(key, token).ConfigureAwait(true);
            }

            foreach (var tag in Tags)
            {
                await _orin3Container.SetTagAsync(tag.Key, tag.ValueType, tag.Value, token).ConfigureAwait(true);
            }
        });

        if (result.Result == ButtonResult.Abort)
        {
            var exception = result.Parameters.GetData<Exception>();
            _messageBoxService.ShowError(Properties.Resources.Message_FailedToSetTags, exception);
        }
    }

    private void Refresh()
    {
        // Only the out target for TryToObject; the converted value is discarded, since only the
        // success flag matters.
        object? obj = default;
        foreach (var tag in Tags)
        {
            // A tag is invalid when its key is blank, when its key appears more than once, or when
            // its value cannot be converted for its type. With keys "a","a","b", the two "a" tags
            // are flagged and "b" is checked only on its value.
            tag.HasError = string.IsNullOrWhiteSpace(tag.Key)
                || Tags.Count(it => it.Key == tag.Key) != 1
                || !_objectValueDeserializer.TryToObject(tag.ValueType, tag.Value, out obj);
        }

        // HasError changes alone do not re-query CanSetTags, so it is notified explicitly.
        SetTagsCommand.NotifyCanExecuteChanged();
    }

    public void Receive(ObjectAttachedMessage<T> message) => this.OnReceived(message.Id, _dispatcherWrapper, OnAttached);
    public void Receive(ObjectDetachedMessage<T> message) => this.OnReceived(message.Id, _dispatcherWrapper, OnDetached);

    private void OnAttached() => SetProperty();

    private void SetProperty()
    {
        if (_orin3Container.Attached)
        {
            // Attached was just checked, so Object is taken as non-null.
            var obj = _orin3Container.Object!;

            Name = obj.Name;
            Id = obj.Id.ToString();
            Option = obj.Option;
            // The stored time is shown in UTC or in local time according to the app option, then
            // formatted with the shared display format.
            CreatedDatetime = (_appOption.CurrentDateTimeKind == AppDateTimeKind.Utc ? obj.CreatedDateTime.ToUniversalTime() : obj.CreatedDateTime.ToLocalTime()).ToString(DisplayFormats.DateTimeFormat);
            // Set before the tag read, so the commands are enabled even when reading the tags
            // fails.
            Attached = true;

            using var cts = new CancellationTokenSource(_timeoutMilliseconds);
            try
            {
                // Blocks the calling thread until the read finishes or the timeout token cancels
                // it; the token source is disposed at the end of this block.
                var tags = GetTagsAsync(cts.Token).Result;
                UpdateTags(tags);
            }
            catch (OperationCanceledException ex)
            {
                // A cancellation is reported with the object's name and id and is also logged; any
                // other failure shows the exception. In both cases the tag list is left as it was.
                _messageBoxService.ShowError(string.Format(Properties.Resources.Message_FailedToGetTagsInSetProperty, Name, Id));

                _logger.LogError(ex, $"In the Property setting, the get of Tags was canceled due to a timeout. [Name = {Name}, Id = {Id}]");
            }
            catch (Exception ex)
            {
                _messageBoxService.ShowError(Properties.Resources.Message_FailedToGetTags, ex);
            }
        }
    }

    private void OnDetached()
    {
        // Resets every displayed field and empties the tags; Attached false disables all four
        // commands.
        Name = string.Empty;
        Id = string.Empty;
        Option = string.Empty;
        CreatedDatetime = string.Empty;
        Attached = false;
        Tags.Clear();
    }

    private void OnTagsChanged()
        => AddTagCommand.NotifyCanExecuteChanged();

    protected virtual void Dispose(bool disposing)
    {
        // Repeated Dispose calls, or a finalizer after Dispose, do nothing.
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            // The handler is detached only on explicit Dispose; the finalizer path leaves managed
            // objects alone.
            if (Tags is not null)
            {
                Tags.CollectionChanged -= OnTagsCollectionChanged;
            }
        }

        _disposed = true;
    }

    ~PropertyTabViewModel()
    {
        Dispose(disposing: false);
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        // Cleanup is done, so the finalizer does not need to run.
        GC.SuppressFinalize(this);
    }

    public partial class ORiN3Tag : ObservableObject, IORiN3Tag
    {
        /// <summary>
        /// Supplied by the owner (Refresh in PropertyTabViewModel) and invoked on every key, type
        /// or value change, so one edit revalidates the whole list, including duplicate keys on
        /// other tags.
        /// </summary>
        private readonly System.Action _onPropertyChanged;
        private readonly IObjectConfigurationDialogService _objectConfigurationDialogService;

        [ObservableProperty]
        private string _key;

        [ObservableProperty]
        private ORiN3ValueType _valueType;

        [ObservableProperty]
        private string _value;

        [ObservableProperty]
        private bool _hasError;

        /// <summary>
        /// Lists the enum members for the type picker; the query is lazy and re-runs the reflection
        /// each time it is enumerated.
        /// </summary>
        public IEnumerable<ORiN3ValueType> ORiN3ValueTypes { get; }

        public bool IsORiN3Object => ValueType == ORiN3ValueType.ObjectArray;

        public bool IsNull => ValueType == ORiN3ValueType.Null;

        public ORiN3Tag(string key, ORiN3ValueType valueType, string value, System.Action onPropertyChanged, IObjectConfigurationDialogService objectConfigurationDialogService)
        {
            _onPropertyChanged = onPropertyChanged;
            _objectConfigurationDialogService = objectConfigurationDialogService;
            _key = key;
            _valueType = valueType;
            _value = value;
            // Stays true until the owner's Refresh evaluates this tag.
            HasError = true;
            // The enum's public static fields are its members. They are ordered by
            // DisplayAttribute.Order, with members lacking the attribute placed last via
            // int.MaxValue.
            ORiN3ValueTypes = typeof(ORiN3ValueType)
                .GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                .OrderBy(f => f.GetCustomAttribute<System.ComponentModel.DataAnnotations.DisplayAttribute>()?.Order ?? int.MaxValue)
                .Select(f => (ORiN3ValueType?)f.GetValue(null) ?? ORiN3ValueType.Unknown);
        }

        [RelayCommand]
        private void EditORiN3ObjectArray()
        {
            // The value changes only when the dialog reports acceptance; the assignment then
            // triggers OnValueChanged and revalidation.
            if (_objectConfigurationDialogService.ShowORiN3ObjectArrayEditorDialog(Value, out var newValue))
            {
                Value = newValue!;
            }
        }

        partial void OnKeyChanged(string value) => _onPropertyChanged();
        /// <summary>
        /// IsORiN3Object and IsNull are derived from ValueType, so their change notifications must
        /// be raised by hand before the owner revalidates.
        /// </summary>
        partial void OnValueTypeChanged(ORiN3ValueType value)
        {
            OnPropertyChanged(nameof(IsORiN3Object));
            OnPropertyChanged(nameof(IsNull));
            _onPropertyChanged();
        }
        partial void OnValueChanged(string value) => _onPropertyChanged();
    }
}
