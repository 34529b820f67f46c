/*
 * Hosts the managed bundle application. OnCreate stores the engine, the command and the bundle
 * version. Run then picks a mode from the command line and the launch relation, and starts either
 * the wizard window or the silent process. It pumps a WPF dispatcher loop on its own thread until
 * something calls InvokeShutdown, and then calls Engine.Quit with ExitCode.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using GalsaDex.RemoteEngine.Bootstrapper.Properties;
using WixToolset.BootstrapperApplicationApi;

namespace GalsaDex.RemoteEngine.Bootstrapper
{
    public class BootstrapperMain : BootstrapperApplication
    {
        private SilentInstallProcess? _silentInstallProcess;

        /// <summary>
        /// Run pumps this dispatcher's loop; the window calls InvokeShutdown on it to end the loop
        /// so that Run can reach Engine.Quit.
        /// </summary>
        public System.Windows.Threading.Dispatcher BootstrapperDispatcher { get; private set; }

        /// <summary>
        /// This is null until OnCreate runs, and Run and the window both read it, so OnCreate must
        /// come first.
        /// </summary>
        [NotNull]
        public IEngine? Engine { get; private set; }

        [NotNull]
        public IBootstrapperCommand? BootstrapperCommand { get; private set; }

        [NotNull]
        public Version? BundleVersion { get; private set; }

        public static string InstallerTitle => Resources.InstallerTitle;

        public bool IsUninstall { get; private set; }

        public int ExitCode { get; set; }

        public BootstrapperMain()
        {
            BootstrapperDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
        }

        protected override void OnCreate(CreateEventArgs args)
        {
            base.OnCreate(args);
            Engine = args.Engine;
            BootstrapperCommand = args.Command;

            BundleVersion = Version.Parse(Engine.GetVariableVersion("WixBundleVersion"));
        }

        protected override void Run()
        {
            const string ProcessKey = "Global\\EF1D996D-4BEF-4E59-BF98-D3F944516218";
            var separators = new[] { ' ' };
            var splitOptions = StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries;

            // The command line is split on spaces and trimmed, so "/quiet -u" matches, but
            // "-uninstall" or "-U" does not.
            if (BootstrapperCommand.CommandLine.Split(separators, splitOptions).Contains("-u"))
            {
                IsUninstall = true;
            }

            // This is captured again so the dispatcher belongs to the thread that calls
            // Dispatcher.Run below; shutting down another thread's dispatcher would not end this
            // loop.
            BootstrapperDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            Engine.Log(LogLevel.Debug, $"{System.Reflection.MethodBase.GetCurrentMethod()!.Name}: {nameof(BootstrapperCommand.Relation)} = {BootstrapperCommand.Relation}");

            // By preventing the bootstrapper chain being invoked more than once
            // It is possible to prevent multiple instances of the bundle being installed
            // in non-concurrent  mode
            if (BootstrapperCommand.Relation == RelationType.None)
            {

                // The Global\\ prefix puts the name in the machine-wide namespace, and createdNew
                // is false when another process already has it open. The using declaration keeps
                // the handle open until Dispatcher.Run returns.
                using var bootstrapperProcessMutex = new System.Threading.Mutex(false, ProcessKey, out var createdNew);
                if (!createdNew)
                {
                    Engine.Log(LogLevel.Error, "ORiN3 Runtime Installer is already running.");
                }
                else
                {
                    if (BootstrapperCommand.Display != Display.None)
                    {
                        StartBootstrapperWithWindow();
                    }
                    else
                    {
                        StartBootstrapperWithoutWindow();
                    }

                    System.Windows.Threading.Dispatcher.Run();
                }
            }
            else
            {
                // A bundle launched by a related bundle's chain skips the mutex and runs without a
                // window, whatever the display mode.
                StartBootstrapperWithoutWindow();
                System.Windows.Threading.Dispatcher.Run();
            }

            Engine.Quit(ExitCode);
        }

        private void StartBootstrapperWithWindow()
        {
            var mainWindow = new MainWindow(this);

            mainWindow.DataContext = mainWindow;
            mainWindow.Closed += (sender, e) => BootstrapperDispatcher.InvokeShutdown();
            mainWindow.Show();

            // The window subscribes to detection events in its constructor, so it has to exist
            // before detection starts.
            Engine.Detect();
        }

        private void StartBootstrapperWithoutWindow()
        {
            _silentInstallProcess = new SilentInstallProcess(this);

            Engine.Detect();
        }
    }
}
