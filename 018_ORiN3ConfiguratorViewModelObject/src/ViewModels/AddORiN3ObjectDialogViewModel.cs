/*
 * Runs the dialog that adds an ORiN3 object: it lists the object kinds a provider offers under a
 * given parent, lets the user filter and pick one, and returns a newly created object. On open, a
 * background task looks up the provider configuration with a 30-second timeout and builds a
 * "provider defined" tree of choices. A finally step always builds a default tree of empty types,
 * and UI-bound updates from that task go through the dispatcher wrapper. Choosing a tree flattens
 * it into Objects, the search text hides entries through their Visible flag, and choosing an entry
 * fills Name. Add creates the object in the project vault and closes the dialog with it in the
 * result parameters.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using ORiN3.Configurator.ViewResource.Icons;
using Prism.Services.Dialogs;
using System.Threading;
using Design.ORiN3.Configurator.Model.ORiN3s;
using ORiN3.Configurator.ViewModel.ObjectConfiguration.Properties;
using Microsoft.Extensions.Logging;
using System.Linq;
using ORiN3.Provider.Config;
using IDispatcherWrapper = Design.ORiN3.Configurator.IDispatcherWrapper;

#nullable enable

namespace ORiN3.Configurator.ViewModel.ObjectConfiguration.ViewModels;

/// <summary> ORiN3オブジェクト追加ダイアログのビューモデル </summary>
public partial class AddORiN3ObjectDialogViewModel : ObservableObject, IDialogAware
{
    private readonly IProjectsVault _projectsVault;
    private readonly IProviderDataSelector _providerDataSelector;
    private readonly IDispatcherWrapper _dispatcherWrapper;
    private readonly ILogger<AddORiN3ObjectDialogViewModel> _logger;

    /// <summary> コンストラクタ </summary>
    /// <param name="projectsVault"> プロジェクトの保管庫 </param>
    /// <param name="providerDataSelector"> プロバイダーデータセレクター </param>
    /// <param name="dispatcherWrapper"> ディスパッチラッパー </param>
    /// <param name="logger"> ロガー </param>
    public AddORiN3ObjectDialogViewModel(IProjectsVault projectsVault, IProviderDataSelector providerDataSelector, IDispatcherWrapper dispatcherWrapper, ILogger<AddORiN3ObjectDialogViewModel> logger)
    {
        _projectsVault = projectsVault;
        _providerDataSelector = providerDataSelector;
        _dispatcherWrapper = dispatcherWrapper;
        _logger = logger;
        // The generated properties wrap these fields, so the strings start non-null. The default
        // toggle starts enabled, and the load step turns it off only when no provider tree was
        // added.
        _searchText = string.Empty;
        _additionalNotification = string.Empty;
        _additionalNotificationDetail = string.Empty;
        _displayDefaultsEnabled = true;
        _name = string.Empty;
    }

    /// <inheritdoc/>
    public event Action<IDialogResult> RequestClose = (e) => { };

    /// <summary> 追加ボタンが押せるか </summary>
    private bool CanAdd => Selected is not null && !string.IsNullOrWhiteSpace(Name);

    /// <summary> 警告メッセージを表示するか </summary>
    public bool ShowWarnMessage => !Objects.Any(x => x.Visible);

    /// <inheritdoc/>
    public string Title => Properties.Resources.DisplayName_AddObjectDialog;

    /// <summary> オブジェクトのコレクション </summary>
    public ObservableCollection<ObjectCollection> ObjectCollections { get; } = new();

    /// <summary> オブジェクトのコレクション </summary>
    public ObservableCollection<ObjectData> Objects { get; } = new();

    /// <inheritdoc/>
    public bool CanCloseDialog() => true;

    /// <inheritdoc/>
    public void OnDialogClosed()
    {
    }

    /// <inheritdoc/>
    public void OnDialogOpened(IDialogParameters parameters)
    {
        // The caller must pass the parameter record under its own type name as the key, because
        // that is the key read here.
        var parameter = parameters.GetValue<AddORiN3ObjectDialogParameter>(nameof(AddORiN3ObjectDialogParameter));

        _ = IconStore.GetIcon(IconKind.Add);

        // Loading stays true until the ContinueWith continuation clears it after the background
        // task ends, whether the task succeeded or failed.
        Loading = true;

        _ = Task.Run(async () =>
        {
            // The token source is disposed when the lambda ends, and its 30-second limit applies
            // only to the provider lookup.
            using var cts = new CancellationTokenSource();
            try
            {
                cts.CancelAfter(TimeSpan.FromSeconds(30));
                // With ConfigureAwait(false), the rest runs off the UI thread, which is why later
                // changes to bound state are sent through the dispatcher wrapper.
                var providerConfig = await _providerDataSelector.SingleOrDefaultAsync(parameter.ProviderId, parameter.Version, cts.Token).ConfigureAwait(false);
                // If the provider is not found or has no class infos, no provider tree is added,
                // and the finally block then makes the defaults the only tree.
                if (providerConfig?.ClassInfos is not null)
                {
                    // The parent id is the literal "Root" for a root parent. Otherwise it is the
                    // UniqueId of the class whose TypeName equals the requested type.
                    // SingleOrDefault throws if two classes share that name, and the catch block
                    // reports it.
                    var parentId = parameter.ParentIsRoot
                        ? "Root"
                        : providerConfig.ClassInfos.SingleOrDefault(it => it.TypeName == parameter.Type)?.UniqueId;

                    // A non-root type that matches no class gives a null parent, so nothing is
                    // offered from the provider.
                    if (parentId is not null)
                    {
                        // Keeps the classes that list the parent id among their Parents and have
                        // an object type, and turns each into an ObjectData with the provider's
                        // default options. Grouping by object type gives one leaf tree per type.
                        // For example, two variable classes and one module class become two trees,
                        // holding two entries and one. The query is deferred, so each walk of
                        // these trees re-runs it and creates fresh ObjectData instances.
                        var providerDefinedCollections = providerConfig.ClassInfos
                            .Where(it => it.Parents is not null && it.Parents.Contains(parentId) && it.Orin3ObjectType is not null)
                            .Select(it =>
                                new ObjectData(
                                    it.Orin3ObjectType!,
                                    it.ActualDisplayName,
                                    it.GetComment(),
                                    it.TypeName ?? string.Empty,
                                    providerConfig.GetDefaultOptions(it.Options ?? []))
                            )
                            .GroupBy(it => it.ORiN3ObjectType)
                            .Select(it => new ObjectCollection(it.First().ORiN3ObjectType.ToString(), [], it));

                        // The per-type trees are wrapped under a single top-level node that holds
                        // no items of its own.
                        var providerDefinedCollection = new ObjectCollection(Resources.DisplayName_ProviderDefined, providerDefinedCollections, []);
                        _dispatcherWrapper.Invoke(() => ObjectCollections.Add(providerDefinedCollection));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure lands here, including the timeout's cancellation exception and a
                // duplicate type name, and the message is shown as a notification instead of
                // closing the dialog.
                _logger.LogError(ex, "An error occurred while configuring provider information.");
                _dispatcherWrapper.Invoke(() =>
                {
                    AdditionalNotification = Properties.Resources.MessageFailedToGetProviderInfo;
                    AdditionalNotificationDetail = ex.Message;
                });
            }
            finally
            {
                // Always runs, so the default tree exists even after a failure. Every class type
                // becomes an entry with no type string and no option, grouped by object type like
                // the provider entries.
                var defaultCollections = ClassTypeCollection.GetAll().Select(it => new ObjectData(it, ClassTypeToName(it), Properties.Resources.Description_EmptyData, string.Empty, string.Empty))
                    .GroupBy(it => it.ORiN3ObjectType)
                    .Select(it => new ObjectCollection(it.First().ORiN3ObjectType.ToString(), [], it));
                // Assigned before the dispatcher call below, so OnDisplayDefaultsChanged never
                // adds a null tree when DisplayDefaults is set there.
                _defaultCollection = new ObjectCollection(Properties.Resources.DisplayName_Default, defaultCollections, []);

                _dispatcherWrapper.Invoke(() =>
                {
                    // With no provider tree, setting DisplayDefaults adds the default tree through
                    // OnDisplayDefaultsChanged, and disabling the toggle keeps the user from
                    // removing the only tree. This must happen before First(), which throws on an
                    // empty list.
                    if (!ObjectCollections.Any())
                    {
                        DisplayDefaults = true;
                        DisplayDefaultsEnabled = false;
                    }

                    // Setting the tree fills Objects through OnSelectedCollectionChanged, so the
                    // next line finds entries and, through OnSelectedChanged, fills Name.
                    SelectedCollection = ObjectCollections.First();
                    Selected = Objects.FirstOrDefault();
                    // ShowWarnMessage is computed and has no notifier, so its change is raised by
                    // hand.
                    OnPropertyChanged(nameof(ShowWarnMessage));
                });
            }
        }).ContinueWith((e) => Loading = false);

        // Replaces "ORiN3" in the class type name, so "ORiN3Module" is shown as "EmptyModule".
        static string ClassTypeToName(string classType)
            => classType.Replace(nameof(ORiN3), "Empty");
    }

    /// <summary> 表示するオブジェクトをフィルターする </summary>
    /// <param name="value"> 文字列 </param>
    private void FilterObjects(string value)
    {
        // An entry stays visible when the text occurs in its name, description or type, ignoring
        // case. An empty search text matches every entry.
        foreach (var x in Objects)
        {
            x.Visible = x.Name.Contains(value.ToLower(), StringComparison.OrdinalIgnoreCase) ||
                        x.Description.Contains(value.ToLower(), StringComparison.OrdinalIgnoreCase) ||
                        x.Type.Contains(value.ToLower(), StringComparison.OrdinalIgnoreCase);
        }

        // Deferred, so the query reflects the Visible flags just set when it is used below.
        var visibles = Objects.Where(it => it.Visible);

        OnPropertyChanged(nameof(ShowWarnMessage));

        // Keeps the current selection if it is still visible, because it is then the last match.
        // Otherwise the first visible entry is chosen. With none visible, the predicate never
        // runs, so First() is not called and Selected becomes null, which leaves Name unchanged.
        Selected = visibles.LastOrDefault(it => it == visibles.First() || it == Selected);
    }

    /// <summary> コレクションの子孫を取得する </summary>
    /// <param name="value"> コレクション </param>
    /// <returns> 子孫のコレクション </returns>
    private static IEnumerable<ObjectData> GetDescendants(ObjectCollection value)
    {
        // Walks depth first, yielding a tree's own items before those of its children, in order.
        foreach (var item in value.Collection)
        {
            yield return item;
        }

        foreach (var x in value.Children)
        {
            foreach (var s in GetDescendants(x))
            {
                yield return s;
            }
        }
    }

    /// <summary> 検索テキストを完全消去する </summary>
    [RelayCommand] private void ClearSearchText() => SearchText = string.Empty;

    /// <summary> ORiN3オブジェクトを追加する </summary>
    [RelayCommand(CanExecute = nameof(CanAdd))]
    private void Add()
    {
        IORiN3ObjectData objectData;
        // The null-forgiving operator relies on CanAdd. AddCommand re-checks it whenever Selected
        // or Name changes.
        switch (Selected!.ORiN3ObjectType)
        {
            case ORiN3ObjectType.ORiN3Controller:
                {
                    // Each case creates the object through the vault's factory under the typed
                    // name and copies the chosen entry's type string and option onto it.
                    var controllerData = _projectsVault.GetORiN3Objects().CreateController(Name);
                    controllerData.Type = Selected.Type;
                    controllerData.Option = Selected.Option;
                    objectData = controllerData;
                    break;
                }

            case ORiN3ObjectType.ORiN3Module:
                {
                    var moduleData = _projectsVault.GetORiN3Objects().CreateModule(Name);
                    moduleData.Type = Selected.Type;
                    moduleData.Option = Selected.Option;
                    objectData = moduleData;
                    break;
                }

            case ORiN3ObjectType.ORiN3Variable:
                {
                    var variableData = _projectsVault.GetORiN3Objects().CreateVariable(Name);
                    // Only variables get a value type, which is converted from the entry's class
                    // type string.
                    variableData.ValueType = Selected.ValueType;
                    variableData.Type = Selected.Type;
                    variableData.Option = Selected.Option;
                    objectData = variableData;
                    break;
                }

            case ORiN3ObjectType.ORiN3File:
                {
                    var fileData = _projectsVault.GetORiN3Objects().CreateFile(Name);
                    fileData.Type = Selected.Type;
                    fileData.Option = Selected.Option;
                    objectData = fileData;
                    break;
                }

            case ORiN3ObjectType.ORiN3Stream:
                {
                    var streamData = _projectsVault.GetORiN3Objects().CreateStream(Name);
                    streamData.Type = Selected.Type;
                    streamData.Option = Selected.Option;
                    objectData = streamData;
                    break;
                }

            case ORiN3ObjectType.ORiN3Event:
                {
                    var eventData = _projectsVault.GetORiN3Objects().CreateEvent(Name);
                    eventData.Type = Selected.Type;
                    eventData.Option = Selected.Option;
                    objectData = eventData;
                    break;
                }

            case ORiN3ObjectType.ORiN3Job:
                {
                    var jobData = _projectsVault.GetORiN3Objects().CreateJob(Name);
                    jobData.Type = Selected.Type;
                    jobData.Option = Selected.Option;
                    objectData = jobData;
                    break;
                }

            // Any object type outside the seven handled here throws, and the dialog does not
            // close.
            default: throw new NotImplementedException();
        }

        // The caller reads the created object back under the key nameof(IORiN3ObjectData).
        var outputParameters = new DialogParameters
        {
            { nameof(IORiN3ObjectData), objectData },
        };

        // RequestClose starts with a no-op handler, so the dialog can close even if no service has
        // subscribed.
        RequestClose?.Invoke(new DialogResult(ButtonResult.OK, outputParameters));
    }

    /// <summary> 何もせずに閉じる </summary>
    [RelayCommand] private void Cancel() => RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel, new DialogParameters()));

    /// <summary> 検索テキストが変更されたときにオブジェクトをフィルターする </summary>
    /// <param name="value"> 検索テキスト </param>
    partial void OnSearchTextChanged(string value) => FilterObjects(value);

    /// <summary> 選択中のコレクションが変更されたときに表示するオブジェクトを入れ替える </summary>
    /// <param name="value"> 選択中のコレクション </param>
    partial void OnSelectedCollectionChanged(ObjectCollection value)
    {
        // A null selection leaves Objects with its earlier contents.
        if (value is null)
        {
            return;
        }

        Objects.Clear();
        // Because the provider queries are deferred, this builds new entries, and any earlier
        // Visible flags and selection do not carry over.
        Objects.AddRange(GetDescendants(value));
        // Re-applies the current search to the new list, which also picks a visible entry as
        // Selected.
        FilterObjects(SearchText);
    }

    /// <summary> 選択中のオブジェクトが変更されたときに名前を設定する </summary>
    /// <param name="value"> 選択中のオブジェクト </param>
    partial void OnSelectedChanged(ObjectData value)
    {
        // Each new selection overwrites the typed name with the entry's name minus spaces, so "My
        // Module" becomes "MyModule". A null selection keeps the current name.
        Name = value?.Name?.Replace(" ", "") ?? Name;
    }

    /// <summary> 既定値の表示が切り替わったときに既定値のコレクションを追加または削除する </summary>
    /// <param name="value"> 既定値を表示するか </param>
    partial void OnDisplayDefaultsChanged(bool value)
    {
        // Toggling adds or removes the one shared default tree instance, so repeated toggles do
        // not create duplicate trees.
        if (value)
        {
            ObjectCollections.Add(_defaultCollection);
            return;
        }

        ObjectCollections.Remove(_defaultCollection);
    }

    /// <summary> ページの追加情報テキスト </summary>
    [ObservableProperty]
    private string _additionalNotification;

    /// <summary> ページの追加情報テキスト詳細 </summary>
    [ObservableProperty]
    private string _additionalNotificationDetail;

    /// <summary> 選択中のコレクション </summary>
    [ObservableProperty]
    private ObjectCollection _selectedCollection;

    /// <summary> 選択中のオブジェクト </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AddCommand))]
    private ObjectData _selected;

    /// <summary> 読み込み中か </summary>
    [ObservableProperty]
    private bool _loading;

    /// <summary> 既定値を表示する </summary>
    [ObservableProperty]
    private bool _displayDefaults;

    /// <summary> 既定値の表示を許可する </summary>
    [ObservableProperty]
    private bool _displayDefaultsEnabled;

    /// <summary> 名前のテキストボックス </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AddCommand))]
    private string _name;

    /// <summary> 検索テキスト </summary>
    [ObservableProperty]
    private string _searchText;

    /// <summary> 既定値のコレクション </summary>
    [NotNull] private ObjectCollection? _defaultCollection;

    /// <summary> オブジェクトのコレクション </summary>
    public partial class ObjectCollection : ObservableRecipient
    {
        /// <summary> 名前 </summary>
        private readonly string _name;

        /// <summary> 子要素 </summary>
        private readonly IEnumerable<ObjectCollection> _children;

        /// <summary> コレクション </summary>
        private readonly IEnumerable<ObjectData> _collection;

        /// <summary> コンストラクタ </summary>
        /// <param name="name"> 名前 </param>
        /// <param name="children"> 子要素 </param>
        /// <param name="collection"> コレクション </param>
        public ObjectCollection(string name, IEnumerable<ObjectCollection> children, IEnumerable<ObjectData> collection)
        {
            _name = name;
            _children = children;
            _collection = collection;
            // Trees start visible.
            _visible = true;
        }

        /// <summary> 名前 </summary>
        public string Name => _name;

        /// <summary> 子要素 </summary>
        public IEnumerable<ObjectCollection> Children => _children;

        /// <summary> コレクション </summary>
        public IEnumerable<ObjectData> Collection => _collection;

        /// <summary> 表示状態 </summary>
        [ObservableProperty] private bool _visible;

        /// <inheritdoc/>
        public override string ToString() => Name;
    }

    /// <summary> ORiN3オブジェクトの追加ダイアログに表示するデータ </summary>
    public partial class ObjectData : ObservableRecipient
    {
        /// <summary> クラスの種類 </summary>
        private readonly string _classType;

        /// <summary> オプション </summary>
        private readonly string _option;

        /// <summary> コンストラクタ </summary>
        /// <param name="classType"> クラスの種類 </param>
        /// <param name="name"> 既定の名前 </param>
        /// <param name="description"> 説明 </param>
        /// <param name="type"> 型 </param>
        /// <param name="option"> オプション </param>
        public ObjectData(string classType, string name, string description, string type, string option)
        {
            // The class type is kept as a raw string and converted each time ORiN3ObjectType or
            // ValueType is read, so Icon and Add see the same conversion.
            _classType = classType;
            // Entries start visible until FilterObjects runs.
            _visible = true;
            _name = name;
            _description = description;
            _type = type;
            _option = option;
        }

        /// <summary> ORiN3オブジェクトの種類 </summary>
        public ORiN3ObjectType ORiN3ObjectType => ClassTypeConverter.ToORiN3ObjectType(_classType);

        /// <summary> ORiN3 Variableの値の種類 </summary>
        public ORiN3VariableValueType ValueType => ClassTypeConverter.ToORiN3VariableValueType(_classType);

        /// <summary> アイコン </summary>
        public ImageSource Icon => ORiN3ObjectType switch
        {
            ORiN3ObjectType.ORiN3Controller => IconStore.GetIcon(IconKind.Controller),
            ORiN3ObjectType.ORiN3Module => IconStore.GetIcon(IconKind.Module),
            ORiN3ObjectType.ORiN3Variable => IconStore.GetIcon(IconKind.Variable),
            ORiN3ObjectType.ORiN3File => IconStore.GetIcon(IconKind.File),
            ORiN3ObjectType.ORiN3Stream => IconStore.GetIcon(IconKind.Stream),
            ORiN3ObjectType.ORiN3Event => IconStore.GetIcon(IconKind.Event),
            ORiN3ObjectType.ORiN3Job => IconStore.GetIcon(IconKind.Job),
            _ => throw new NotImplementedException()
        };

        /// <summary> オプション </summary>
        public string Option => _option;

        /// <summary> 表示状態 </summary>
        [ObservableProperty] private bool _visible;

        /// <summary> 名前 </summary>
        [ObservableProperty] private string _name;

        /// <summary> 説明 </summary>
        [ObservableProperty] public string _description;

        /// <summary> 型 </summary>
        [ObservableProperty] public string _type;
    }

    /// <summary> ORiN3オブジェクトの追加パラメータ </summary>
    /// <param name="ProviderId"> プロバイダーのID </param>
    /// <param name="Version"> プロバイダーのバージョン </param>
    /// <param name="ParentIsRoot"> 親がルートか </param>
    /// <param name="Type"> ORiN3オブジェクトの型 </param>
    public record AddORiN3ObjectDialogParameter(string ProviderId, string Version, bool ParentIsRoot, string Type = "");
}
