/*
 * Backs a Prism dialog for adding or editing one authority rule. OnDialogOpened reads the rule,
 * condition sources and provider configs from the dialog parameters, fills the pick lists and,
 * when editing, loads the condition and target rows. Relay commands add and remove rows, and each
 * add command is disabled once its list holds ten rows. Confirm checks conditions and then
 * targets, stops at the first problem with a warning and that row selected, and otherwise builds a
 * new AuthData that it returns through RequestClose with OK. Nested row view models and small
 * display classes hold each row's choices.
 */
using System.Collections.ObjectModel;
using Galvolix.Auth.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Design.ORiN3.Common;
using Design.ORiN3.Configurator;
using Design.ORiN3.RemoteEngine.Internal.V1;
using ActionType = Design.ORiN3.RemoteEngine.Internal.V1.ActionType;
using ORiN3.Configurator.ViewModel.AdvancedSetting.Properties;
using ORiN3.Provider.Config;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.AdvancedSetting.ViewModels;

internal partial class AuthorityEditDialogViewModel
  : ObservableObject, IDialogAware
{
  private readonly IORiN3ConfiguratorMessageBoxService _messageBoxService;
  private IEnumerable<IAuthConditionSource> _conditionSources;
  private IEnumerable<ORiN3ProviderConfig> _providerConfigs;
  /// <summary>
  /// Id and name are copied from the edited AuthData into the result unchanged; for a new rule they
  /// stay empty.
  /// </summary>
  private string _id;
  private string _name;

  [ObservableProperty]
  private ActionType _actionType;

  [ObservableProperty]
  private AuthorityTargetType _targetType;

  [ObservableProperty]
  private string _comment;

  [ObservableProperty]
  [NotifyCanExecuteChangedFor(nameof(RemoveConditionCommand))]
  private ConditionItemViewModel? _selectedCondition;

  [ObservableProperty]
  [NotifyCanExecuteChangedFor(nameof(RemoveTargetCommand))]
  private TargetItemViewModel? _selectedTarget;

  [ObservableProperty]
  private bool _canSelectTarget;

  public AuthorityEditDialogViewModel(IORiN3ConfiguratorMessageBoxService messageBoxService)
  {
    this._messageBoxService = messageBoxService;
    this.Title = string.Empty;

    this._conditionSources = [];
    this._providerConfigs = [];

    this._id = string.Empty;
    this._name = string.Empty;
    this._targetType = AuthorityTargetType.PROVIDERS_ALL;
    this._comment = string.Empty;

    this.Conditions = [];
    this.Targets = [];

    this.AvailableConditions = [];
    this.AvailableProviders = [];
  }

  public event Action<IDialogResult>? RequestClose;

  public string Title { get; set; }

  public ObservableCollection<ConditionItemViewModel> Conditions { get; }

  public ObservableCollection<TargetItemViewModel> Targets { get; }

  public ObservableCollection<ConditionSource> AvailableConditions { get; }

  public ObservableCollection<ProviderInfo> AvailableProviders { get; }

  /// <summary>
  /// ObservableCollection changes do not re-query these guards, so the add and remove methods call
  /// NotifyCanExecuteChanged themselves after changing a list.
  /// </summary>
  private bool CanAddCondition => this.Conditions.Count < 10;

  private bool CanRemoveCondition => this.SelectedCondition is not null;

  private bool CanAddTarget => this.Targets.Count < 10;

  private bool CanRemoveTarget => this.SelectedTarget is not null;

  public void OnDialogOpened(IDialogParameters parameters)
  {
    // A null AuthData means a new rule is being added: it selects the title prefix and skips
    // loading the existing fields and rows.
    var data = parameters.GetValue<AuthData?>(nameof(AuthData));
    this.CanSelectTarget = parameters.GetValue<bool>(nameof(this.CanSelectTarget));

    this._conditionSources = parameters.GetValue<IEnumerable<IAuthConditionSource>>("ConditionSources")
      ?? [];
    this._providerConfigs = parameters.GetValue<IEnumerable<ORiN3ProviderConfig>>(nameof(ORiN3ProviderConfig))
      ?? [];

    var prefix = data is null
      ? Resources.DisplayName_Add
      : Resources.DisplayName_Edit;
    prefix += " - ";
    this.Title = prefix + parameters.GetValue<string>("DisplayName");

    // Each source name must parse as an AuthConditionName, or Enum.Parse throws; the shown label
    // is the "default" entry of that name's display-name lookup.
    this.AvailableConditions.AddRange(this._conditionSources.Select(x => new ConditionSource()
    {
      Value = x.Name,
      DisplayName = AuthConditionNameExtensions.GetDisplayName(Enum.Parse<AuthConditionName>(x.Name))["default"],
    }));

    // DistinctBy keeps the first config for each UniqueId, so several configs sharing an id yield
    // one selectable provider.
    this.AvailableProviders.AddRange(this._providerConfigs.DistinctBy(static x => x.UniqueId).Select(x => new ProviderInfo()
    {
      DisplayName = x.ActualProviderName,
      UniqueId = x.UniqueId,
    }));

    if (data is not null)
    {
      this._id = data.Id;
      this._name = data.Name;
      this.ActionType = data.ActionType;
      this.TargetType = data.TargetType;
      this.Comment = data.Comment;

      // Name is set before SelectedType in the initializer, so the stored type overwrites the
      // first-type default that OnNameChanged applies. A stored name with no matching available
      // condition leaves Name null, which CheckConditions later rejects.
      this.Conditions.AddRange(data.Conditions.Select(x => new ConditionItemViewModel(this._conditionSources)
      {
        Name = this.AvailableConditions.SingleOrDefault(c => c.Value == x.Name),
        SelectedType = x.Type,
        Value = x.Value,
      }));

      // Only PROVIDERS rules have target rows to load. A stored id with no known provider gets a
      // ProviderInfo holding the id as DisplayName and an empty UniqueId, which CheckTargets
      // reports as an unknown provider.
      switch (this.TargetType)
      {
        case AuthorityTargetType.PROVIDERS:
          this.Targets.AddRange(data.Targets.Select(x => new AuthorityEditDialogViewModel.TargetItemViewModel()
          {
            SelectedProvider = this.AvailableProviders.SingleOrDefault(provider => provider.UniqueId == x.Name) ?? new()
            {
              DisplayName = x.Name
            }
          }));
          break;
      }
    }

    this.AddConditionCommand.NotifyCanExecuteChanged();
  }

  public bool CanCloseDialog() => true;

  public void OnDialogClosed()
  {
  }

  [RelayCommand]
  private void Confirm()
  {
    // Short-circuit evaluation means targets are checked only after every condition passes, so at
    // most one warning is shown per attempt.
    if (!this.CheckConditions() || !this.CheckTargets())
      return;

    var authData = new AuthData
    {
      Id = this._id,
      Name = this._name,
      ActionType = this.ActionType,
      TargetType = this.TargetType,
      Comment = this.Comment,
    };

    // The empty-string fallbacks only matter for rows that passed validation with a null type,
    // since a missing name has already been rejected.
    authData.Conditions.AddRange(this.Conditions.Select(x => new AuthConditionData(
      x.Name?.Value ?? string.Empty,
      x.SelectedType ?? string.Empty,
      x.Value)));

    // PROVIDERS writes one target per chosen provider id, PROVIDERS_ALL writes a single target
    // with an empty name, and any other type writes no targets.
    switch (this.TargetType)
    {
      case AuthorityTargetType.PROVIDERS:
        authData.Targets.AddRange(this.Targets
          .Where(x => !string.IsNullOrEmpty(x.SelectedProvider?.UniqueId))
          .Select(x => new AuthTargetData(x.SelectedProvider!.UniqueId, AuthorityTargetType.PROVIDERS.ToString())));
        break;
      case AuthorityTargetType.PROVIDERS_ALL:
        authData.Targets.Add(new(string.Empty, AuthorityTargetType.PROVIDERS_ALL.ToString()));
        break;
    }

    var parameters = new DialogParameters
    {
      { nameof(AuthData), authData }
    };

    this.RequestClose?.Invoke(new DialogResult(ButtonResult.OK, parameters));
  }

  [RelayCommand(CanExecute = nameof(CanAddCondition))]
  private void AddCondition()
  {
    // The new row starts on the first available condition; setting Name runs OnNameChanged, which
    // fills its types and picks the first one.
    this.Conditions.Add(new(this._conditionSources)
    {
      Name = this.AvailableConditions.First(),
    });
    this.SelectedCondition = this.Conditions.Last();
    this.AddConditionCommand.NotifyCanExecuteChanged();
  }

  [RelayCommand(CanExecute = nameof(CanRemoveCondition))]
  private void RemoveCondition()
  {
    var i = this.Conditions.IndexOf(this.SelectedCondition!);
    this.Conditions.Remove(this.SelectedCondition!);
    this.AddConditionCommand.NotifyCanExecuteChanged();

    if (this.Conditions.Any())
    {
      // Selection stays near the removed row. Removing index 2 of three leaves Count 2 <= 2, so
      // index 1 is selected; removing index 1 of three selects the row that moved into index 1.
      this.SelectedCondition = this.Conditions.Count <= i
        ? this.Conditions[i - 1] : this.Conditions[i];
    }
  }

  [RelayCommand(CanExecute = nameof(CanAddTarget))]
  private void AddTarget()
  {
    this.Targets.Add(new());
    this.SelectedTarget = this.Targets.Last();
    this.AddTargetCommand.NotifyCanExecuteChanged();
  }

  [RelayCommand(CanExecute = nameof(CanRemoveTarget))]
  private void RemoveTarget()
  {
    var i = this.Targets.IndexOf(this.SelectedTarget!);
    this.Targets.Remove(this.SelectedTarget!);
    this.AddTargetCommand.NotifyCanExecuteChanged();

    if (this.Targets.Any())
    {
      this.SelectedTarget = this.Targets.Count <= i
        ? this.Targets[i - 1] : this.Targets[i];
    }
  }

  private bool CheckConditions()
  {
    // The key pairs the condition name with its value; the type is not part of it, so the same
    // name and value under two types count as duplicates.
    var conditions = new HashSet<(string?, string)>();

    foreach (var c in this.Conditions)
    {
      var key = (c.Name?.Value, c.Value);
      var message = string.Empty;

      // A value is required only for the ModeId, ProviderId and ControllerId types. Later checks
      // overwrite the message, so a duplicate outranks a missing name, which outranks an empty
      // value.
      if (c.SelectedType == ConditionType.ModeId.ToString()
          || c.SelectedType == ConditionType.ProviderId.ToString()
          || c.SelectedType == ConditionType.ControllerId.ToString())
        if (string.IsNullOrWhiteSpace(c.Value))
          message = Resources.Message_ConditionValueEmpty;

      if (string.IsNullOrWhiteSpace(key.Item1))
        message = Resources.Message_ConditionsNotSelected;

      if (conditions.Contains(key))
        message = Resources.Message_ConditionDuplicated;

      if (!string.IsNullOrEmpty(message))
      {
        this.SelectedCondition = c;
        this._messageBoxService.ShowWarning(message);
        return false;
      }

      // A key is recorded only after its row passes, so a duplicate is reported on its second
      // occurrence.
      conditions.Add(key);
    }

    return true;
  }

  private bool CheckTargets()
  {
    var targets = new HashSet<string>();
    var errorMessage = string.Empty;

    // Only the PROVIDERS type is validated; any other target type passes with no checks.
    if (this.TargetType == AuthorityTargetType.PROVIDERS)
    {
      if (this.Targets.Count == 0)
      {
        errorMessage = Resources.Message_TargetNoSelected;
      }
      else
      {
        foreach (var target in this.Targets)
        {
          var provider = target.SelectedProvider;

          // Checks run in order: nothing chosen, provider without an id, then a repeated id. A
          // non-empty DisplayName also means provider is not null for the later checks.
          if (string.IsNullOrEmpty(provider?.DisplayName))
          {
            errorMessage = Resources.Message_TargetNoSelected;
            this.SelectedTarget = target;
            break;
          }

          if (string.IsNullOrEmpty(provider.UniqueId))
          {
            errorMessage = Resources.Message_UnknownProvider;
            this.SelectedTarget = target;
            break;
          }

          if (targets.Contains(provider.UniqueId))
          {
            errorMessage = Resources.Message_TargetDuplicated;
            this.SelectedTarget = target;
            break;
          }

          targets.Add(provider.UniqueId);
        }
      }

      if (!string.IsNullOrEmpty(errorMessage))
      {
        this._messageBoxService.ShowWarning(errorMessage);

        return false;
      }
    }

    return true;
  }

  internal partial class ConditionItemViewModel
    : ObservableObject
  {
    private IEnumerable<IAuthConditionSource> _conditionSources;

    [ObservableProperty]
    private AuthorityEditDialogViewModel.ConditionSource? _name;

    [ObservableProperty]
    private string? _selectedType;

    [ObservableProperty]
    private string _value;

    [ObservableProperty]
    private string[] _types;

    public ConditionItemViewModel(IEnumerable<IAuthConditionSource> conditionSources)
    {
      this._conditionSources = conditionSources;
      this._value = string.Empty;
      this._types = [];
    }

    partial void OnNameChanged(AuthorityEditDialogViewModel.ConditionSource? value)
    {
      // SingleOrDefault throws if two sources share a name. When no source matches, Types becomes
      // empty and SelectedType becomes null.
      var source = this._conditionSources.SingleOrDefault(x => x.Name == value?.Value);
      this.Types = source is null ? [] : source.Types.Select(x => x.ToString()).ToArray();
      this.SelectedType = this.Types.FirstOrDefault();
    }
  }

  internal partial class TargetItemViewModel : ObservableObject
  {
    [ObservableProperty]
    private ProviderInfo? _selectedProvider;

    [ObservableProperty]
    private string _name = string.Empty;

    public TargetItemViewModel()
    {
    }

    /// <summary>
    /// Clearing the selection keeps the previous Name rather than blanking it.
    /// </summary>
    partial void OnSelectedProviderChanged(ProviderInfo? value)
    {
      if (value is null)
      {
        return;
      }

      this.Name = value.ToString();
    }
  }

  internal class ProviderInfo
  {
    public string DisplayName { get; set; } = string.Empty;

    public string UniqueId { get; set; } = string.Empty;

    /// <summary>
    /// DisplayName "Robot" with UniqueId "r1" gives "Robot (r1)"; with an empty UniqueId the result
    /// is just "Robot".
    /// </summary>
    public override string ToString()
    {
      var name = this.DisplayName;
      if (!string.IsNullOrEmpty(this.UniqueId))
        name += $" ({this.UniqueId})";
      return name;
    }
  }

  internal class ConditionSource
  {
    public string DisplayName { get; set; } = string.Empty;

    public string Value { get; set; } = string.Empty;

    /// <summary>
    /// Value is shown only when DisplayName has been set to null; an empty DisplayName is returned
    /// as is.
    /// </summary>
    public override string ToString() => this.DisplayName ?? this.Value;
  }
}
