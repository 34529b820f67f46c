/*
 * Opens the configurator's modal dialogs for adding providers and objects and for editing tags,
 * arguments, JSON objects and options, then reports whether the user confirmed and what the dialog
 * returned. Every dialog goes through Prism's IDialogService.ShowDialog with the "ModalWindow"
 * window name. A callback copies the button result and a named return parameter into locals, which
 * the method reads once ShowDialog returns. The add-object overloads look up the parent in
 * IProjectsVault to build the dialog parameter. The text editors first check the incoming string
 * with IObjectValueDeserializer and, when it does not parse, ask whether to continue with empty
 * content.
 */
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Configurator.ViewModel;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using ORiN3.Configurator.ViewModel.ObjectConfiguration.Properties;
using ORiN3.Configurator.ViewModel.ObjectConfiguration.ViewModels;
using Prism.Services.Dialogs;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace ORiN3.Configurator.ViewModel.ObjectConfiguration;

internal class ObjectConfigurationDialogService : IObjectConfigurationDialogService
{
    private readonly IProjectsVault _projectsVault;
    private readonly IDialogService _dialogService;
    private readonly IORiN3ConfiguratorMessageBoxService _messageBoxService;
    private readonly IObjectValueDeserializer _objectValueDeserializer;
    /// <summary>
    /// Upper bound on keys taken from an existing tag or argument string before the dictionary
    /// editor opens: 50 keys pass, and 51 are rejected with a warning.
    /// </summary>
    private static readonly int _maxKeyValuePairsListSize = 50;

    /// <summary>
    /// Dependencies are stored as given, and apart from the static limit the service keeps no other
    /// state, so each dialog call is independent of the others.
    /// </summary>
    public ObjectConfigurationDialogService(IProjectsVault projectsVault, IDialogService dialogService, IORiN3ConfiguratorMessageBoxService messageBoxService, IObjectValueDeserializer objectValueDeserializer)
    {
        _projectsVault = projectsVault;
        _dialogService = dialogService;
        _messageBoxService = messageBoxService;
        _objectValueDeserializer = objectValueDeserializer;
    }

    /// <summary>
    /// Opens the add-provider dialog with no input. The return value is true only for an OK result,
    /// while the object is read from the result parameters under "IORiN3RootObjectData" whichever
    /// button closed the dialog.
    /// </summary>
    public bool ShowAddORiN3ProviderDialog([NotNullWhen(true)] out IORiN3RootObjectData? result)
    {
        var isConfirmed = false;
        IORiN3RootObjectData? resultORiN3Object = null;
        _dialogService.ShowDialog(
            nameof(DialogNames.AddORiN3ProviderDialog),
            new DialogParameters(),
            dialogResult =>
            {
                // The callback runs when the dialog closes. Because the window is shown modally,
                // ShowDialog returns only after that, so the locals read below are already set.
                isConfirmed = dialogResult.Result == ButtonResult.OK;
                resultORiN3Object = dialogResult.Parameters.GetValue<IORiN3RootObjectData>(nameof(IORiN3RootObjectData));
            },
            "ModalWindow");
        result = resultORiN3Object;
        return isConfirmed;
    }

    public bool ShowAddORiN3ObjectDialog(IId<IORiN3RootObjectData> parentId, [NotNullWhen(true)] out IORiN3ObjectData? result)
    {
        // For a root parent the dialog gets that root's provider id and version, with ParentIsRoot
        // true and an empty Type.
        var parentRootObjectData = _projectsVault.GetORiN3Objects().GetORiN3RootObject(parentId);
        var parameter = new AddORiN3ObjectDialogViewModel.AddORiN3ObjectDialogParameter(parentRootObjectData.ProviderId, parentRootObjectData.Version, ParentIsRoot: true, Type: string.Empty);
        return ShowAddORiN3ObjectDialog(parameter, out result);
    }

