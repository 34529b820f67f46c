using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Design.ORiN3.Configurator.Model.Data.Project.Setting.Data.ORiN3;

namespace ORiN3.Configurator.ViewModel.ObjectEditor.ViewModels
{
    public partial class RemoteEngineSettingPanelViewModel
    {
        /// <summary>
        /// Filled once in the constructor with every ProtocolType value, in enum order; the
        /// collection itself is never replaced.
        /// </summary>
        public ObservableCollection<ProtocolType> Protocols { get; }

        /// <summary>
        /// Gets or sets <see cref="_protocol"/>
        /// </summary>
        [ObservableProperty]
        ProtocolType _protocol;

        /// <summary>
        /// Gets or sets <see cref="_host"/>
        /// </summary>
        [ObservableProperty]
        string _host;

        /// <summary>
        /// Gets or sets <see cref="_port"/>
        /// </summary>
        [ObservableProperty]
        int _port;

        /// <summary>
        /// Gets or sets <see cref="_manualPort"/>
        /// </summary>
        [ObservableProperty]
        int _manualPort;

        /// <summary>
        /// Gets or sets <see cref="_manualPortSpecified"/>
        /// </summary>
        [ObservableProperty]
        bool _manualPortSpecified;

        /// <summary>
        /// Gets or sets <see cref="_certificateFile"/>
        /// </summary>
        [ObservableProperty]
        string _certificateFile;

        /// <summary>
        /// Gets or sets <see cref="_certificatePassword"/>
        /// </summary>
        [ObservableProperty]
        string _certificatePassword;

        /// <summary>
        /// Gets or sets <see cref="_instanceId"/>
        /// </summary>
        [ObservableProperty]
        string _instanceId;

        /// <summary>
        /// Gets or sets <see cref="_version"/>
        /// </summary>
        [ObservableProperty]
        string _version;
    }
}
