/*
 * Lets a dialog edit a provider's option set as a list of name/type/value rows and returns the
 * result as one JSON object. On open it looks up the provider config and class schema, seeds the
 * rows from default options or the passed JSON, and records a baseline JSON for Reset. Edits flow
 * back through OnOptionsChanged, which refreshes name candidates and command states. On confirm,
 * TryCreateJson turns the rows into JSON, encrypting schema-marked secret strings with the same
 * key that decrypted them on load.
 */
using System.Collections.ObjectModel;
using System.Text.Json;

using Galvolix.CommonUtilities.Crypto;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.ORiN3s;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using ORiN3.Configurator.ViewModel.ObjectConfiguration.Properties;
using ORiN3.Provider.Config;

using Prism.Common;
using Prism.Services.Dialogs;

using static ORiN3.Configurator.ViewModel.ObjectConfiguration.Properties.Resources;

namespace ORiN3.Configurator.ViewModel.ObjectConfiguration.ViewModels;

internal partial class OptionEditorDialogViewModel : ObservableObject, IDialogAware
{
    private readonly IProviderDataSelector _provider;
    private readonly IORiN3ConfiguratorMessageBoxService _messageBox;
    private readonly ILogger<OptionEditorDialogViewModel> _logger;
    private readonly JsonSerializerOptions _jsonOption = new();
    private readonly List<Option> _providerDefinedSchemas = [new("@Version", new("string"), "1.0.0")];
    /// <summary>
    /// Stays null when the lookup fails or finds nothing, so every later use checks for null first.
    /// </summary>
    private ORiN3ProviderConfig _targetProviderConfig = null!;
    /// <summary>
    /// Key for encrypting and decrypting secret values: the provider's Secret, or the provider id
    /// when no config or secret is found.
    /// </summary>
    private string _secret = string.Empty;
    /// <summary>
    /// Baseline compared by CanReset and restored by Reset.
    /// </summary>
    private string _initialOptionJson = "{}";

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(DeleteCommand))]
    [NotifyCanExecuteChangedFor(nameof(MoveUpCommand))]
    [NotifyCanExecuteChangedFor(nameof(MoveDownCommand))]
    [NotifyPropertyChangedFor(nameof(CanCopy))]
    private OptionData? _selectedOption;

    public OptionEditorDialogViewModel(IProviderDataSelector providerDataSelector, IORiN3ConfiguratorMessageBoxService messageBoxService, ILogger<OptionEditorDialogViewModel> logger)
    {
        _provider = providerDataSelector;
        _messageBox = messageBoxService;
        _logger = logger;
    }

    public string Title => TitleOptionEditor;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(MoveUpCommand))]
    [NotifyCanExecuteChangedFor(nameof(MoveDownCommand))]
    private int _selectedOptionIndex = -1;

    public event Action<IDialogResult>? RequestClose;

    public ObservableCollection<OptionData> Options { get; } = [];

    public IEnumerable<OptionType> OptionTypes { get; } = Enum.GetValues<OptionType>();

    private bool _initialized = false;

    /// <summary>
    /// Caps the list at 50 rows and blocks adding until OnDialogOpened has finished loading.
    /// </summary>
    private bool CanAdd
        => _initialized
        && Options.Count < 50;

    private bool CanDelete
        => SelectedOption is not null;

    private bool CanMoveUp
        => SelectedOption is not null
        && 0 < SelectedOptionIndex;
    /// <summary>
    /// Together with CanMoveUp, this stops Move from going past either end of the list.
    /// </summary>
    private bool CanMoveDown
       => SelectedOption is not null
       && SelectedOptionIndex != Options.Count - 1;

    /// <summary>
    /// Reset is enabled when the current rows cannot be serialized or their JSON differs from the
    /// baseline text.
    /// </summary>
    private bool CanReset
        => _initialized
        && (!TryCreateJson(out string current) || current != _initialOptionJson);

    private bool CanConfirm
        => _initialized
        && !Options.Any(x => x.HasError);

    public bool CanCopy => SelectedOption is not null;

    public bool CanCloseDialog() => true;

    public void OnDialogClosed()
    {
        Options.CollectionChanged -= OnOptionsCollectionChanged;
    }

    /// <summary>
    /// Is async void, so the dialog is already shown while the provider lookup runs, and the
    /// commands stay disabled until _initialized is set.
    /// </summary>
    public async void OnDialogOpened(IDialogParameters parameters)
    {
        var parameter = parameters.GetValue<IEditOptionParameter>(nameof(IEditOptionParameter));
        try
        {
            // The provider lookup is cancelled after 30 seconds; a timeout or error is logged and
            // loading goes on without a schema.
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(30));
            _targetProviderConfig = (await _provider.SingleOrDefaultAsync(parameter.ProviderId, parameter.ProviderVersion, cts.Token).ConfigureAwait(true))!;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to retrieve provider information.");
        }

        _secret = _targetProviderConfig?.Secret ?? parameter.ProviderId;

        if (_targetProviderConfig is not null)
        {
            if (_targetProviderConfig.ClassInfos is not null)
            {
                ClassInfo? classInfo = null!;
                // A class is looked up by id first and by type name only when no id is given;
                // SingleOrDefault gives null when nothing matches.
                if (!string.IsNullOrEmpty(parameter.ClassInfoId))
                {
                    classInfo = _targetProviderConfig.ClassInfos.SingleOrDefault(x => x.Id == parameter.ClassInfoId);
                }
                else if (!string.IsNullOrEmpty(parameter.TypeName))
                {
                    classInfo = _targetProviderConfig.ClassInfos.SingleOrDefault(x => x.TypeName == parameter.TypeName);
                }
                if (classInfo is not null)
                {
                    _providerDefinedSchemas.AddRange(classInfo.Options ?? []);
                    if (parameter.UseDefaultOption)
                    {
                        // Default options come from the combined schema list, and their raw text
                        // becomes the baseline as is.
                        var defaultOption = _targetProviderConfig.GetDefaultOptions(_providerDefinedSchemas.ToArray()!);
                        Options.AddRange(JsonToOptionData(defaultOption));
                        _initialOptionJson = defaultOption;
                    }
                }
            }
        }

        // The passed JSON is used only when defaults produced no rows; its baseline is
        // re-serialized through TryCreateJson so Reset compares output in the same format.
        if (Options.Count == 0 && !string.IsNullOrEmpty(parameter.OptionJson))
        {
            Options.AddRange(JsonToOptionData(parameter.OptionJson));
            if (TryCreateJson(out string current))
            {
                _initialOptionJson = current;
            }
        }

        // Subscribes only after the initial rows are added, then refreshes once by hand so the
        // commands see the loaded state.
        Options.CollectionChanged += OnOptionsCollectionChanged;
        _initialized = true;
        OnOptionsChanged();
    }

    private void OnOptionsCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        OnOptionsChanged();
    }

    [RelayCommand(CanExecute = (nameof(CanConfirm)))]
    private void Confirm()
    {
        // A row whose value cannot be converted to its type fails serialization, so a warning is
        // shown and the dialog stays open.
        if (!TryCreateJson(out string json))
        {
            _ = _messageBox.ShowWarning(Message_InvalidValues);
            return;
        }
        else if (json.Length > 2_000_000)
        {
            _ = _messageBox.ShowWarning(Message_JsonLengthExceeded);
            return;
        }

        if (RequestClose is not null)
        {
            // Returns the JSON under the key nameof(IEditOptionResult) with an OK result.
            RequestClose.Invoke(new DialogResult(ButtonResult.OK, new DialogParameters { { nameof(IEditOptionResult), new EditOptionResult(json) } }));
        }
    }

    [RelayCommand(CanExecute = (nameof(CanAdd)))]
    private void Add()
    {
        // The new row gets the shared schema list and callbacks so that its edits re-run duplicate
        // checks and command refresh.
        var option = new OptionData(CheckExistingOptions) { Schemas = _providerDefinedSchemas, PropertyChangedAction = OnOptionsChanged };
        Options.Add(option);
        UpdateOptionNameCandidates();
        SelectedOption = Options.Last();
    }

    [RelayCommand(CanExecute = (nameof(CanDelete)))]
    private void Delete()
    {
        var targetIndex = Options.IndexOf(SelectedOption!);
        Options.Remove(SelectedOption!);
        if (Options.Any())
        {
            // Keeps a selection at the same position. With three rows, deleting index 2 leaves
            // Count 2 <= 2, so index 1 is selected; deleting index 0 selects the former second
            // row, now index 0.
            SelectedOption = Options.Count <= targetIndex ? Options[targetIndex - 1] : Options[targetIndex];
        }
        UpdateOptionNameCandidates();
        // Re-checks duplicates because removing one of two same-named rows clears the other's
        // error.
        CheckExistingOptions();
    }

    [RelayCommand(CanExecute = (nameof(CanMoveUp)))]
    private void MoveUp()
    {
        // Relies on SelectedOptionIndex matching the selected row; CanMoveUp keeps the index above
        // 0.
        Options.Move(SelectedOptionIndex, SelectedOptionIndex - 1);
    }

    [RelayCommand(CanExecute = nameof(CanMoveDown))]
    private void MoveDown()
    {
        Options.Move(SelectedOptionIndex, SelectedOptionIndex + 1);
    }

    [RelayCommand(CanExecute = (nameof(CanReset)))]
    private void Reset()
    {
        // Restores the baseline rows; the collection events re-run OnOptionsChanged.
        Options.Clear();
        Options.AddRange(JsonToOptionData(_initialOptionJson));
    }

    /// <summary>
    /// Runs on every collection change and, through PropertyChangedAction, on row edits.
    /// </summary>
    private void OnOptionsChanged()
    {
        UpdateOptionNameCandidates();
        AddCommand.NotifyCanExecuteChanged();
        ResetCommand.NotifyCanExecuteChanged();
        ConfirmCommand.NotifyCanExecuteChanged();
    }

    private void CheckExistingOptions()
    {
        foreach (var option in Options)
        {
            // Each row is compared with every other row, so names A, A, B flag both A rows and
            // leave B clear.
            var isDuplicated = Options.Except([option]).Any(x => x.Name == option.Name);
            option.HasErrorName = isDuplicated;
            option.NameErrorMessage = isDuplicated ? MessageAlreadyExistName : string.Empty;
        }
    }

    private IEnumerable<OptionData> JsonToOptionData(string jsonText)
    {
        // The text must be a JSON object. The method is lazy, so rows are built, and errors shown,
        // only as the caller enumerates.
        foreach (var property in JsonSerializer.Deserialize<JsonElement>(jsonText).EnumerateObject())
        {
            var option = _providerDefinedSchemas
                .SingleOrDefault(it => it.Name == property.Name);

            // A property with no matching schema is treated as optional.
            var optional = option is null || option.Optional;
            OptionType type;
            string decryptedValue;
            try
            {
                // Optional rows take their type from the JSON value kind and required rows from
                // the schema rule. An object or array value throws ArgumentException here, which
                // shows an error and skips that property.
                type = optional ? property.Value.ValueKind.ToOptionType() : option!.GetOptionType();
            }
            catch (ArgumentException ex)
            {
                _messageBox.ShowError(string.Format(Message_FailedToReadOptionValue, property.Name), ex);
                continue;
            }
            try
            {
                // Secret values that cannot be decrypted with the current key are reported and the
                // property is skipped.
                decryptedValue = DecryptIf(option, _secret, property.Value.ToString());
            }
            catch (Exception ex)
            {
                _messageBox.ShowError(string.Format(Message_FailedToReadOptionValue, property.Name), ex);
                continue;
            }

            yield return new OptionData(CheckExistingOptions)
            {
                IsRequired = !optional,
                HasSchema = option is not null,
                Schemas = _providerDefinedSchemas,
                Name = property.Name,
                Type = type,
                Value = decryptedValue,
                Description = option.GetComment(),
                PropertyChangedAction = OnOptionsChanged
            };
        }
    }

    private bool TryCreateJson(out string json)
    {
        try
        {
            // Any failure while building the dictionary, including a duplicate String or Integer
            // name, is caught below and reported as false.
            var dic = new Dictionary<string, object>();
            foreach (var optionData in Options)
            {
                switch (optionData.Type)
                {
                    case OptionType.String:
                        // Only String rows go through encryption, using the schema entry with the
                        // same name.
                        string value = EncryptIf(_providerDefinedSchemas.SingleOrDefault(it => it.Name == optionData.Name), _secret, optionData.Value);
                        if (!dic.TryAdd(optionData.Name, value))
                        {
                            throw new InvalidOperationException();
                        }
                        break;
                    case OptionType.Integer:
                        // Integer values are parsed as decimal and written as JSON numbers; text
                        // that will not parse fails the whole conversion.
                        if (decimal.TryParse(optionData.Value, out var intResult))
                        {
                            dic.Add(optionData.Name, intResult);
                        }
                        else
                        {
                            throw new InvalidCastException();
                        }
                        break;
                    case OptionType.Bool:
                        // bool.TryParse accepts "True" and "False", the text that
                        // JsonElement.ToString gives for boolean values on load.
                        if (bool.TryParse(optionData.Value, out var boolResult))
                        {
                            dic.TryAdd(optionData.Name, boolResult);
                        }
                        else
                        {
                            throw new InvalidCastException();
                        }
                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }
            json = JsonSerializer.Serialize(dic, _jsonOption);
            return true;
        }
        catch
        {
            json = string.Empty;
            return false;
        }
    }

    private static string EncryptIf(Option? option, string secret, string value)
    {
        // Encrypts only when the matching schema rule has Secret set; a missing option or rule
        // passes the value through unchanged.
        return option?.Rule?.Secret == true
            ? new DataCrypter(secret, 1000).EncryptString(value)
            : value;
    }

    private static string DecryptIf(Option? option, string secret, string value)
    {
        // Mirrors EncryptIf with the same key and iteration argument, so that values written by
        // Confirm can be read back on load.
        return option?.Rule?.Secret == true
            ? new DataCrypter(secret, 1000).DecryptString(value)
            : value;
    }

    private void UpdateOptionNameCandidates()
    {
        // Each row gets the full list of names in use, its own included.
        var inUseOptionNames = Options.Select(x => x.Name).ToArray();
        foreach (var option in Options)
        {
            option.UpdateOptionNameCandidates(inUseOptionNames);
        }
    }

    /// <summary>
    /// Carries the confirmed JSON back to the dialog caller.
    /// </summary>
    private record EditOptionResult(string JsonString) : IEditOptionResult;
}

