/*
 * Declares the dialogs that create or edit ORiN3 project data: adding a provider's root object,
 * adding child objects under a root object, controller or module, and editing tags, arguments,
 * object values and options. String values go in as they are and come back edited.
 */
using System.Diagnostics.CodeAnalysis;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace Design.ORiN3.Configurator.ViewModel.ObjectConfiguration
{
    /// <summary>
    /// Shows the dialogs that configure ORiN3 objects. Each method returns true when the dialog closed with OK;
    /// the out value is then set.
    /// </summary>
    public interface IObjectConfigurationDialogService
    {
        /// <summary>
        /// On OK the result is the data of the new provider's root object.
        /// </summary>
        bool ShowAddORiN3ProviderDialog([NotNullWhen(true)] out IORiN3RootObjectData? result);

        /// <summary>
        /// The three overloads differ only in the id type of the parent, so that type chooses
        /// whether the new object goes under a root object, a controller or a module.
        /// </summary>
        bool ShowAddORiN3ObjectDialog(IId<IORiN3RootObjectData> parentId, [NotNullWhen(true)] out IORiN3ObjectData? result);

        bool ShowAddORiN3ObjectDialog(IId<IORiN3ControllerData> parentId, [NotNullWhen(true)] out IORiN3ObjectData? result);

        bool ShowAddORiN3ObjectDialog(IId<IORiN3ModuleData> parentId, [NotNullWhen(true)] out IORiN3ObjectData? result);

        /// <summary>
        /// The current text goes in and the edited text comes back in result.
        /// </summary>
        bool ShowTagEditorDialog(string tags, [NotNullWhen(true)] out string? result);

        bool ShowArgumentEditorDialog(string arguemnts, [NotNullWhen(true)] out string? result);

        bool ShowORiN3ObjectArrayEditorDialog(string value, [NotNullWhen(true)] out string? result);

        bool ShowORiN3ObjectEditorDialog(string value, [NotNullWhen(true)] out string? result);

        bool ShowOptionEditorDialog(IEditOptionParameter parameter, [NotNullWhen(true)] out IEditOptionResult? result);
    }
}
