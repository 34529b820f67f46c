#nullable enable

using System;
using System.Collections;
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using Design.ORiN3.Configurator;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using ORiN3.Configurator.ViewModel.Project.Models;
using ORiN3.Configurator.ViewModel.Project.Parameters;
using ORiN3.Configurator.ViewModel.Project.Properties;
using Prism.Services.Dialogs;

namespace ORiN3.Configurator.ViewModel.Project.ViewModels
{
    /// <summary>
    /// The dialog that asks for the name and the location of a new project. It closes with OK and a
    /// <see cref="ProjectCreationDialogResultData"/> only when both entries pass the validators.
    /// </summary>
    internal partial class ProjectCreationDialogViewModel : ObservableObject, IDialogAware, INotifyDataErrorInfo
    {
        private readonly IProjectParametersValidator _projectParametersValidator;
        private readonly IORiN3ConfiguratorCommonDialogService _commonDialogService;

        /// <summary>
        /// The errors of the last check, under "ProjectName" and "Location".
        /// </summary>
        private IDialogParameters _errors = new DialogParameters();

        /// <summary>
        /// Errors are shown only for entries the user has already typed in (or on OK).
        /// </summary>
        private bool _projectNameTouched;
        private bool _locationTouched;

        [ObservableProperty]
        private string _projectName = string.Empty;

        [ObservableProperty]
        private string _location = string.Empty;

        /// <summary>
        /// Used when the view creates its view model (prism:ViewModelLocator.AutoWireViewModel), through a
        /// container that knows only concrete types: the services come from the application's service provider.
        /// </summary>
        public ProjectCreationDialogViewModel()
            : this(Ioc.Default.GetRequiredService<IProjectParametersValidator>(), Ioc.Default.GetRequiredService<IORiN3ConfiguratorCommonDialogService>())
        {
        }

        public ProjectCreationDialogViewModel(IProjectParametersValidator projectParametersValidator, IORiN3ConfiguratorCommonDialogService commonDialogService)
        {
            _projectParametersValidator = projectParametersValidator;
            _commonDialogService = commonDialogService;
        }

        public string Title => Resources.Title_ProjectCreation;

        public event Action<IDialogResult>? RequestClose;

        public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;

        public bool HasErrors => (_projectNameTouched && _errors.GetErrors(nameof(ProjectName)).Count > 0)
                                 || (_locationTouched && _errors.GetErrors(nameof(Location)).Count > 0);

        public IEnumerable GetErrors(string? propertyName)
        {
            return propertyName switch
            {
                nameof(ProjectName) when _projectNameTouched => _errors.GetErrors(nameof(ProjectName)),
                nameof(Location) when _locationTouched => _errors.GetErrors(nameof(Location)),
                _ => Array.Empty<string>(),
            };
        }

        public bool CanCloseDialog() => true;

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }

        /// <summary>
        /// Bound to the name box's TextChanged event; the parameter is the box's text.
        /// </summary>
        [RelayCommand]
        private void ValidateProjectName(string? text)
        {
            ProjectName = text ?? string.Empty;
            _projectNameTouched = true;
            Validate();
        }

        /// <summary>
        /// Bound to the location box's TextChanged event; the parameter is the box's text.
        /// </summary>
        [RelayCommand]
        private void ValidateLocation(string? text)
        {
            Location = text ?? string.Empty;
            _locationTouched = true;
            Validate();
        }

        [RelayCommand]
        private void ShowLocationDialog()
        {
            var result = _commonDialogService.ShowOpenFolderDialog(Location);
            if (result.Result)
            {
                Location = result.FolderName;
                _locationTouched = true;
                Validate();
            }
        }

        [RelayCommand]
        private void Ok()
        {
            _projectNameTouched = true;
            _locationTouched = true;
            Validate();
            if (HasErrors)
            {
                return;
            }

            var parameters = new DialogParameters();
            parameters.AddData(new ProjectCreationDialogResultData(ProjectName, Location));
            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, parameters));
        }

        [RelayCommand]
        private void Cancel()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        private void Validate()
        {
            var errors = new DialogParameters();
            _projectParametersValidator.Validate(ProjectName, Location, errors);
            _errors = errors;
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(ProjectName)));
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(nameof(Location)));
            OnPropertyChanged(nameof(HasErrors));
        }
    }
}
