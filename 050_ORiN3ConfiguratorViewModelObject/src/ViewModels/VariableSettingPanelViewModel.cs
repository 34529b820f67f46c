/*
 * Editor panel view model for one ORiN3 variable. It copies the variable's Type, ValueType, Option
 * and Tag from the project data into bindable properties, writes each edit back to `_data` and
 * records it as an undo step. It also reads and writes the live value through the container found
 * by the current object id. `Init` must run first, because it sets the undo key, the root object
 * id and the `_data` record that every change handler writes into. Reads and writes run inside the
 * busy dialog, and an Abort result carries the exception shown to the user.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Data;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.Project;
using Design.ORiN3.Configurator.Model.ORiN3s.Containers;
using Design.ORiN3.Configurator.Model.ORiN3s.ValueSerialization;
using Design.ORiN3.Configurator.ViewModel.ObjectConfiguration;
using Design.ORiN3.Provider.V1.Base;
using Galvolix.CommonUtilities.Windows.Docking.Models.Data;
using Galvolix.CommonUtilities.Windows.Wpf.Undo;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Prism.Services.Dialogs;
using ORiN3.Configurator.ViewModel.ObjectEditor.Properties;
using System.ComponentModel.DataAnnotations;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels
{
    public partial class VariableSettingPanelViewModel : ORiN3SettingPanelViewModel<IORiN3VariableData>
    {
        #region プロパティ

        [ObservableProperty]
        private string _type = string.Empty;

        [ObservableProperty]
        private ORiN3VariableValueType _valueType;

        [ObservableProperty]
        private string _option = string.Empty;

        [ObservableProperty]
        private string _tag = string.Empty;

        [ObservableProperty]
        private bool _canCreate = true;

        [ObservableProperty]
        private bool _canDelete;

        [ObservableProperty]
        private bool _canGet = true;

        [ObservableProperty]
        private bool _canSet;

        /// <summary>
        /// Text from the last successful read. It is cleared by `RefreshStatus` once the container
        /// is not attached, so stale values don't stay on screen.
        /// </summary>
        [ObservableProperty]
        private string _getValueResult = string.Empty;

        [ObservableProperty]
        private string _getValueTimestamp = string.Empty;

        /// <summary>
        /// Raw text passed to `SetValueAsync`. On a format, JSON or overflow failure it is echoed
        /// back in quotes in the error message.
        /// </summary>
        [ObservableProperty]
        private string _setValueParameter = string.Empty;

 
        [ObservableProperty]
        private bool _isEditSetValueParameterEnabled;

        /// <summary>
        /// Lists the enum's public static fields sorted by their `Display` attribute `Order`.
        /// Fields without the attribute get `int.MaxValue` and sort last. `OrderBy` is stable, so
        /// for example two unordered fields keep their declaration order after the ordered ones.
        /// </summary>
        public ObservableCollection<ORiN3VariableValueType> ValueTypes { get; } =
            new(typeof(ORiN3VariableValueType)
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .OrderBy(f => f.GetCustomAttribute<DisplayAttribute>()?.Order ?? int.MaxValue)
            .Select(f => (ORiN3VariableValueType?)f.GetValue(null) ?? default(ORiN3VariableValueType)));

        #endregion


        #region メンバー

        /// <summary>
        /// Set by `Init` and used only by `EditOption` to find the root object whose provider id
        /// and version the option editor needs.
        /// </summary>
        private IId<IORiN3RootObjectData> _rootObjectId;

        #endregion

        #region コンストラクター

        public VariableSettingPanelViewModel(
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
            ILogger<PropertyTabViewModel<IORiN3VariableData>> propertyLogger,
            IAppOptionVault appOptionVault) :
            base(
                messenger,
                projectsVault,
                busyDialogService,
                messageBoxService,
                orin3Containers,
                objectConfigurationDialogService,
                valueSerializer,
                valueDeserializer,
                undoService,
                dispatcherWrapper,
                configuration,
                propertyLogger,
                appOptionVault)
        {
        }

        #endregion

        /// <summary>
        /// Looked up again on every access rather than cached, so it always follows the current
        /// `ORiN3ObjectId`.
        /// </summary>
        private IORiN3VariableContainer Container => _orin3Containers.GetORiN3Variable(ORiN3ObjectId);

        protected override IORiN3Container<IORiN3Object> ORiN3ObjectContainer => Container;

        public override void Init(IDockState dockState)
        {
            base.Init(dockState);

            // Takes the first saved data id of each kind from the dock state, so a restored panel
            // can rebuild its typed ids.
            var variableId = dockState.DataIds.Where(x => x.Type == typeof(IId<IORiN3VariableData>)).FirstOrDefault();
            var rootObjectId = dockState.DataIds.Where(x => x.Type == typeof(IId<IORiN3RootObjectData>)).FirstOrDefault();

            // The project's ORiN3 object collection turns the raw ids into typed variable and root
            // object ids.
            var untypedId = ProjectsVault.GetORiN3Objects();

            Init(untypedId.CreateVariableId(variableId.Id), untypedId.CreateRootObjectId(rootObjectId.Id));
        }

        public void Init(IId<IORiN3VariableData> id, IId<IORiN3RootObjectData> rootObjectId)
        {
            // The property assignments below fire the `On...Changed` handlers, which write to
            // `_data` and call `AddHistory` while this lock is held.
            using (_initLock.Lock())
            {

                // One undo history per variable, keyed by its id text; the key falls back to the
                // empty string if `ToString` returns null.
                UndoServiceKey = id.ToString() ?? string.Empty;

                _rootObjectId = rootObjectId;

                // The selector ignores its first argument and fetches the variable for the
                // captured id. `_data` is read right after this call.
                Init(id, (i, o) => o.GetORiN3Variable(id));

                Type = _data.Type;
                ValueType = _data.ValueType;
                Option = _data.Option;
                Tag = _data.Tag;


                // Run last so the command flags match the container's current state.
                RefreshStatus();
            }
        }

        /// <summary>
        /// Each of these change handlers pushes the new value into the project data and records old
        /// and new values under the property name for undo.
        /// </summary>
        partial void OnTypeChanged(string oldValue, string newValue) {
            _data.Type = newValue;
            AddHistory(nameof(Type), oldValue, newValue);
        }

        partial void OnValueTypeChanged(ORiN3VariableValueType oldValue, ORiN3VariableValueType newValue)
        {
            _data.ValueType = newValue;
            // For example, switching to ParameterText sets this to true, and any other value type
            // sets it back to false.
            IsEditSetValueParameterEnabled = newValue == ORiN3VariableValueType.ParameterText;
            AddHistory(nameof(ValueType), oldValue, newValue);
        }

        partial void OnOptionChanged(string oldValue, string newValue) {
            _data.Option = newValue;
            AddHistory(nameof(Option), oldValue, newValue);
        }

        partial void OnTagChanged(string oldValue, string newValue) {
            _data.Tag = newValue;
            AddHistory(nameof(Tag), oldValue, newValue);
        }

        [RelayCommand]
        private void EditOption()
        {
            // ProjectからORiN3Objectsを取得する
            var projectObjects = ProjectsVault.GetORiN3Objects();

            var env = projectObjects.GetORiN3RootObject(_rootObjectId);

            // A false return means the dialog was cancelled, and `Option` keeps its old value.
            if (!ShowOptionEditorDialog(env.ProviderId, env.Version, Type, Option, out var editResult))
            {
                return;
            }

            Option = editResult;
        }

        [RelayCommand]
        private void EditTag()
        {
            // Assigning the result goes through `OnTagChanged`, so the tag edit is also stored and
            // recorded for undo.
            Tag = EditTag(Tag);
        }

        [RelayCommand]
        private void GetValue()
        {
            var dialogResult = _busyDialogService.Show(async (CancellationToken token) =>
            {
                // Because of `ConfigureAwait(false)`, the two assignments after this await may run
                // off the UI thread.
                var valueText = await Container.GetValueAsync(token).ConfigureAwait(false);

                GetValueResult = valueText;
                // The timestamp is taken after the read completes, in UTC or local time depending
                // on the app option.
                GetValueTimestamp = (_appOption.CurrentDateTimeKind == AppDateTimeKind.UTC ? DateTime.UtcNow : DateTime.Now).ToString(DisplayFormats.DateTimeFormat);

            });


            // Abort is how the busy dialog reports a failed task; the thrown exception is passed
            // back in its parameters.
            if (dialogResult.Result == ButtonResult.Abort)
            {
                var exception = dialogResult.Parameters.GetData<Exception>();
                _messageBoxService.ShowError(Resources.Message_FailedToReadVariable, exception);
            }
        }

        [RelayCommand]
        private void EditSetValueParameter()
        {
            // A false return means the editor was cancelled, and the parameter text is left
            // unchanged.
            if (!_orin3ConfigurationDialogService.ShowORiN3ObjectEditorDialog(SetValueParameter, out var editSetValueParameterResult))
            {
                return;
            }

            SetValueParameter = editSetValueParameterResult;
        }

        [RelayCommand]
        private void SetValue()
        {
            var dialogResult = _busyDialogService.Show(async (CancellationToken token) =>
            {
                await Container.SetValueAsync(SetValueParameter, token).ConfigureAwait(false);

            });

            if (dialogResult.Result == ButtonResult.Abort)
            {
                var exception = dialogResult.Parameters.GetData<Exception>();

                // Format, JSON and overflow failures get a message naming the quoted parameter
                // (for example `"abc"`) and the value type, plus a cause-specific line. Every
                // other exception is shown as it is.
                if(exception is FormatException)
                {
                    _messageBoxService.ShowError(Resources.Message_FailedToWriteVariable + System.Environment.NewLine +
                    string.Format(Resources.Message_ExceptionFixedText, "\"" + SetValueParameter + "\"", ValueType) + System.Environment.NewLine + Resources.Message_FailedToFormatException);

                }
                else if(exception is JsonException)
                {
                    _messageBoxService.ShowError(Resources.Message_FailedToWriteVariable + System.Environment.NewLine +
                    string.Format(Resources.Message_ExceptionFixedText, "\"" + SetValueParameter + "\"", ValueType) + System.Environment.NewLine + Resources.Message_FailedToJsonConvert);
                }
                else if (exception is OverflowException)
                {
                    _messageBoxService.ShowError(Resources.Message_FailedToWriteVariable + System.Environment.NewLine +
                    string.Format(Resources.Message_ExceptionFixedText, "\"" + SetValueParameter + "\"", ValueType) + System.Environment.NewLine + Resources.Mssage_FailedToOverflowException);
                }
                else
                {
                    _messageBoxService.ShowError(Resources.Message_FailedToWriteVariable, exception);
                }
            }


        }

        /// <summary>
        /// Deriving every flag from `Container.Attached` means Delete, Get and Set are only enabled
        /// together, while Create follows the container's own `CanCreate`.
        /// </summary>
        protected override void RefreshStatus()
        {
            CanCreate = Container.CanCreate;
            CanDelete = Container.Attached;
            CanGet = Container.Attached;
            CanSet = Container.Attached;

            // A detached container has no live value, so the last read result and its time are
            // cleared.
            if(!Container.Attached)
            {
                GetValueResult = string.Empty;
                GetValueTimestamp = string.Empty;
            }
        }
    }
}
