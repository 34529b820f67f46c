/*
 * Starts the Prism/WPF configurator application and prepares its services before the main window
 * appears. OnStartup installs the crash trap, then resolves and migrates the settings directory,
 * then loads user options through short-lived service providers; only then does base.OnStartup run
 * Prism's initialization, which builds the containers, registers dialogs and modules, and creates
 * the shell. The option vault and application setting loaded early are handed on to the main
 * Microsoft DI container. That container is built beside the DryIoc container Prism uses. Static
 * fields share one file system, root-directory provider, fallback file logger and startup-message
 * collector across all of these providers.
 */
using GalvolixLogger = Galvolix.Logging.GalvolixLogger;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;       // AccessText
using System.Windows.Media;          // VisualTreeHelper
using DryIoc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Services.Dialogs;
using Design.ORiN3.Configurator;
using Design.ORiN3.Configurator.Model.Persistence;
using ORiN3.Configurator.ViewModel.AdvancedSetting;
using ORiN3.Configurator.ViewModel.Attach;
using ORiN3.Configurator.ViewModel.ConfiguratorLog;
using ORiN3.Configurator.ViewModel.Docking;
using ORiN3.Configurator.ViewModel.Home;
using ORiN3.Configurator.ViewModel.MainWindow;
using ORiN3.Configurator.ViewModel.MainWindow.Views;
using ORiN3.Configurator.ViewModel.Monitor;
using ORiN3.Configurator.ViewModel.ObjectConfiguration;
using ORiN3.Configurator.ViewModel.ObjectEditor;
using ORiN3.Configurator.ViewModel.ObjectExplorer;
using ORiN3.Configurator.ViewModel.Option;
using ORiN3.Configurator.ViewModel.Project;
using ORiN3.Configurator.ViewModel.Project.Views;
using ORiN3.Configurator.ViewModel.ProviderConfiguration;
using ORiN3.Configurator.ViewModel.ProviderConfiguration.Views;
using ORiN3.Configurator.ViewModel.RemoteEngineService;
using ORiN3.Configurator.ViewModel.Version;
using ORiN3.Configurator.ViewResource;
using ORiN3.RemoteEngine.Client;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using Galvolix.CommonUtilities.Windows.Wpf.BusyDialog;
using Galvolix.CommonUtilities.Windows.Wpf.Undo;
using Galvolix.CommonUtilities.Windows.Wpf.Windows;
using Galvolix.CommonUtilities.Windows.Wpf.ModalDialog;
using Galvolix.CommonUtilities.Windows.Wpf.Docking;
using ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.App.AppOption;
using Design.ORiN3.Configurator.Model.Data.App.AppState;
using ORiN3.Configurator.Model.Persistence.App.AppState;
using ORiN3.Configurator.Model.Persistence.App.AppOption;
using ORiN3.Configurator.Model.Persistence.Project.Monitoring;
using ORiN3.Configurator.Model.Persistence;
using ORiN3.Configurator.Model.Data;
using ORiN3.Configurator.Model.Data.Project;
using ORiN3.Configurator.Model.Data.Project.Monitoring;
using ORiN3.Configurator.Model.Logging;
using ORiN3.Configurator.Model.ConfiguratorLog;
using ORiN3.Configurator.Model.ORiN3s;
using ORiN3.Configurator.Model.Persistence.Project.Docking;
using ORiN3.Configurator.Model.CodeGenerator;
using Design.ORiN3.Configurator.Model.ConfiguratorLog;
using ORiN3.Configurator.Model.Data.App.AppState;

namespace ORiN3.Configurator;

/// <summary>
/// App.xaml の相互作用ロジック
/// </summary>
public partial class App : PrismApplication
{
    #region PrismApplication members

