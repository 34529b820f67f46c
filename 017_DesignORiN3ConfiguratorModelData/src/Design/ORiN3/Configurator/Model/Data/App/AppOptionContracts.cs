using System;
using System.Collections.Generic;

namespace Design.ORiN3.Configurator.Model.Data.App.AppOption
{
    /// <summary>
    /// Kind of time the application shows.
    /// </summary>
    public enum AppDateTimeKind
    {
        Local,
        Utc,
        UTC = Utc,
    }

    /// <summary>
    /// Dialogs that the user can choose not to show again.
    /// </summary>
    public enum DisplaySuppressibleDialogType
    {
        ConfirmProviderLogClearing,
    }

    public interface IEnvironmentData
    {
        string Language { get; }

        void SetLanguage(string language);
    }

    public interface IBypassData
    {
        string Address { get; }
    }

    public interface IProxyData
    {
        bool IsEnabled { get; }

        string Address { get; }

        bool IsEnabledBypassOnLocal { get; }

        IEnumerable<IBypassData> BypassList { get; }

        void SetIsEnabled(bool isEnabled);

        void SetAddress(string address);

        void SetEnabledBypassOnLocal(bool isEnabledBypassOnLocal);

        void AddBypass(string address);

        void ClearBypassList();
    }

    public interface IDateTimeKindData
    {
        AppDateTimeKind DateTimeKind { get; }

        void SetDateTimeKind(AppDateTimeKind dateTimeKind);
    }

    public interface IDisplaySuppressibleDialogData
    {
        DisplaySuppressibleDialogType DialogType { get; }

        bool DoNotShow { get; set; }
    }

    /// <summary>
    /// Application options (saved in the option file).
    /// </summary>
    public interface IAppOptionVault
    {
        DateTime CreatedDateTime { get; }

        IEnvironmentData EnvironmentData { get; }

        IProxyData ProxyData { get; }

        IDateTimeKindData DateTimeKindData { get; }

        IEnumerable<IDisplaySuppressibleDialogData> DisplaySuppressibleDialogDataList { get; }

        /// <summary>
        /// The time kind in effect in this run (set at start from the saved option; a changed option takes effect at the next start).
        /// </summary>
        AppDateTimeKind CurrentDateTimeKind { get; }

        void SetCreatedDateTime(DateTime createdDateTime);

        void SetCurrentDateTimeKind(AppDateTimeKind dateTimeKind);

        /// <summary>
        /// Adds the entry unless one of that dialog type is held; returns whether it was added.
        /// </summary>
        bool TryAddDisplaySuppressibleDialogData(DisplaySuppressibleDialogType dialogType, bool doNotShow);

        IDisplaySuppressibleDialogData GetDisplaySuppressibleDialogData(DisplaySuppressibleDialogType dialogType);
    }
}
