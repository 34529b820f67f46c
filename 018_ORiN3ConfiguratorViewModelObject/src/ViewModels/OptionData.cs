/*
 * Holds the editable state of one option row: its name, type, value, description and validation
 * errors. Setting the name looks up the matching schema entry to fill in type and description,
 * then re-runs value validation. Changing the value or type checks the value against the type and
 * any schema rule. Two callbacks from the owner are involved: one runs whenever the name becomes
 * non-blank, and PropertyChangedAction runs after edits. A flag keeps a name change from raising
 * PropertyChangedAction twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using ORiN3.Configurator.ViewModel.ObjectConfiguration.Properties;
using ORiN3.Provider.Config;

namespace ORiN3.Configurator.ViewModel.ObjectConfiguration.ViewModels;

internal partial class OptionData : ObservableObject
{
    private readonly Action _checkExistingOptions;

    [ObservableProperty]
    private bool _hasSchema;

    [ObservableProperty]
    private string _name;

    [ObservableProperty]
    private OptionType _type;

    [ObservableProperty]
    private string _value;

    [ObservableProperty]
    private string _description;

    [ObservableProperty]
    private bool _hasErrorName;

    [ObservableProperty]
    private string _nameErrorMessage;

    [ObservableProperty]
    private bool _hasErrorValue;

    [ObservableProperty]
    private string _valueErrorMessage;

    /// <summary>
    /// Set by every OnValueChanged run and cleared at the end of OnNameChanged, so OnNameChanged
    /// can tell whether validation already raised PropertyChangedAction.
    /// </summary>
    private bool _invokedPropertyChanged;

    public OptionData(Action checkExistingOptions)
    {
        _checkExistingOptions = checkExistingOptions;
        Schemas = Array.Empty<Option>();
        OptionNameCandidates = Array.Empty<string>();
        _name = string.Empty;
        _value = string.Empty;
        _description = string.Empty;
        // A new row has an empty name, so it starts in the same error state OnNameChanged sets for
        // a blank name.
        _hasErrorName = true;
        _nameErrorMessage = Resources.MessageValidName;
        _valueErrorMessage = string.Empty;
    }

    public bool IsRequired { get; set; }

    public IEnumerable<Option> Schemas { get; init; }

    public string[] OptionNameCandidates { get; private set; }

    public Action? PropertyChangedAction { get; set; }

    public bool HasError => HasErrorName || HasErrorValue;


    partial void OnNameChanged(string value)
    {
        if (string.IsNullOrWhiteSpace(Name))
        {
            HasErrorName = true;
            NameErrorMessage = Resources.MessageValidName;
        }
        else
        {
            HasErrorName = false;
            NameErrorMessage = string.Empty;
            _checkExistingOptions();
            OnValueChanged(Value);
        }

        // SingleOrDefault throws if two schema entries share this name.
        var schema = Schemas.SingleOrDefault(x => x.Name == Name);
        if (schema != null)
        {
            // The generated setter only calls OnTypeChanged, and so re-validates, when the type
            // actually differs.
            Type = schema.GetOptionType();
            Description = schema.GetComment();
            HasSchema = true;
        }
        else
        {
            Description = string.Empty;
            HasSchema = false;
            // No schema rule applies now, so the value is re-checked against the type alone.
            OnValueChanged(Value);
        }

        // OptionValue 変更の通知で PropertyChangedAction を呼び出しているため、 OnValueChanged で呼び出し済みの場合はスルー
        if (_invokedPropertyChanged is false)
        {
            PropertyChangedAction?.Invoke();
        }

        // Reset so a later name change is not wrongly treated as already notified.
        _invokedPropertyChanged = false;
    }

    /// <summary>
    /// Returns true when the value is invalid, with message set. It returns false with an empty
    /// message otherwise.
    /// </summary>
    bool ValidateOptionValue(out string message)
    {
        var result = false;
        message = string.Empty;

        switch (Type)
        {
            case OptionType.Integer:
                // Parsing as decimal rejects fractions by scale: "12" has scale 0 and passes,
                // while "12.5" and "12.0" have scale 1 and fail.
                if (decimal.TryParse(Value, out var number) is false || number.Scale != 0)
                {
                    result = true;
                    message = Resources.MessageMismatchType;
                }
                break;
            case OptionType.Bool:
                if (bool.TryParse(Value, out var _) is false)
                {
                    result = true;
                    message = Resources.MessageMismatchType;
                }
                break;
            default:
                break;
        }
        // A type mismatch returns early so its message is not overwritten by the rule check.
        if (result)
        {
            return result;
        }

        var schema = Schemas.SingleOrDefault(x => x.Name == Name);
        if (schema is not null && schema.Rule is not null)
        {
            var validateResult = ORiN3ProviderConfigValidator.Validate(Value, schema.Rule);
            result = validateResult != ORiN3ProviderConfigValidationResult.Valid;

            message = validateResult switch
            {
                ORiN3ProviderConfigValidationResult.InvalidPattern => string.Format(Resources.MessageMismatchRule, schema.Rule!.Pattern),
                ORiN3ProviderConfigValidationResult.InvalidType => Resources.MessageMismatchType,
                ORiN3ProviderConfigValidationResult.TooSmall => string.Format(Resources.MessageTooSmall, schema.Rule!.Minimum),
                ORiN3ProviderConfigValidationResult.TooBig => string.Format(Resources.MessageTooBig, schema.Rule!.Maximum),
                ORiN3ProviderConfigValidationResult.Valid => string.Empty,
                _ => string.Empty,
            };
        }
        return result;
    }


    public void UpdateOptionNameCandidates(string[] names)
    {
        // Keeps schema names not used by other options, plus this row's own name so it stays
        // selectable. With schemas A, B, C, names {A, B} and Name A, the result is A, C.
        this.OptionNameCandidates = this.Schemas
                                    .Where(x => x.Name == Name || !names.Contains(x.Name))
                                    .Where(x => string.IsNullOrEmpty(x.Name) is false)
                                    .Select(x => x.Name)
                                    .ToArray();
        // OptionNameCandidates is not an observable field, so the change is announced by hand.
        base.OnPropertyChanged(nameof(OptionNameCandidates));
    }

    partial void OnTypeChanged(OptionType value)
    {
        // The same text may be valid under one type and not another, so it is re-checked.
        OnValueChanged(Value);
    }

    partial void OnValueChanged(string value)
    {
        try
        {
            var result = ValidateOptionValue(out var message);
            HasErrorValue = result;
            ValueErrorMessage = message;

            PropertyChangedAction?.Invoke();
        }
        finally
        {
            // Runs in finally so the flag is set even if validation or the callback throws.
            _invokedPropertyChanged = true;
        }
    }
}