    /// <summary>
    /// Static so the static setup helpers and every temporary provider register the same
    /// file-system instance as the main container does.
    /// </summary>
    private static readonly System.IO.Abstractions.IFileSystem _fileSystem = new System.IO.Abstractions.FileSystem();
    /// <summary>
    /// Built from the command-line arguments and the application version. CreateFileLogger reads
    /// this field, and static initializers run in textual order, so this declaration must stay
    /// above _fileLogger.
    /// </summary>
    private static readonly IRootDirectoryLocationProvider _rootDirectoryLocationProvider = new RootDirectoryLocationProvider(new Arguments.Argument(), ApplicationProperty.Version);
    /// <summary>
    /// The fallback logger, usable before CreateShell has resolved the DI logger. It is also the
    /// one handed to UserLogger.
    /// </summary>
    private static readonly Microsoft.Extensions.Logging.ILogger _fileLogger = CreateFileLogger();  // for unexpected fatal error logging
    /// <summary>
    /// Collects the warnings, information and errors raised while resolving the settings directory.
    /// The same instance is registered as IApplicationStartupResult so later code can read those
    /// messages.
    /// </summary>
    private static readonly ApplicationStartupResult _applicationStartupResult = new ApplicationStartupResult();
    /// <summary>
    /// Filled by LoadAppOption from a temporary provider, then passed to AddAppOptionService so the
    /// main container keeps the values already loaded.
    /// </summary>
    private IAppOptionVault _appOptionVault;
    /// <summary>
    /// Resolved with GetService, so it stays null when no TracerProvider is registered.
    /// </summary>
    private OpenTelemetry.Trace.TracerProvider _tracerProvider;
    /// <summary>
    /// Null until CreateShell runs; the exception trap falls back to _fileLogger while it is null.
    /// </summary>
    private Microsoft.Extensions.Logging.ILogger _logger;
    /// <summary>
    /// Created in CreateShell and disposed in OnProcessExit.
    /// </summary>
    private ILogReceiverAffectedMessageHandler _logReceiverAffectedMessageHandler;
    private Microsoft.Extensions.DependencyInjection.ServiceCollection _serviceCollection;
    /// <summary>
    /// Built in CreateContainerExtension and also published through Ioc.Default; it is disposed at
    /// process exit.
    /// </summary>
    private Microsoft.Extensions.DependencyInjection.ServiceProvider _serviceProvider;       // container
    /// <summary>
    /// Assigned by LoadAppOption and needed by AddAppConfiguration, so LoadAppOption must run
    /// before the container is created.
    /// </summary>
    private IApplicationSetting _appSetting;

    /// <inheritdoc/>
    protected override void OnInitialized()
    {
        // Prism's base OnInitialized is what shows the shell window, so this message is logged
        // just before the window appears.
        _logger?.LogInformation("Preparation is ready; display the MainWindow.");
        base.OnInitialized();
    }

    /// <inheritdoc/>
    protected override Window CreateShell()
    {
        // A class handler on UIElement sees AccessKeyPressed for every element in the application,
        // so the Alt-less access-key filter applies app-wide.
        EventManager.RegisterClassHandler(typeof(UIElement), AccessKeyManager.AccessKeyPressedEvent, new AccessKeyPressedEventHandler(OnAccessKeyPressed));

        _tracerProvider = _serviceProvider.GetService<OpenTelemetry.Trace.TracerProvider>();
        // The DI logger replaces the null _logger from here on. GalvolixLogger receives this
        // logger, while UserLogger keeps writing to the file logger.
        _logger = _serviceProvider.GetRequiredService<Microsoft.Extensions.Logging.ILogger<App>>();
        GalvolixLogger.SetLogger(_logger);            // set logger to libraries which compatible with GalvolixLogging
        UserLogger.Set(_fileLogger);            // set logger to users by using delegation

        // Disposal is tied to process exit, not to window closing, so services stay alive until
        // the process ends.
        AppDomain.CurrentDomain.ProcessExit += OnProcessExit;

        var applicationSetting = _serviceProvider.GetRequiredService<IApplicationSetting>();
        IAppStateDataHandler appStateDataHandler = _serviceProvider.GetRequiredService<IAppStateDataHandler>();
        // App state is loaded before MainWindow is constructed, so the window is built after the
        // state has been read.
        LoadAppState(applicationSetting, appStateDataHandler);

        // The handler is kept only so OnProcessExit can dispose it.
        _logReceiverAffectedMessageHandler = _serviceProvider.GetRequiredService<ILogReceiverAffectedMessageHandlerFactory>().Create();

        return new MainWindow();
    }

    private static void LoadAppState(IApplicationSetting applicationSetting, IAppStateDataHandler dataHandler)
    {
        // Adapts the setting and handler to the generic loader by passing the state file and the
        // handler's load method.
        LoadAppState(applicationSetting.GetStateFileInfo(), dataHandler.LoadAppStateAsync);
    }

