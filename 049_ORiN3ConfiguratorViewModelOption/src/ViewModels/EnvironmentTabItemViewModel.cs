/*
 * Backs the environment tab of the option dialog, where the user picks a UI language and whether
 * times are shown as local or UTC. The constructor builds the language list, reads the current
 * choices from the option vault and keeps them as a baseline. IsChanged compares the current
 * selections against that baseline, and SaveData writes the selections back to the vault.
 */
namespace ORiN3.Configurator.ViewModel.Option.ViewModels
{
    using System;
    using System.Collections.Generic;
    using CommunityToolkit.Mvvm.ComponentModel;
    using Design.ORiN3.Configurator;
    using Design.ORiN3.Configurator.Model.Data.App;
    using Design.ORiN3.Configurator.Model.Data.App.AppOption;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using ORiN3.Configurator.ViewModel.Option.Properties;

    partial class EnvironmentTabItemViewModel : ObservableObject, ITabItemViewModel
    {
        /// <summary>
        /// Language is compared by reference, since LanguageData is a class; the date-time entry is
        /// a record, so it is compared by value.
        /// </summary>
        public bool IsChanged => _oldSelectedLanguage != SelectedLanguage
                                 || _oldDateTimeKind != SelectedDateTimeKind;

        public string Header => Resources.Environment;

        private readonly IAppOptionVault _appOptionVault;
        private readonly LanguageData _defaultLanguage = new LanguageData
        {
            DisplayName = Resources.TextDefaultLanguage,
            CultureName = "en-US"
        };

        [ObservableProperty]
        private LanguageData _selectedLanguage;

        [ObservableProperty]
        private DateTimeKindInfoViewModel _selectedDateTimeKind;

        private readonly LanguageData _oldSelectedLanguage;
        private readonly DateTimeKindInfoViewModel _oldDateTimeKind;

        /// <summary>
        /// Cultures offered besides the default entry, matched case-insensitively against
        /// CultureInfo names.
        /// </summary>
        private readonly IEnumerable<string> _selectableLanguages = new[]
        {
            "ja-JP",
        };

        /// <summary>
        /// Order matters: the constructor takes index 0 for local time and index 1 for UTC.
        /// </summary>
        public DateTimeKindInfoViewModel[] DateTimeKindInfos { get; } =
        {
            new(Resources.LocalTime, AppDateTimeKind.Local),
            new(Resources.Utc, AppDateTimeKind.Utc),
        };

        private readonly IORiN3ConfiguratorMessageBoxService _messageBoxService;

        public ObservableCollection<LanguageData> Languages { get; } = new();

        public EnvironmentTabItemViewModel(IAppOptionVault appOptionVault, IORiN3ConfiguratorMessageBoxService messageBoxService)
        {
            _appOptionVault = appOptionVault;
            _messageBoxService = messageBoxService;

            Languages.Add(_defaultLanguage);

            // Adds one entry for each installed culture whose name is in _selectableLanguages,
            // with the parenthesized part removed from its display name.
            foreach (var culture
                     in CultureInfo.GetCultures(CultureTypes.AllCultures)
                                   .Where(x => _selectableLanguages.Any(y =>
                                                  y.Equals(x.Name, StringComparison.OrdinalIgnoreCase))))
            {
                Languages.Add(new LanguageData
                {
                    DisplayName = CultureNameRegex().Replace(culture.DisplayName, ""),
                    CultureName = culture.Name,
                });
            }

            // Falls back in turn from the language stored in the vault, to the current UI culture,
            // to the default en-US entry.
            var language = Languages.SingleOrDefault(x =>
                               x.CultureName.Equals(_appOptionVault.EnvironmentData.Language,
                                   StringComparison.OrdinalIgnoreCase))
                           ?? Languages.SingleOrDefault(x =>
                               x.CultureName.Equals(CultureInfo.CurrentUICulture.Name,
                                   StringComparison.OrdinalIgnoreCase))
                           ?? _defaultLanguage;

            SelectedLanguage = language;
            _oldSelectedLanguage = SelectedLanguage;

            // Any stored kind other than Utc selects local time; the field is set directly, so no
            // change notification is raised here.
            _selectedDateTimeKind = _appOptionVault.DateTimeKindData.DateTimeKind == AppDateTimeKind.Utc
                ? DateTimeKindInfos[1]
                : DateTimeKindInfos[0];
            _oldDateTimeKind = SelectedDateTimeKind;
        }

        public void SaveData()
        {
            // The language is written on every save, but the date-time kind is set only when it
            // differs from the stored value.
            _appOptionVault.EnvironmentData.SetLanguage(SelectedLanguage.CultureName);

            if (_appOptionVault.DateTimeKindData.DateTimeKind != SelectedDateTimeKind.DateTimeKind)
            {
                _appOptionVault.DateTimeKindData.SetDateTimeKind(SelectedDateTimeKind.DateTimeKind);
            }
        }

        /// <summary>
        /// Matches whitespace followed by parenthesized text, so a name like "Name (Region)"
        /// becomes "Name".
        /// </summary>
        [GeneratedRegex(@"\s\(.+\)")]
        private static partial Regex CultureNameRegex();

        internal class LanguageData
        {
            public string DisplayName { get; set; } = string.Empty;
            public string CultureName { get; set; } = string.Empty;
        }
    }
}
