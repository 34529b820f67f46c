/*
 * Keeps the application's option values in memory: environment language, proxy settings, a
 * date-time kind and per-dialog "do not show" flags. Each option group is one private
 * implementation object created with the vault and exposed through its interface, so readers share
 * the same live instance. Strings are normalized so that a null is stored as empty. Dialog entries
 * are added once per dialog type and then looked up by that type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;

namespace ORiN3.Configurator.Model.Data.App.AppOption
{
    /// <summary>
    /// Holds the application options (language, proxy, time kind, suppressed dialogs).
    /// </summary>
    internal sealed class AppOptionVault : IAppOptionVault
    {
        /// <summary>
        /// These objects are created once and never replaced, so a reference taken from a getter
        /// keeps seeing later Set calls.
        /// </summary>
        private readonly EnvironmentDataImpl _environmentData = new();
        private readonly ProxyDataImpl _proxyData = new();
        private readonly DateTimeKindDataImpl _dateTimeKindData = new();
        private readonly List<DisplaySuppressibleDialogDataImpl> _displaySuppressibleDialogDataList = new();

        /// <summary>
        /// Starts as the UTC time of construction; SetCreatedDateTime overwrites it with any value,
        /// without checking its DateTimeKind.
        /// </summary>
        public DateTime CreatedDateTime { get; private set; } = DateTime.UtcNow;

        public IEnvironmentData EnvironmentData => _environmentData;

        public IProxyData ProxyData => _proxyData;

        public IDateTimeKindData DateTimeKindData => _dateTimeKindData;

        public IEnumerable<IDisplaySuppressibleDialogData> DisplaySuppressibleDialogDataList => _displaySuppressibleDialogDataList;

        /// <summary>
        /// Kept apart from DateTimeKindData.DateTimeKind: both start at Local and neither setter
        /// changes the other.
        /// </summary>
        public AppDateTimeKind CurrentDateTimeKind { get; private set; } = AppDateTimeKind.Local;

        public void SetCreatedDateTime(DateTime createdDateTime) => CreatedDateTime = createdDateTime;

        public void SetCurrentDateTimeKind(AppDateTimeKind dateTimeKind) => CurrentDateTimeKind = dateTimeKind;

        /// <summary>
        /// Keeps at most one entry per dialog type. A repeat call returns false and leaves the
        /// existing flag alone, e.g. adding (X, true) and then (X, false) keeps DoNotShow true.
        /// </summary>
        public bool TryAddDisplaySuppressibleDialogData(DisplaySuppressibleDialogType dialogType, bool doNotShow)
        {
            if (_displaySuppressibleDialogDataList.Any(it => it.DialogType == dialogType))
            {
                return false;
            }

            _displaySuppressibleDialogDataList.Add(new DisplaySuppressibleDialogDataImpl(dialogType) { DoNotShow = doNotShow });
            return true;
        }

        /// <summary>
        /// Single throws InvalidOperationException when no entry for the type was added; TryAdd
        /// keeps duplicates out, so it never finds two.
        /// </summary>
        public IDisplaySuppressibleDialogData GetDisplaySuppressibleDialogData(DisplaySuppressibleDialogType dialogType)
            => _displaySuppressibleDialogDataList.Single(it => it.DialogType == dialogType);

        private sealed class EnvironmentDataImpl : IEnvironmentData
        {
            public string Language { get; private set; } = string.Empty;

            /// <summary>
            /// A null language is stored as empty, so Language is never null.
            /// </summary>
            public void SetLanguage(string language) => Language = language ?? string.Empty;
        }

        private sealed record BypassDataImpl(string Address) : IBypassData;

        private sealed class ProxyDataImpl : IProxyData
        {
            private readonly List<IBypassData> _bypassList = new();

            public bool IsEnabled { get; private set; }

            public string Address { get; private set; } = string.Empty;

            public bool IsEnabledBypassOnLocal { get; private set; }

            public IEnumerable<IBypassData> BypassList => _bypassList;

            public void SetIsEnabled(bool isEnabled) => IsEnabled = isEnabled;

            public void SetAddress(string address) => Address = address ?? string.Empty;

            public void SetEnabledBypassOnLocal(bool isEnabledBypassOnLocal) => IsEnabledBypassOnLocal = isEnabledBypassOnLocal;

            /// <summary>
            /// Entries are kept in order and may repeat; as records, two entries with the same
            /// address compare equal.
            /// </summary>
            public void AddBypass(string address) => _bypassList.Add(new BypassDataImpl(address));

            public void ClearBypassList() => _bypassList.Clear();
        }

        private sealed class DateTimeKindDataImpl : IDateTimeKindData
        {
            public AppDateTimeKind DateTimeKind { get; private set; } = AppDateTimeKind.Local;

            public void SetDateTimeKind(AppDateTimeKind dateTimeKind) => DateTimeKind = dateTimeKind;
        }

        private sealed class DisplaySuppressibleDialogDataImpl : IDisplaySuppressibleDialogData
        {
            public DisplaySuppressibleDialogDataImpl(DisplaySuppressibleDialogType dialogType)
            {
                DialogType = dialogType;
            }

            public DisplaySuppressibleDialogType DialogType { get; }

            public bool DoNotShow { get; set; }
        }
    }
}