    public bool ShowAddORiN3ObjectDialog(IId<IORiN3ControllerData> parentId, [NotNullWhen(true)] out IORiN3ObjectData? result)
    {
        var parentController = _projectsVault.GetORiN3Objects().GetORiN3Controller(parentId);
        // Finds the root that owns this controller so its provider id and version can be passed
        // on. Single throws if no root lists the controller, or if more than one does.
        var parentRootObjectData = _projectsVault.GetORiN3Objects().GetORiN3RootObjects().Single(it => it.GetORiN3Controllers().Contains(parentController));
        // For a non-root parent the parent's own Type is passed, and ParentIsRoot is false.
        var parameter = new AddORiN3ObjectDialogViewModel.AddORiN3ObjectDialogParameter(parentRootObjectData.ProviderId, parentRootObjectData.Version, ParentIsRoot: false, Type: parentController.Type);
        return ShowAddORiN3ObjectDialog(parameter, out result);
    }

    public bool ShowAddORiN3ObjectDialog(IId<IORiN3ModuleData> parentId, [NotNullWhen(true)] out IORiN3ObjectData? result)
    {
        var parentModule = _projectsVault.GetORiN3Objects().GetORiN3Module(parentId);
        // Same owner lookup as for controllers, done here through each root's modules.
        var parentRootObjectData = _projectsVault.GetORiN3Objects().GetORiN3RootObjects().Single(it => it.GetORiN3Modules().Contains(parentModule));
        var parameter = new AddORiN3ObjectDialogViewModel.AddORiN3ObjectDialogParameter(parentRootObjectData.ProviderId, parentRootObjectData.Version, ParentIsRoot: false, Type: parentModule.Type);
        return ShowAddORiN3ObjectDialog(parameter, out result);
    }

    /// <summary>
    /// Shared body of the three public overloads. The parameter record goes in under its type name
    /// as the key, and the created object comes back under "IORiN3ObjectData".
    /// </summary>
    private bool ShowAddORiN3ObjectDialog(AddORiN3ObjectDialogViewModel.AddORiN3ObjectDialogParameter parameter, [NotNullWhen(true)] out IORiN3ObjectData? result)
    {
        var isConfirmed = false;
        IORiN3ObjectData? resultORiN3Object = null;
        var dialogParameters = new DialogParameters { { nameof(AddORiN3ObjectDialogViewModel.AddORiN3ObjectDialogParameter), parameter } };
        _dialogService.ShowDialog(
            nameof(DialogNames.AddORiN3ObjectDialog),
            dialogParameters,
            dialogResult =>
            {
                isConfirmed = dialogResult.Result == ButtonResult.OK;
                resultORiN3Object = dialogResult.Parameters.GetValue<IORiN3ObjectData>(nameof(IORiN3ObjectData));
            },
            "ModalWindow");
        result = resultORiN3Object;
        return isConfirmed;
    }

    /// <summary>
    /// Tag and argument editing share one dictionary editor and differ only in the title, which
    /// also appears in the error and warning messages.
    /// </summary>
    public bool ShowTagEditorDialog(string tags, [NotNullWhen(true)] out string? result)
        => ShowDictionaryEditorDialog(tags, Resources.DisplayName_TagEditor, out result);

    public bool ShowArgumentEditorDialog(string arguemnts, [NotNullWhen(true)] out string? result)
        => ShowDictionaryEditorDialog(arguemnts, Resources.DisplayName_ArgumentEditor, out result);

    /// <summary>
    /// When the incoming string is rejected, the dialog is never shown and the method returns false
    /// with a null result. The edited dictionary comes back as text under the key "String".
    /// </summary>
    private bool ShowDictionaryEditorDialog(string dictionaryString, string title, [NotNullWhen(true)] out string? result)
    {
        var isConfirmed = false;
        string? resultString = null;
        if (TryGetObjectDictionary(dictionaryString, title, out var dictionary))
        {
            var parameter = new DictionaryEditorDialogViewModel.DictionaryEditorDialogParameter(dictionary, title);
            var dialogParameters = new DialogParameters { { nameof(DictionaryEditorDialogViewModel.DictionaryEditorDialogParameter), parameter } };
            _dialogService.ShowDialog(
                nameof(DialogNames.DictionaryEditorDialog),
                dialogParameters,
                dialogResult =>
                {
                    isConfirmed = dialogResult.Result == ButtonResult.OK;
                    resultString = dialogResult.Parameters.GetValue<string>(nameof(String));
                },
                "ModalWindow");
        }
        result = resultString;
        return isConfirmed;
    }