/// <summary>
/// Maps JSON value kinds and schema rules onto the editor's three option types.
/// </summary>
internal static class OptionTypeExtensions
{
    public static OptionType ToOptionType(this JsonValueKind type)
    {
        return type switch
        {
            JsonValueKind.String or JsonValueKind.Null => OptionType.String,
            JsonValueKind.Number => OptionType.Integer,
            JsonValueKind.True or JsonValueKind.False => OptionType.Bool,
            _ => throw new ArgumentException(string.Format(Message_InvalidValueType, type))
        };
    }

    public static OptionType GetOptionType(this Option option)
    {
        // With no option or no rule, the type falls back to String.
        if (option?.Rule is null)
        {
            return OptionType.String;
        }
        var branch = new GetOptionTypeBranch();
        // RuleTypeSwitcher calls the branch method for the rule type, and that call sets Result.
        RuleTypeSwitcher.Execute(option.Rule.Type, branch);
        return branch.Result;
    }

    private class GetOptionTypeBranch : IRuleTypeBranch
    {
        public OptionType Result { get; private set; }

        public void CaseOfBool()
        {
            Result = OptionType.Bool;
        }

        public void CaseOfInteger()
        {
            Result = OptionType.Integer;
        }

        public void CaseOfString()
        {
            Result = OptionType.String;
        }
    }
}
