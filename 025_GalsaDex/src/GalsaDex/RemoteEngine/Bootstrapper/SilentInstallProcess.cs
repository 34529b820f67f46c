/*
 * Runs a WiX bundle install, upgrade or removal without any dialog by reacting to bootstrapper
 * engine events. The constructor subscribes the handlers and publishes the provider file list as
 * the Providers engine variable. While detection runs, the handlers record related-bundle versions
 * and the main package state in private fields. When detection completes, a running configurator
 * process aborts the run; otherwise ActionType turns the recorded state into a plan request. Plan
 * completion calls Apply with a handle from a hidden Window, and execute completion sets the exit
 * code and shuts the dispatcher down.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using WixToolset.BootstrapperApplicationApi;

namespace GalsaDex.RemoteEngine.Bootstrapper
{
    internal class SilentInstallProcess
    {
        private readonly BootstrapperMain _bootstrapper;
        private readonly Window _window;
        /// <summary>
        /// Holds the detected state of the ORiN3.RemoteEngine package. If detection never reports
        /// that package it stays Unknown, which ActionType treats like an installed package:
        /// install gives Error and uninstall gives Remove.
        /// </summary>
        private PackageState _packageState = PackageState.Unknown;
        /// <summary>
        /// _upgrade is set by a related bundle older than this one, and _downgrade by one that is
        /// equal or newer. When several related bundles are detected, both can become true.
        /// </summary>
        private bool _upgrade = false;
        private bool _downgrade = false;
        /// <summary>
        /// The checks run in order. An explicit Uninstall launch action wins over everything, then
        /// any downgrade blocks, then IsUninstall chooses the removal or install branch. Example:
        /// installing 2.0 over a detected 1.5 sets _upgrade and gives Upgrade, while 2.0 over 2.0
        /// sets _downgrade and gives Error.
        /// </summary>
        private InstallerActionType ActionType
        {
            get
            {
                if (_bootstrapper.BootstrapperCommand.Action == LaunchAction.Uninstall)
                {
                    return InstallerActionType.Remove;
                }

                if (_downgrade)
                {
                    // 下位バージョンはインストールできない
                    return InstallerActionType.Error;
                }

                if (_bootstrapper.IsUninstall)
                {
                    // アンインストールの場合
                    if (_packageState == PackageState.Absent || _upgrade)
                    {
                        return InstallerActionType.Error;
                    }
                    else
                    {
                        return InstallerActionType.Remove;
                    }
                }
                else
                {
                    // インストール
                    if (_upgrade)
                    {
                        return InstallerActionType.Upgrade;
                    }

                    // A fresh install happens only when the package is known to be absent.
                    if (_packageState == PackageState.Absent)
                    {
                        return InstallerActionType.Install;
                    }

                    // インストール済み
                    return InstallerActionType.Error;
                }
            }
        }

        public SilentInstallProcess(BootstrapperMain bootstrapper)
        {
            _bootstrapper = bootstrapper;
            // The handlers are attached here so that the state fields fill in as the engine raises
            // its detection events.
            _bootstrapper.DetectRelatedBundle += this.OnDetectRelatedBundle;
            _bootstrapper.DetectPackageComplete += this.OnDetectPackageComplete;
            _bootstrapper.DetectComplete += this.OnDetectComplete;
            _bootstrapper.PlanComplete += this.OnPlanComplete;
            _bootstrapper.ExecuteComplete += this.OnExecuteComplete;
            _bootstrapper.ExecuteProgress += this.OnExecuteProgress;
            // The window is never shown; it only supplies a native handle for Apply.
            _window = new Window();

            var providers = Utility.ReadProviders(_bootstrapper.Engine);
            // Provider file names are joined with ':'. For example, files a.dll and b.dll give
            // "a.dll:b.dll", and with no providers the variable is an empty string.
            var fileNames = providers.Select(x => x.File);
            var providerListSource = string.Join(':', fileNames);
            _bootstrapper.Engine.SetVariableString("Providers", providerListSource, false);
        }

        private void OnDetectComplete(object? sender, DetectCompleteEventArgs e)
        {
            _bootstrapper.Engine.Log(LogLevel.Standard, "OnDetectComplete");

            // A running orin3.configurator process ends the run with exit code 1 before any plan
            // is made.
            var processNames = GetProcess();
            if (processNames.Length > 0)
            {
                _bootstrapper.Engine.Log(LogLevel.Error, "The following processes are working. Please close them. [" + string.Join(", ", processNames) + "]");
                _bootstrapper.ExitCode = 1;
                _bootstrapper.BootstrapperDispatcher.InvokeShutdown();
                return;
            }

            switch (ActionType)
            {
                case InstallerActionType.Install:
                // Upgrade and Install both plan LaunchAction.Install.
                case InstallerActionType.Upgrade:
                    _bootstrapper.Engine.Plan(LaunchAction.Install);
                    break;

                case InstallerActionType.Remove:
                    _bootstrapper.Engine.Plan(LaunchAction.Uninstall);
                    break;

                case InstallerActionType.Error:
                default:
                    _bootstrapper.Engine.Log(LogLevel.Error, "Failed to " + (_bootstrapper.IsUninstall ? "uninstall" : "install") + ".");
                    _bootstrapper.Engine.Log(LogLevel.Error, $"GalsaDex Runtime (ver. {_bootstrapper.BundleVersion}) is {(_bootstrapper.IsUninstall ? "not installed" : "already installed")}.");
                    // Exit code 1 marks failure, and shutting down the dispatcher ends the run
                    // without planning.
                    _bootstrapper.ExitCode = 1;
                    _bootstrapper.BootstrapperDispatcher.InvokeShutdown();
                    break;
            }
        }

        private void OnExecuteComplete(object? sender, ExecuteCompleteEventArgs e)
        {
            _bootstrapper.Engine.Log(LogLevel.Standard, $"{nameof(OnExecuteComplete)} : {nameof(e.Status)} = {e.Status}");
            // A negative status is a failure HRESULT. The dispatcher shuts down in every case, so
            // execute completion always ends the run.
            if (e.Status < 0)
            {
                _bootstrapper.ExitCode = 1;
            }
            _bootstrapper.BootstrapperDispatcher.InvokeShutdown();
        }

        private void OnPlanComplete(object? sender, PlanCompleteEventArgs e)
        {
            _bootstrapper.Engine.Log(LogLevel.Standard, $"{nameof(OnPlanComplete)} : {nameof(e.Status)} = {e.Status}");
            if (e.Status < 0)
            {
                _bootstrapper.Engine.Log(LogLevel.Error, "Failed to plan the " + (_bootstrapper.IsUninstall ? "uninstall" : "install") + ".");
                _bootstrapper.ExitCode = 1;
                _bootstrapper.BootstrapperDispatcher.InvokeShutdown();
                return;
            }

            // Apply runs synchronously on the hidden window's dispatcher, and EnsureHandle creates
            // the native handle without showing the window.
            _window.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                _bootstrapper.Engine.Apply(new WindowInteropHelper(_window).EnsureHandle());
            }));
        }

        private void OnExecuteProgress(object? sender, ExecuteProgressEventArgs e)
        {
        }

        private void WindowContentRendered(object sender, EventArgs e)
        {
            _bootstrapper.Engine.Log(LogLevel.Standard, "WindowContentRendered");
        }

        private void OnDetectPackageComplete(object? sender, DetectPackageCompleteEventArgs e)
        {
            _bootstrapper.Engine.Log(LogLevel.Standard, $"{nameof(OnDetectPackageComplete)} : {nameof(e.Status)} = {e.Status}, {nameof(e.State)} = {e.State}, {nameof(e.PackageId)} = {e.PackageId}");

            // Only this package's state is kept; other packages are only logged.
            string packageId = "ORiN3.RemoteEngine";
            if (e.PackageId == packageId)
            {
                _packageState = e.State;
            }
        }

        private void OnDetectRelatedBundle(object? sender, DetectRelatedBundleEventArgs e)
        {
            _bootstrapper.Engine.Log(LogLevel.Standard, $"{nameof(OnDetectRelatedBundle)} : {nameof(e.Version)} = {e.Version}");
            // Version.Parse throws on a malformed version string. For example, 1.2.0 against
            // bundle 1.3.0 marks an upgrade, and 1.3.0 against 1.3.0 marks a downgrade.
            var ver = Version.Parse(e.Version);
            if (ver < _bootstrapper.BundleVersion)
            {
                _upgrade = true;
            }
            else
            {
                _downgrade = true;
            }
        }

        /// <summary>
        /// Collects running processes named orin3.configurator, case-insensitively, formatted as
        /// name plus "(PID:n)". A process whose name cannot be read, for example because it has
        /// exited, is skipped through the catch.
        /// </summary>
        private static string[] GetProcess()
        {
            var processes = Process.GetProcesses();
            var runtimeProcess = processes.Where(process =>
            {
                try
                {
                    return string.Equals(process.ProcessName, "orin3.configurator", StringComparison.OrdinalIgnoreCase);
                }
                catch { return false; }
            });

            return runtimeProcess.Select(process => $"{process.ProcessName} (PID:{process.Id})").ToArray();
        }
    }
}