    /// <summary>
    /// A missing file leaves the state at its defaults. Any load failure, including cancellation
    /// after the timeout, is swallowed so startup continues. The async loader is awaited
    /// synchronously with GetAwaiter().GetResult(), which rethrows the original exception instead
    /// of an AggregateException.
    /// </summary>
    private static void LoadAppState(System.IO.Abstractions.IFileInfo file, Func<System.IO.Abstractions.IFileInfo, CancellationToken, Task> loader)
    {
        if (file.Exists)
        {
            try
            {
                using var cancellationTokenSource = CreateTimedCancellationTokenSource();
                loader(file, cancellationTokenSource.Token).GetAwaiter().GetResult();
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Example: a blank or whitespace reason returns the message unchanged; otherwise the result is
    /// the message, a newline, and the reason formatted through MessageFormat_Reason.
    /// </summary>
    private static string CreateStartupMessageWithReason(string message, string reason)
    {
        if (string.IsNullOrWhiteSpace(reason))
        {
            return message;
        }

        return message + Environment.NewLine +
            string.Format(global::ORiN3.Configurator.Properties.Resources.MessageFormat_Reason, reason);
    }

    /// <inheritdoc/>
    protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
    {
        moduleCatalog.AddModule<ObjectConfigurationModule>();
        moduleCatalog.AddModule<OptionModule>();
        moduleCatalog.AddModule<AdvancedSettingModule>();
        moduleCatalog.AddModule<RemoteEngineServiceModule>();
        moduleCatalog.AddModule<VersionInfoModule>();
        moduleCatalog.AddModule<AttachModule>();
        moduleCatalog.AddModule<ObjectEditorModule>();
    }

    /// <inheritdoc/>
    protected override void RegisterTypes(IContainerRegistry containerRegistry)
    {
        IBusyDialogService.Register(containerRegistry);
        containerRegistry.RegisterDialogWindow<InteractiveDialogWindow>(nameof(InteractiveDialogWindow));
        containerRegistry.RegisterDialog<ProjectCreationDialog>();
        containerRegistry.RegisterDialog<ProviderConfigurationDialog>();
        containerRegistry.RegisterDialog<PackageSourceListDialog>();
        containerRegistry.RegisterDialog<PackageSourceEditDialog>();
        // Registered under its type name so Prism dialogs can request a modal host window by that
        // name.
        containerRegistry.RegisterDialogWindow<ModalWindow>(nameof(ModalWindow));  // Added for Modal Prism.Dialog
    }

    /// <inheritdoc/>
    protected override IContainerExtension CreateContainerExtension()
    {
        // DryIoc rules: unregistered concrete types resolve as transients, the constructor whose
        // arguments can all be resolved is chosen, Func and Lazy work without registration,
        // disposable transients are tracked, and when a service is registered more than once the
        // last registration wins.
        var container = new Prism.DryIoc.DryIocContainerExtension(new DryIoc.Container(Rules.Default
            .WithConcreteTypeDynamicRegistrations(null, Reuse.Transient)
            .With(Made.Of(FactoryMethod.ConstructorWithResolvableArguments))
            .WithFuncAndLazyWithoutRegistration()
            .WithTrackingDisposableTransients()
            .WithFactorySelector(Rules.SelectLastRegisteredFactory())
            ));

        // Application services live in this Microsoft DI collection, while Prism's dialogs and
        // modules resolve from the DryIoc container created above.
        _serviceCollection = new Microsoft.Extensions.DependencyInjection.ServiceCollection();
        // Depends on _appSetting from LoadAppOption; if it is still null, the configuration is
        // built without the loaded setting.
        var configuratorConfigurationRoot = _serviceCollection.AddAppConfiguration(_appSetting);
        _serviceCollection.AddSingleton<System.IO.Abstractions.IFileSystem>(_fileSystem)
            .AddSingleton<IRootDirectoryLocationProvider>(_rootDirectoryLocationProvider)
            .AddSingleton<IMessenger>(WeakReferenceMessenger.Default)
            .AddSingleton<IApplicationStartupResult>(_applicationStartupResult)
            .AddSingleton<IDialogService>(new DialogService(container))
            .AddSingleton<IBusyDialogService>(new BusyDialogService())
            .AddSingleton<IGlobalUndoService<string>>(serviceProvider =>
            {
                // This factory runs on first resolution, so the undo limits come from whatever app
                // state the vault holds at that moment.
                IAppStateVault appStateVault = serviceProvider.GetRequiredService<IAppStateVault>();
                GlobalUndoService<string> globalUndoService = new GlobalUndoService<string>();
                globalUndoService.Init(appStateVault.UndoBufferSizeState.GlobalMaximumUndoBufferSize, appStateVault.UndoBufferSizeState.MaximumBufferSizePerKey);
                return globalUndoService;
            })
            .AddSingleton<IClipboardHelper, ClipboardHelper>()
            .AddSingleton<ICryptoService, CryptoService>()
            .AddSingleton<IDispatcherWrapper, DispatcherWrapper>() 
            .AddORiN3ConfiguratorTelemetry(configuratorConfigurationRoot, _rootDirectoryLocationProvider)
            .AddAppOptionService(_appOptionVault)
            .AddAppOptionPersistenceService()
            .AddAppPersistenceService()
            .AddAppStateService()
            .AddAppStatePersistenceService()
            .AddDockingServices()
            .AddORiN3ConfiguratorViewModels()
            .AddProjectDisplayStatePersistenceService()
            .AddORiN3sServices()
            .AddObjectExplorerServices()
            .AddObjectEditorServices()
            .AddObjectConfigurationServices()
            .AddOptionDialogService()
            .AddProjectDataServices()
            .AddProjectHandlingServices()
            .AddAuthoritySettingServices()
            .AddRemoteEngineClientServices()
            .AddDataServices()
            .AddRemoteEngineDialogServices()
            .AddAttachDialogViewModelServices()
            .AddLoggingServices()
            .AddConfiguratorLogServices()
            .AddConfiguratorLogModelServices()
            .AddMonitor()
            .AddMonitoringServices()
            .AddMonitoringDataPersistenceService()
            .AddCodeGenerator()
            .AddMainWindow()
            .AddHome()
            .AddDocking()
            .AddVersionInfoDialogViewModelServices();

        // Passing true enables scope validation, so resolving a scoped service from the root
        // provider throws instead of silently extending its lifetime.
        _serviceProvider = _serviceCollection.BuildServiceProvider(true);
        // Exposes the same provider to CommunityToolkit Ioc.Default consumers; Ioc.Default accepts
        // configuration only once.
        Ioc.Default.ConfigureServices(_serviceProvider);
        return container;
    }


    /// <inheritdoc/>
    protected override void OnStartup(StartupEventArgs e)
    {
        // Installed first, so exceptions on the dispatcher during the rest of startup are logged
        // and shown as well.
        Current.DispatcherUnhandledException += DispatcherUnhandledExceptionTrap;
        // The settings directory is resolved and migrated before the options are read from it, and
        // both happen before base.OnStartup creates the containers.
        ResolveSettingsDirectory();
        LoadAppOption();
        base.OnStartup(e);
    }

    #endregion

    private static void ResolveSettingsDirectory()
    {
        // A minimal throwaway provider holding only the persistence services; the using
        // declaration disposes it when the method returns.
        using var serviceProvider = new Microsoft.Extensions.DependencyInjection.ServiceCollection()
            .AddSingleton<System.IO.Abstractions.IFileSystem>(_fileSystem)
            .AddSingleton<IRootDirectoryLocationProvider>(_rootDirectoryLocationProvider)
            .AddAppPersistenceService()
            .BuildServiceProvider(true);
        var applicationSetting = serviceProvider.GetRequiredService<IApplicationSetting>();
        var settingsDirectoryResolver = serviceProvider.GetRequiredService<ISettingsDirectoryResolver>();
        var version = ApplicationProperty.Version;
        // The result carries independent flags, so several of the following messages can be added
        // from a single resolution.
        var resolutionResult = settingsDirectoryResolver.ResolveCurrentVersionDirectory(version);

        if (resolutionResult.TargetCorrupted)
        {
            _applicationStartupResult.AddMessage(
                CreateStartupMessageWithReason(
                    global::ORiN3.Configurator.Properties.Resources.Message_TargetSettingsCorrupted,
                    resolutionResult.TargetCorruptedReason),
                ApplicationStartupMessageLevel.Warning);
        }

        // Example: a successful migration from an older minor version adds an informational
        // message naming that source minor version.
        if (resolutionResult.SettingFilesUpdated)
        {
            _applicationStartupResult.AddMessage(
                string.Format(global::ORiN3.Configurator.Properties.Resources.Message_MigrationSucceeded, resolutionResult.SourceMinor),
                ApplicationStartupMessageLevel.Information);
        }

        // Reported as an error, with the optional reason appended by
        // CreateStartupMessageWithReason.
        if (resolutionResult.MigrationFailed)
        {
            _applicationStartupResult.AddMessage(
                CreateStartupMessageWithReason(
                    string.Format(global::ORiN3.Configurator.Properties.Resources.Message_MigrationFailedInitializedDefaults, resolutionResult.SourceMinor),
                    resolutionResult.MigrationFailedReason),
                ApplicationStartupMessageLevel.Error);
        }
    }
    
    private void OnProcessExit(object sender, EventArgs e)
    {
        (_logReceiverAffectedMessageHandler as IDisposable)?.Dispose();
        // Disposing the provider also disposes the disposable singletons it created.
        _serviceProvider?.Dispose();
    }

    private void LoadAppOption()
    {
        // AddAppOptionService is called here without a vault, so this provider creates the vault
        // instance that is later passed to the main container.
        using var initializationServiceProvider = new Microsoft.Extensions.DependencyInjection.ServiceCollection()
            .AddSingleton<System.IO.Abstractions.IFileSystem>(_fileSystem)
            .AddSingleton<IRootDirectoryLocationProvider>(_rootDirectoryLocationProvider)
            .AddAppOptionService()
            .AddAppOptionPersistenceService()
            .AddAppPersistenceService()
            .AddAppStateService()
            .AddAppStatePersistenceService()
            .BuildServiceProvider(true);
        // The data handler is taken from a scope because scope validation forbids resolving a
        // scoped registration from the root provider.
        using var scope = initializationServiceProvider.CreateScope();

        var appOptionDataHandler = scope.ServiceProvider.GetRequiredService<IAppOptionDataHandler>();

        _appSetting = initializationServiceProvider.GetRequiredService<IApplicationSetting>();
        _appOptionVault = initializationServiceProvider.GetRequiredService<IAppOptionVault>();
        var file = _appSetting.GetOptionFileInfo();
        // First run: with no option file, the current UI culture is recorded as the language and
        // the defaults are saved. If that save fails, the method returns before loading, so
        // culture, proxy and date-time kind keep their defaults.
        if (!file.Exists)
        {
            try
            {
                _appOptionVault.EnvironmentData.SetLanguage(System.Globalization.CultureInfo.CurrentUICulture.ToString());

                using var cancellationTokenSource = CreateTimedCancellationTokenSource();
                appOptionDataHandler.SaveAppOptionAsync(file, cancellationTokenSource.Token).GetAwaiter().GetResult();
            }
            catch (Exception)
            {
                return;
            }
        }

        // Any load failure is swallowed; whatever parts of the vault were filled before the
        // failure remain.
        try
        {
            using var loadCancellationTokenSource = CreateTimedCancellationTokenSource();
            appOptionDataHandler.LoadAppOptionAsync(file, loadCancellationTokenSource.Token).GetAwaiter().GetResult();

            try
            {
                // Example: a language such as "ja-JP" sets both the UI culture and the formatting
                // culture. An unknown name throws, but the inner catch lets the proxy and
                // date-time steps still run.
                if (!string.IsNullOrWhiteSpace(_appOptionVault.EnvironmentData.Language))
                {
                    var cultureInfo = System.Globalization.CultureInfo.GetCultureInfo(_appOptionVault.EnvironmentData.Language);
                    System.Globalization.CultureInfo.CurrentUICulture = cultureInfo;
                    System.Globalization.CultureInfo.CurrentCulture = cultureInfo;
                }
            }
            catch (Exception) { }

            if (_appOptionVault.ProxyData.IsEnabled)
            {
                // Builds the proxy from the saved address, the bypass-on-local flag and the
                // addresses in the bypass list.
                var webProxy = new System.Net.WebProxy(_appOptionVault.ProxyData.Address,
                    _appOptionVault.ProxyData.IsEnabledBypassOnLocal,
                    _appOptionVault.ProxyData.BypassList.Select(x => x.Address).ToArray());
                // Setting both HttpClient.DefaultProxy and WebRequest.DefaultWebProxy covers both
                // HTTP APIs in the process.
                HttpClient.DefaultProxy = webProxy;
                System.Net.WebRequest.DefaultWebProxy = webProxy;
            }

            _appOptionVault.SetCurrentDateTimeKind(_appOptionVault.DateTimeKindData.DateTimeKind);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// The default of 60000 ms gives each synchronous load or save at most 60 seconds before its
    /// token is cancelled.
    /// </summary>
    private static CancellationTokenSource CreateTimedCancellationTokenSource(int millisecondsDelay = 60000)
    {
        return new CancellationTokenSource(millisecondsDelay);
    }

    /// <summary>
    /// Logs the exception at Critical level, then shows it through the app's message box service
    /// when available. Otherwise it uses a plain MessageBox, owned by the active window if there is
    /// one.
    /// </summary>
    private void DispatcherUnhandledExceptionTrap(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
    {
        try
        {
            _logger ??= _fileLogger;
            _logger.LogCritical(e.Exception, "Unhandled exception occurred.");
            // GetService returns null when the provider is not built yet or the service is
            // missing, which selects the MessageBox fallback.
            var messageBoxService = _serviceProvider?.GetService<IORiN3ConfiguratorMessageBoxService>();
            if (messageBoxService != null)
            {
                messageBoxService.ShowError(e.Exception.ToString());
            }
            else
            {
                var activeWindow = Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                if (activeWindow != null)
                {
                    MessageBox.Show(activeWindow, e.Exception.ToString(), "ORiN3 Configurator", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    MessageBox.Show(e.Exception.ToString(), "ORiN3 Configurator", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        catch
        {
        }
        finally
        {
            // The finally block runs even if logging or showing the error throws. Setting
            // e.Handled keeps WPF from ending the application for this exception.
            if (_logger is IDisposable logger)
            {
                logger.Dispose();
            }
            e.Handled = true;
        }
    }


    /// <summary>
    /// Example: for version 2.1 the logs go to MachineDir/2.1 under the "opelogs" folder, recording
    /// every level from Trace up.
    /// </summary>
    private static Galvolix.Logging.Loggers.FileLogger CreateFileLogger()
    {
        var fileLogger = new Galvolix.Logging.Loggers.FileLogger();
        fileLogger.Setup(options =>
        {
            var version = ApplicationProperty.Version;
            var rootDirectoryLocationProvider = _rootDirectoryLocationProvider;
            options.OutputDir = Path.Combine(rootDirectoryLocationProvider.MachineDir.FullName, $"{version.Major}.{version.Minor}");
            options.LogsDirName = "opelogs";
            options.LogLevel = Microsoft.Extensions.Logging.LogLevel.Trace;
        });
        return fileLogger;
    }

    /// <summary>
    /// Only acts when the event is unhandled, no scope has been set, and Alt is not held. In that
    /// case it cancels the access key when ShouldElementHandleAccessKeysWhenAltIsNotPressed rejects
    /// the sender. The handler is registered for UIElement, so the sender is a UIElement and the
    /// throw guards only an unexpected sender.
    /// </summary>
    private static void OnAccessKeyPressed(object accessKeyTarget, AccessKeyPressedEventArgs e)
    {
        if (e.Handled == false && e.Scope == null)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Alt) != ModifierKeys.Alt)
            {
                if (!ShouldElementHandleAccessKeysWhenAltIsNotPressed(accessKeyTarget as UIElement ?? throw new InvalidOperationException()))
                {
                    // For AccessKeyPressed events, only Alt is a real modifier, thus CTRL, SHIFT should be omited
                    e.Target = null;
                    e.Handled = true;   // use existing handled property to stop event propagation
                }
            }
        }
    }

    /// <summary>
    /// Returns false for null and for an AccessText outside any MenuItem; every other element keeps
    /// Alt-less access keys. So menu items can still be triggered by their letter while other
    /// labels cannot.
    /// </summary>
    private static bool ShouldElementHandleAccessKeysWhenAltIsNotPressed(UIElement element)
    {
        if (element == null)
        {
            return false;
        }

        // Check AccessText elements.
        if (element is AccessText pAccessText)
        {
            if (!IsDecendantOfMenuItem(pAccessText))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Walks up the visual tree with VisualTreeHelper.GetParent until a MenuItem is found (true) or
    /// the root is passed (false).
    /// </summary>
    private static bool IsDecendantOfMenuItem(DependencyObject element)
    {
        while (element != null)
        {
            if (element is MenuItem)
            {
                return true;
            }

            element = VisualTreeHelper.GetParent(element);
        }
        return false;
    }
}
