/*
 * Drives the install wizard as a state machine over _uiState. The path is Start, then Eula and
 * SelectProvider (if providers exist) for install or upgrade, then Confirm, Progress and End; Back
 * retraces the same path. Detection events set _upgrade, _downgrade and _packageState, which
 * ActionType turns into install, upgrade or remove, and DetectComplete opens the first page.
 * Confirming calls Plan; OnPlanComplete calls Apply, and the execute events show progress and then
 * the end page. Engine handlers that touch controls marshal onto the window's dispatcher, and
 * closing is refused until the End state.
 */
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using GalsaDex.RemoteEngine.Bootstrapper.Panels;
using GalsaDex.RemoteEngine.Bootstrapper.Properties;
using WixToolset.BootstrapperApplicationApi;

namespace GalsaDex.RemoteEngine.Bootstrapper
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Holds the page that is shown; the Next, Back and close handlers switch on it, and each
        /// Show method sets it last.
        /// </summary>
        private enum UIState
        {
            Start,
            Eula,
            SelectProvider,
            Confirm,
            Progress,
            End,
        }

        private readonly StartPanel _startPanel;
        private readonly EulaPanel _eulaPanel;
        private readonly SelectProviderPanel _selectProviderPanel;
        private readonly ConfirmPanel _confirmPanel;
        private readonly ProgressPanel _progressPanel;
        private readonly SelectProviderPanelViewModel _selectProviderPanelViewModel;
        private readonly EndPanel _endPanel;
        private readonly BootstrapperMain _bootstrapper;

        /// <summary>
        /// Set when a related bundle is older than this one; in ActionType it wins over the package
        /// state.
        /// </summary>
        private bool _upgrade;

        /// <summary>
        /// Set only by OnExecuteComplete, and only when the status is 0.
        /// </summary>
        private bool _installerProcessSucceeded;

        /// <summary>
        /// Set by engine errors or a confirmed cancel; it selects the canceled message when the run
        /// did not succeed.
        /// </summary>
        private bool _installerProcessCanceled;

        /// <summary>
        /// Once Plan has been called, cancel and close stop showing the end page themselves.
        /// </summary>
        private bool _installerProcessStarted;

        /// <summary>
        /// Set when a related bundle has the same or a higher version; detection then goes straight
        /// to the end page.
        /// </summary>
        private bool _downgrade;

        private UIState _uiState;

        /// <summary>
        /// The detected state of the one package id checked in OnDetectPackageComplete.
        /// </summary>
        private PackageState _packageState;

        /// <summary>
        /// Example: an older related bundle gives Upgrade even when the package is present; with no
        /// such bundle, Absent gives Install, and any other state gives Remove.
        /// </summary>
        private InstallerActionType ActionType
        {
            get
            {
                if (_upgrade)
                {
                    return InstallerActionType.Upgrade;
                }
                else if (_packageState == PackageState.Absent)
                {
                    return InstallerActionType.Install;
                }
                else
                {
                    return InstallerActionType.Remove;
                }
            }
        }

        public MainWindow(BootstrapperMain bootstrapper)
        {
            _startPanel = new StartPanel();
            _eulaPanel = new EulaPanel();
            _selectProviderPanel = new SelectProviderPanel();
            _confirmPanel = new ConfirmPanel();
            _progressPanel = new ProgressPanel();
            _selectProviderPanelViewModel = new SelectProviderPanelViewModel();
            _endPanel = new EndPanel();

            // The panels exist before InitializeComponent builds the XAML controls (Container and
            // the buttons) that the later code sets.
            InitializeComponent();

            _selectProviderPanel.DataContext = _selectProviderPanelViewModel;

            Title = $"{BootstrapperMain.InstallerTitle} {bootstrapper.BundleVersion.Major}.{bootstrapper.BundleVersion.Minor}.{bootstrapper.BundleVersion.Build}";

            _bootstrapper = bootstrapper;
            // These handlers are attached before StartBootstrapperWithWindow calls Engine.Detect,
            // so no detection event is missed.
            _bootstrapper.DetectPackageComplete += OnDetectPackageComplete;
            _bootstrapper.PlanComplete += OnPlanComplete;
            _bootstrapper.Error += Bootstrapper_Error;
            _bootstrapper.ExecuteProgress += OnExecuteProgress;
            _bootstrapper.ExecuteComplete += OnExecuteComplete;
            _bootstrapper.ExecuteBegin += OnExecuteBegin;
            _bootstrapper.DetectRelatedBundle += OnDetectRelatedBundle;
            _bootstrapper.DetectComplete += OnDetectComplete;
            // These only toggle Next while the EULA page is showing; ShowEulaPage reads the
            // checkbox again when the page is entered.
            _eulaPanel.AcceptAgreementCheck.Checked += (o, e) =>
            {
                if (_uiState == UIState.Eula) NextButton.IsEnabled = true;
            };
            _eulaPanel.AcceptAgreementCheck.Unchecked += (o, e) =>
            {
                if (_uiState == UIState.Eula) NextButton.IsEnabled = false;
            };
            BackButton.Content = Properties.Resources.BackButton;
            BackButton.IsEnabled = false;
            NextButton.Content = Properties.Resources.NextButton;
            // Next stays disabled until OnDetectComplete shows the start page, so the user cannot
            // move on before detection ends.
            NextButton.IsEnabled = false;
            CancelButton.Content = Properties.Resources.CancelButton;
            CancelButton.IsEnabled = true;

            var providerInfos = Utility.ReadProviders(_bootstrapper.Engine);
            // All providers sit under one root node labelled by a resource string; the children
            // are sorted by Name and point back to the root through Parent.
            var item = new TreeItemViewModel
            {
                Name = Properties.Resources.Provider
            };
            foreach (var e in providerInfos.OrderBy(x => x.Name).ToArray())
            {
                var item2 = new TreeItemViewModel
                {
                    Name = e.Name,
                    File = e.File,
                    Parent = item,
                };
                item.Children.Add(item2);
            }
            _selectProviderPanelViewModel.TreeData.Add(item);
        }

        private void Bootstrapper_Error(object? sender, ErrorEventArgs e)
        {
            // Marks the run as canceled, so the end page shows the canceled message rather than a
            // failure message, unless success was already recorded.
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                _installerProcessCanceled = true;
                ShowEndPage();
            }));
        }

        private void OnDetectRelatedBundle(object? sender, DetectRelatedBundleEventArgs e)
        {
            // Example with this bundle at 2.1.0: a related 2.0.0 sets _upgrade, while 2.1.0 or 3.0
            // sets _downgrade. Several related bundles can set both flags, and _downgrade then
            // wins.
            if (Version.Parse(e.Version) < _bootstrapper.BundleVersion)
            {
                _upgrade = true;
            }
            else
            {
                _downgrade = true;
            }
        }

        private void NextButtonClick(object sender, RoutedEventArgs e)
        {
            switch (_uiState)
            {
                case UIState.Start:
                    // Install and upgrade go through the license agreement; removal goes straight
                    // to confirmation.
                    if (ActionType == InstallerActionType.Install || ActionType == InstallerActionType.Upgrade)
                    {
                        ShowEulaPage();
                    }
                    else
                    {
                        ShowConfirmPage();
                    }
                    break;
                case UIState.Eula:
                    // The provider page is skipped when the view model reports no providers.
                    if (_selectProviderPanelViewModel.ProviderCount > 0)
                    {
                        ShowSelectProviderPage();
                    }
                    else
                    {
                        ShowConfirmPage();
                    }
                    break;
                case UIState.SelectProvider:
                    // The selected files are joined with ':' into the Providers engine variable,
                    // so a.dll and b.dll give "a.dll:b.dll"; selecting none gives an empty string.
                    var files = string.Join(':', _selectProviderPanelViewModel.SelectedProviders.Select(x => x.File));
                    _bootstrapper.Engine.SetVariableString("Providers", files, false);
                    ShowConfirmPage();
                    break;
                case UIState.Confirm:
                    // If any matching process is running, a dialog lists it; the dialog gets the
                    // getter so it can query again.
                    var process = GetProcess();
                    if (process.Length > 0)
                    {
                        // A false or null dialog result counts as cancel. CancelAction still asks
                        // for confirmation, and if the user declines, the wizard stays on Confirm.
                        var cancel = !ShowWorkingProcessWindow(GetProcess);
                        if (cancel)
                        {
                            CancelAction();
                            break;
                        }
                    }

                    if (ActionType == InstallerActionType.Install || ActionType == InstallerActionType.Upgrade)
                    {
                        InstallAction();
                    }
                    else
                    {
                        RemoveAction();
                    }
                    break;
                // There is no forward step once execution has begun or finished.
                case UIState.Progress:
                case UIState.End:
                    break;
                default:
                    break;
            }
        }

        private void BackButtonClick(object sender, RoutedEventArgs e)
        {
            switch (_uiState)
            {
                case UIState.Start:
                case UIState.Eula:
                    ShowStartPage();
                    break;
                case UIState.SelectProvider:
                    ShowEulaPage();
                    break;
                // Back from Confirm returns to the page that Next came from, mirroring the Eula
                // and SelectProvider branches of NextButtonClick.
                case UIState.Confirm:
                    if (ActionType == InstallerActionType.Install || ActionType == InstallerActionType.Upgrade)
                    {
                        if (_selectProviderPanelViewModel.ProviderCount > 0)
                        {
                            ShowSelectProviderPage();
                        }
                        else
                        {
                            ShowEulaPage();
                        }
                    }
                    else
                    {
                        ShowStartPage();
                    }
                    break;
                case UIState.Progress:
                case UIState.End:
                    break;
                default:
                    break;
            }
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            CancelAction();
        }

        private void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Before End, a close is always refused. Before Plan it offers to cancel; after Plan
            // it is ignored until execution finishes.
            if (_uiState != UIState.End)
            {
                e.Cancel = true;

                if (!_installerProcessStarted)
                {
                    CancelAction();
                }
            }
        }

        private void ShowStartPage()
        {
            BackButton.IsEnabled = false;
            NextButton.IsEnabled = true;
            NextButton.Content = Properties.Resources.NextButton;
            Container.Child = _startPanel;
            _uiState = UIState.Start;
        }

        private void ShowEulaPage()
        {
            BackButton.IsEnabled = true;
            // IsChecked is bool?, so an indeterminate checkbox counts as not accepted.
            NextButton.IsEnabled = _eulaPanel.AcceptAgreementCheck.IsChecked ?? false;
            NextButton.Content = Properties.Resources.NextButton;
            Container.Child = _eulaPanel;

            _uiState = UIState.Eula;
        }

        private void ShowSelectProviderPage()
        {
            BackButton.IsEnabled = true;
            NextButton.IsEnabled = true;
            NextButton.Content = Properties.Resources.NextButton;
            Container.Child = _selectProviderPanel;
            _uiState = UIState.SelectProvider;
        }

        private void ShowConfirmPage()
        {
            _confirmPanel.Message.Text = ActionType == InstallerActionType.Install
                ? Properties.Resources.ConfirmInstallMessage
                : ActionType == InstallerActionType.Upgrade
                    ? Properties.Resources.ConfirmUpgradeMessage
                    : Properties.Resources.ConfirmRemoveMessage;
            _confirmPanel.Direction.Text = ActionType == InstallerActionType.Install
                ? Properties.Resources.ConfirmInstallDirection
                : ActionType == InstallerActionType.Upgrade
                    ? Properties.Resources.ConfirmUpgradeDirection
                    : Properties.Resources.ConfirmRemoveDirection;

            BackButton.IsEnabled = true;
            NextButton.IsEnabled = true;
            NextButton.Content = ActionType == InstallerActionType.Install
                ? Properties.Resources.InstallButton
                : ActionType == InstallerActionType.Upgrade
                    ? Properties.Resources.UpgradeButton
                    : Properties.Resources.RemoveButton;
            Container.Child = _confirmPanel;

            _uiState = UIState.Confirm;
        }

        private void ShowProgressPage()
        {
            _progressPanel.Message.Text = ActionType == InstallerActionType.Install
                ? Properties.Resources.InstallingMessage
                : ActionType == InstallerActionType.Upgrade
                    ? Properties.Resources.UpgradingMessage
                    : Properties.Resources.RemovingMessage;
            // Back and Next are hidden and Cancel is disabled, so nothing can interrupt the engine
            // while it executes.
            BackButton.Visibility = Visibility.Collapsed;
            NextButton.Visibility = Visibility.Collapsed;
            CancelButton.IsEnabled = false;
            Container.Child = _progressPanel;

            _uiState = UIState.Progress;
        }

        private void ShowEndPage()
        {
            // The order of precedence is downgrade, then success by action, then canceled, then
            // failure by action. For example, a remove that ends with a nonzero status and no
            // cancel shows RemoveFailedMessage.
            _endPanel.Message.Text = _downgrade
                ? Properties.Resources.DowngradeDetectedMessage
                : _installerProcessSucceeded
                    ? ActionType == InstallerActionType.Install
                        ? Properties.Resources.InstallSucceededMessage
                        : ActionType == InstallerActionType.Upgrade
                            ? Properties.Resources.UpgradeSucceededMessage
                            : Properties.Resources.RemoveSucceededMessage
                    : _installerProcessCanceled
                        ? Properties.Resources.CanceledMessage
                        : ActionType == InstallerActionType.Install
                            ? Properties.Resources.InstallFailedMessage
                            : ActionType == InstallerActionType.Upgrade
                                ? Properties.Resources.UpgradeFailedMessage
                                : Properties.Resources.RemoveFailedMessage;

            BackButton.Visibility = Visibility.Collapsed;
            NextButton.Visibility = Visibility.Collapsed;
            // Cancel becomes Finish; in the End state, CancelAction shuts the dispatcher down
            // instead of asking.
            CancelButton.Content = Properties.Resources.FinishButton;
            CancelButton.IsEnabled = true;
            Container.Child = _endPanel;

            _uiState = UIState.End;
        }

        private bool ShowWorkingProcessWindow(Func<string[]> processGetter)
        {
            // ShowDialog returns bool?, and a null result is treated as false.
            return new WorkingProcessWindow(processGetter)
            {
                Owner = this
            }.ShowDialog() ?? false;
        }

        private void InstallAction()
        {
            BackButton.IsEnabled = false;
            NextButton.IsEnabled = false;
            CancelButton.IsEnabled = false;

            // The result arrives in OnPlanComplete, which either calls Apply or shows the end
            // page.
            _bootstrapper.Engine.Plan(LaunchAction.Install);

            // Set after Plan, so later cancel or close requests no longer jump straight to the end
            // page.
            _installerProcessStarted = true;
        }

        private void RemoveAction()
        {
            BackButton.IsEnabled = false;
            NextButton.IsEnabled = false;
            CancelButton.IsEnabled = false;

            _bootstrapper.Engine.Plan(LaunchAction.Uninstall);

            _installerProcessStarted = true;
        }

        private void CancelAction()
        {
            if (_uiState != UIState.End)
            {
                // Only a Yes answer records the cancellation; before Plan, it also ends the wizard
                // with the canceled message.
                if (MessageBox.Show(Properties.Resources.CancelConfirmMessage, BootstrapperMain.InstallerTitle, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    _installerProcessCanceled = true;

                    if (!_installerProcessStarted)
                    {
                        ShowEndPage();
                    }
                }
            }
            else
            {
                // In the End state this ends the dispatcher loop in BootstrapperMain.Run.
                _bootstrapper.BootstrapperDispatcher.InvokeShutdown();
            }
        }

        private void OnDetectPackageComplete(object? sender, DetectPackageCompleteEventArgs e)
        {
            _bootstrapper.Engine.Log(LogLevel.Standard, $"{nameof(OnDetectPackageComplete)} : {nameof(DetectPackageCompleteEventArgs.Status)} = {e.Status}, {nameof(DetectPackageCompleteEventArgs.State)} = {e.State}, {nameof(DetectPackageCompleteEventArgs.PackageId)} = {e.PackageId}");
            var pkgId = "ORiN3.RemoteEngine";
            // Other packages are only logged; this id alone decides between install and remove.
            if (e.PackageId == pkgId)
            {
                _packageState = e.State;
            }
        }

        void OnDetectComplete(object? sender, DetectCompleteEventArgs e)
        {
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                // A related bundle of the same or a newer version stops the wizard before the
                // start page, with the downgrade message.
                if (_downgrade)
                {
                    ShowEndPage();
                }
                else
                {
                    ShowStartPage();
                }
            }));
        }

        void OnPlanComplete(object? sender, PlanCompleteEventArgs e)
        {
            _bootstrapper.Engine.Log(LogLevel.Standard, $"{nameof(OnPlanComplete)} : {nameof(PlanCompleteEventArgs.Status)} = {e.Status}");

            // A negative HRESULT means planning failed; nothing is applied and the end page is
            // shown with the failed message.
            if (e.Status >= 0)
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    // Apply runs inside Invoke because the window handle is read on the window's
                    // thread; that handle is passed to the engine as the parent window.
                    _bootstrapper.Engine.Apply(new WindowInteropHelper(this).Handle);
                }));
            }
            else
            {
                Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(ShowEndPage));
            }
        }

        private void OnExecuteBegin(object? sender, ExecuteBeginEventArgs e)
        {
            _bootstrapper.Engine.Log(LogLevel.Standard, $"{nameof(OnExecuteBegin)} : {nameof(ExecuteBeginEventArgs.PackageCount)} = {e.PackageCount}");
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(ShowProgressPage));
        }

        void OnExecuteProgress(object? sender, ExecuteProgressEventArgs e)
        {
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                // The progress bar follows each percentage the engine reports.
                _progressPanel.Progress.Value = e.ProgressPercentage;
            }));
        }

        void OnExecuteComplete(object? sender, ExecuteCompleteEventArgs e)
        {
            _bootstrapper.Engine.Log(LogLevel.Standard, $"{nameof(OnExecuteComplete)} : {nameof(ExecuteCompleteEventArgs.Status)} = {e.Status}");
            Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                // Only status 0 counts as success; any other HRESULT, negative or positive, leads
                // to a failed or canceled message.
                _installerProcessSucceeded = (e.Status == 0);
                ShowEndPage();
            }));
        }

        private string[] GetProcess()
        {
            // Reading ProcessName can throw for a process that has exited or cannot be queried, so
            // such a process is skipped and the scan does not fail.
            static bool find(Process process)
            {
                try
                {
                    return (string.Equals(process.ProcessName, "orin3.configurator", StringComparison.OrdinalIgnoreCase));
                }
                catch
                {
                }
                return false;
            }

            // Each match becomes "name (PID:n)", and the name match ignores case; an empty array
            // means no such process is running.
            return Process.GetProcesses()
                .Where(find)
                .Select(x => $"{x.ProcessName} (PID:{x.Id})")
                .ToArray();
        }
    }
}