    private bool TryGetObjectDictionary(string dictionaryString, string title, [NotNullWhen(true)] out IDictionary<string, object>? dictionary)
    {
        // Starts as an empty dictionary so that both blank input and a parse failure the user
        // accepts open the editor with no entries.
        dictionary = new Dictionary<string, object>();
        if (string.IsNullOrWhiteSpace(dictionaryString))
        {
            return true;
        }

        if (!_objectValueDeserializer.TryToObject(ORiN3ValueType.ObjectDictionary, dictionaryString, out var objectValue))
        {
            // On a parse failure, Yes continues with the empty dictionary and drops the unparsable
            // text, while No cancels the edit.
            return _messageBoxService.Show(string.Format(Resources.Message_InvalidJsonOption, title), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
        }
        // The deserializer is expected to return a dictionary for ObjectDictionary; any other
        // type makes this cast throw.
        dictionary = (IDictionary<string, object>)objectValue;
        // Example: a string with 51 keys shows the warning and cancels, while one with 50 keys
        // opens the editor.
        if (dictionary.Count > _maxKeyValuePairsListSize)
        {
            _messageBoxService.ShowWarning(string.Format(Resources.Message_NumberOfJsonKeysExceeded, title, _maxKeyValuePairsListSize));
            return false;
        }
        return true;
    }

    public bool ShowORiN3ObjectArrayEditorDialog(string value, [NotNullWhen(true)] out string? result)
        => ShowORiN3ObjectEditorDialogCore(value, ObjectEditorDialogRootObjectType.Array, out result);

    public bool ShowORiN3ObjectEditorDialog(string value, [NotNullWhen(true)] out string? result)
        => ShowORiN3ObjectEditorDialogCore(value, ObjectEditorDialogRootObjectType.Object, out result);

    /// <summary>
    /// Checks the text, replaces it with empty text if the user accepts, then opens the object
    /// editor with the text and root type and returns the edited JSON string.
    /// </summary>
    private bool ShowORiN3ObjectEditorDialogCore(string value, ObjectEditorDialogRootObjectType rootObjectType, [NotNullWhen(true)] out string? result)
    {
        // Blank text skips parsing and opens the editor empty. Both object and array roots are
        // checked as ObjectArray here.
        if (!string.IsNullOrWhiteSpace(value) && !_objectValueDeserializer.TryToObject(ORiN3ValueType.ObjectArray, value, out _))
        {
            // The message names the array editor or the object editor according to the root type.
            // Any answer but Yes cancels without opening the dialog.
            if (_messageBoxService.Show(string.Format(Resources.Message_InvalidJsonOption, rootObjectType == ObjectEditorDialogRootObjectType.Array ? Resources.DisplayName_ObjectArrayEditor : Resources.DisplayName_ObjectEditor), MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                result = null;
                return false;
            }
            // After Yes the unparsable text is discarded, so the editor starts empty.
            value = string.Empty;
        }
        var isConfirmed = false;
        string? resultString = null;
        // The editor receives the text under "String" and the root type under "RootObjectType",
        // and its view model has to read these same keys.
        var parameter = new DialogParameters { { nameof(String), value }, { "RootObjectType", rootObjectType } };
        _dialogService.ShowDialog(
            nameof(DialogNames.ORiN3ObjectEditorDialog),
            parameter,
            dialogResult =>
            {
                isConfirmed = dialogResult.Result == ButtonResult.OK;
                resultString = dialogResult.Parameters.GetValue<string>(nameof(String));
            },
            "ModalWindow");
        result = resultString;
        return isConfirmed;
    }

    /// <summary>
    /// Passes the option parameter through unchanged under "IEditOptionParameter" and reads the
    /// result under "IEditOptionResult". Unlike the text editors, this method does no checking
    /// before the dialog opens.
    /// </summary>
    public bool ShowOptionEditorDialog(IEditOptionParameter parameter, [NotNullWhen(true)] out IEditOptionResult? result)
    {
        var dialogParameters = new DialogParameters { { nameof(IEditOptionParameter), parameter } };
        var isConfirmed = false;
        IEditOptionResult? resultEditOption = null;
        _dialogService.ShowDialog(
            nameof(DialogNames.OptionEditorDialog),
            dialogParameters,
            dialogResult =>
            {
                isConfirmed = dialogResult.Result == ButtonResult.OK;
                resultEditOption = dialogResult.Parameters.GetValue<IEditOptionResult>(nameof(IEditOptionResult));
            },
            "ModalWindow");
        result = resultEditOption;
        return isConfirmed;
    }
}
