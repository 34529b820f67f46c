/*
 * A dialog view model that edits a string-keyed dictionary as a list of rows, each holding a key,
 * an ORiN3 value type and the value as text. On open, it reads the dictionary from the dialog
 * parameters, turns each entry the serializer accepts into a row, and gives every row a callback
 * into the shared validation pass. Any key, type or value edit, and any add or remove, re-checks
 * every row and refreshes whether Add and Complete can run. Complete turns the rows back into
 * objects, serializes them to JSON text and closes with that text; Cancel closes with empty
 * parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using ORiN3.Configurator.ViewModel.ObjectConfiguration;
using ORiN3.Configurator.ViewModel.ObjectConfiguration.Properties;
using Prism.Common;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.ObjectConfiguration.ViewModels;

public partial class DictionaryEditorDialogViewModel : ObservableObject, IDialogAware
{
    private readonly IORiN3ConfiguratorMessageBoxService messageBoxService;
    private readonly IObjectConfigurationDialogService objectConfigurationDialogService;
    private readonly Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization.IObjectValueSerializer objectValueSerializer;
    private readonly Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization.IObjectValueDeserializer objectValueDeserializer;

    public DictionaryEditorDialogViewModel(
        IORiN3ConfiguratorMessageBoxService messageBoxService,
        IObjectConfigurationDialogService objectConfigurationDialogService,
        Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization.IObjectValueSerializer objectValueSerializer,
        Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization.IObjectValueDeserializer objectValueDeserializer)
    {
        this.messageBoxService = messageBoxService;
        this.objectConfigurationDialogService = objectConfigurationDialogService;
        this.objectValueSerializer = objectValueSerializer;
        this.objectValueDeserializer = objectValueDeserializer;

        // Starts with a no-op handler so the event is not null before the dialog host subscribes.
        RequestClose = _ => { };
        Title = string.Empty;
        KeyValuePairs = [];
        // Lists the public static fields of ORiN3ValueType, sorted by DisplayAttribute.Order, with
        // fields lacking the attribute last through int.MaxValue. The query is lazy, so it is
        // re-run each time the list is enumerated.
        ORiN3ValueTypes = typeof(Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3.ORiN3ValueType)
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .OrderBy(f => f.GetCustomAttribute<DisplayAttribute>()?.Order ?? int.MaxValue)
            .Select(f => (Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3.ORiN3ValueType?)f.GetValue(null) ?? default(Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3.ORiN3ValueType));
    }

    public event Action<IDialogResult> RequestClose;

    /// <summary>
    /// タイトル
    /// </summary>
    public string Title { get; private set; }

    /// <summary>
    /// キーと値
    /// </summary>
    public ObservableCollection<ORiN3KeyValuePair> KeyValuePairs { get; }

    public IEnumerable<Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3.ORiN3ValueType> ORiN3ValueTypes { get; }

    /// <summary>
    /// 選択中キーと値
    /// </summary>
    [NotifyCanExecuteChangedFor(nameof(RemoveCommand))]
    [NotifyPropertyChangedFor(nameof(CanCopy))]
    [ObservableProperty]
    private ORiN3KeyValuePair? _selected;

    private bool CanAdd()
    {
        // Caps the list at 50 rows; OnKeyValuePairsChanged re-evaluates this after every change.
        return KeyValuePairs.Count < 50;
    }

    /// <summary>
    /// キーと値を削除可能かを返します。
    /// </summary>
    private bool CanRemove()
    {
        return Selected is not null;
    }

    /// <summary>
    /// 完了可能かを返します。
    /// </summary>
    private bool CanComplete()
    {
        // Rows start with HasError set to true, so Complete stays disabled until the validation
        // pass has cleared them.
        return !KeyValuePairs.Any(it => it.HasError);
    }

    public bool CanCopy => Selected is not null;

    public bool CanCloseDialog()
    {
        return true;
    }

    public void OnDialogClosed()
    {
        // Detaches the handler that OnDialogOpened attached.
        KeyValuePairs.CollectionChanged -= OnKeyValuePairsCollectionChanged;
    }

    /// <summary>
    /// ダイアログ開始時に呼ばれます。
    /// </summary>
    public void OnDialogOpened(IDialogParameters parameters)
    {
        var parameter = parameters.GetValue<DictionaryEditorDialogParameter>(nameof(DictionaryEditorDialogParameter));
        Title = parameter.Title;
        // The iterator is lazy, so the serializer runs only when AddRange below enumerates it.
        var deserialized = this.DeserializeKeyValuePairs(parameter.Value);
        // Subscribing before AddRange lets the collection change from the loaded rows run
        // validation; otherwise they would keep their initial error flag.
        KeyValuePairs.CollectionChanged += OnKeyValuePairsCollectionChanged;
        KeyValuePairs.AddRange(deserialized.Select(it => new ORiN3KeyValuePair(it.Key, it.ValueType, it.Value, OnKeyValuePairsChanged)));
    }

    /// <summary>
    /// キーと値の CollectionChanged ハンドラです。
    /// </summary>
    private void OnKeyValuePairsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        OnKeyValuePairsChanged();
    }

    private IEnumerable<ORiN3KeyValuePair> DeserializeKeyValuePairs(IDictionary<string, object> dictionary)
    {
        foreach (var keyValue in dictionary)
        {
            // Entries whose value the serializer cannot convert are left out of the editor without
            // notice.
            if (this.objectValueSerializer.TryFromObject(keyValue.Value, out var serialized))
            {
                yield return new ORiN3KeyValuePair(keyValue.Key, serialized.Type, serialized.Value, this.OnKeyValuePairsChanged);
            }
        }
    }

    [RelayCommand(CanExecute = nameof(CanAdd))]
    private void Add()
    {
        this.KeyValuePairs.Add(new ORiN3KeyValuePair(string.Empty, Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3.ORiN3ValueType.String, string.Empty, this.OnKeyValuePairsChanged));
        // Selecting the new row also enables Remove and CanCopy through the generated
        // notifications.
        Selected = KeyValuePairs.Last();
    }

    [RelayCommand(CanExecute = nameof(CanRemove))]
    private void Remove()
    {
        var index = KeyValuePairs.IndexOf(Selected!);
        KeyValuePairs.Remove(Selected!);
        if (KeyValuePairs.Any())
        {
            // Selects the row that moved into the removed slot, or the one before it when the last
            // row went. Example: three rows, remove index 2, two remain, 2 <= 2, so index 1 is
            // selected.
            Selected = KeyValuePairs.Count <= index ? KeyValuePairs[index - 1] : KeyValuePairs[index];
        }
    }

    [RelayCommand]
    private void EditORiN3ObjectArray()
    {
        // Relies on a row being selected, since this command has no CanExecute check.
        if (this.objectConfigurationDialogService.ShowORiN3ObjectArrayEditorDialog(this.Selected!.Value, out var value))
        {
            this.Selected!.Value = value;
        }
    }

    [RelayCommand(CanExecute = nameof(CanComplete))]
    private void Complete()
    {
        // Duplicate keys would make ToDictionary throw, but duplicates set HasError, which keeps
        // Complete disabled.
        var dictionary = this.KeyValuePairs.ToDictionary(it => it.Key, it => this.objectValueDeserializer.ToObject(it.ValueType, it.Value));
        var jsonText = string.Empty;
        // An empty dictionary yields an empty string instead of serialized text.
        if (dictionary.Count > 0)
        {
            jsonText = this.objectValueSerializer.FromObject(dictionary).Value;
        }
        // Text longer than 2,000,000 characters shows a warning and keeps the dialog open.
        if (jsonText.Length > 2000000)
        {
            this.messageBoxService.ShowWarning(Resources.Message_JsonLengthExceeded);
            return;
        }
        // The JSON text is returned under the key "String", which is what nameof(String) evaluates
        // to.
        var dialogParameters = new DialogParameters
        {
            { nameof(String), jsonText }
        };
        this.RequestClose?.Invoke(new DialogResult(ButtonResult.OK, dialogParameters));
    }

    [RelayCommand]
    private void Cancel() => this.RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel, new DialogParameters()));

    private void OnKeyValuePairsChanged()
    {
        foreach (var keyValuePair in this.KeyValuePairs)
        {
            // A row is in error when its key is blank or whitespace, when its key does not occur
            // exactly once (compared with ordinal ==), or when its text does not parse for its
            // value type. Each row is checked against all others, which stays small under the
            // 50-row cap.
            keyValuePair.HasError = string.IsNullOrWhiteSpace(keyValuePair.Key) || this.KeyValuePairs.Count(it => it.Key == keyValuePair.Key) != 1 || this.objectValueDeserializer.TryToObject(keyValuePair.ValueType, keyValuePair.Value, out _) is false;
        }
        // Row count and error flags both feed these commands, so both are refreshed after every
        // pass.
        this.AddCommand.NotifyCanExecuteChanged();
        this.CompleteCommand.NotifyCanExecuteChanged();
    }

    public partial class ORiN3KeyValuePair(string key, Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3.ORiN3ValueType valueType, string value, System.Action onPropertyChanged) : ObservableObject
    {
        /// <summary>
        /// The parent's validation callback, run after each change to key, value type or value.
        /// </summary>
        private readonly System.Action onPropertyChanged = onPropertyChanged;

        /// <summary>
        /// キー
        /// </summary>
        [ObservableProperty]
        private string _key = key;

        /// <summary>
        /// 値の型
        /// </summary>
        [ObservableProperty]
        private Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3.ORiN3ValueType _valueType = valueType;

        /// <summary>
        /// エラーがあるか
        /// </summary>
        [ObservableProperty]
        private bool _hasError = true;

        /// <summary>
        /// 値
        /// </summary>
        private string _value = value;

        /// <summary>
        /// Derived from ValueType; OnValueTypeChanged raises its change notification.
        /// </summary>
        public bool IsORiN3Object => ValueType == Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3.ORiN3ValueType.ObjectArray;

        public bool IsNull => ValueType == Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3.ORiN3ValueType.Null;

        public string Value
        {
            get => _value;
            set
            {
                // While the type is Null, assignments are ignored and the old text is kept.
                if (IsNull)
                    return;
                // The callback runs only when the text actually changed, so setting the same value
                // does not re-run validation.
                if (SetProperty(ref _value, value))
                {
                    onPropertyChanged();
                }
            }
        }

        partial void OnKeyChanged(string value)
        {
            onPropertyChanged();
        }

        partial void OnValueTypeChanged(Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3.ORiN3ValueType value)
        {
            // IsORiN3Object and IsNull depend on ValueType, so bindings to them are told to
            // refresh before validation runs.
            OnPropertyChanged(nameof(IsORiN3Object));
            OnPropertyChanged(nameof(IsNull));
            onPropertyChanged();
        }
    }

    /// <summary>
    /// Passed in the dialog parameters under its type name, which OnDialogOpened uses to read it.
    /// </summary>
    internal record DictionaryEditorDialogParameter(IDictionary<string, object> Value, string Title);
}
