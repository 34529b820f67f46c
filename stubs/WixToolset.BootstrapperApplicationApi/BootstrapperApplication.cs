// Stand-in for the WiX bootstrapper application API (WixToolset.BootstrapperApplicationApi):
// the base class of a bootstrapper application. The engine (a host program, not built here)
// calls it through IBootstrapperApplication; each callback raises the matching event.
using System;

namespace WixToolset.BootstrapperApplicationApi
{
    /// <summary>The calls the engine makes to a bootstrapper application.</summary>
    public interface IBootstrapperApplication
    {
        void OnCreate(IEngine engine, IBootstrapperCommand command);

        void OnStartup();

        void OnDetectRelatedBundle(string version);

        void OnDetectPackageComplete(string packageId, int hrStatus, PackageState state);

        void OnDetectComplete(int hrStatus);

        void OnPlanComplete(int hrStatus);

        void OnExecuteBegin(int packageCount);

        void OnExecuteProgress(int progressPercentage);

        void OnExecuteComplete(int hrStatus);

        void OnError(int errorCode, string errorMessage);
    }

    /// <summary>
    /// Base of a bootstrapper application: the engine creates it, starts it (which calls Run on the
    /// engine's calling thread) and reports detection, planning and execution through the events.
    /// </summary>
    public abstract class BootstrapperApplication : IBootstrapperApplication
    {
        public event EventHandler<DetectRelatedBundleEventArgs> DetectRelatedBundle;

        public event EventHandler<DetectPackageCompleteEventArgs> DetectPackageComplete;

        public event EventHandler<DetectCompleteEventArgs> DetectComplete;

        public event EventHandler<PlanCompleteEventArgs> PlanComplete;

        public event EventHandler<ExecuteBeginEventArgs> ExecuteBegin;

        public event EventHandler<ExecuteProgressEventArgs> ExecuteProgress;

        public event EventHandler<ExecuteCompleteEventArgs> ExecuteComplete;

        public event EventHandler<ErrorEventArgs> Error;

        /// <summary>Runs the application; when it returns the application is done.</summary>
        protected abstract void Run();

        /// <summary>Called once with the engine and the command the engine was started with.</summary>
        protected virtual void OnCreate(CreateEventArgs args)
        {
        }

        void IBootstrapperApplication.OnCreate(IEngine engine, IBootstrapperCommand command) => OnCreate(new CreateEventArgs(engine, command));

        void IBootstrapperApplication.OnStartup() => Run();

        void IBootstrapperApplication.OnDetectRelatedBundle(string version) => DetectRelatedBundle?.Invoke(this, new DetectRelatedBundleEventArgs(version));

        void IBootstrapperApplication.OnDetectPackageComplete(string packageId, int hrStatus, PackageState state) => DetectPackageComplete?.Invoke(this, new DetectPackageCompleteEventArgs(packageId, hrStatus, state));

        void IBootstrapperApplication.OnDetectComplete(int hrStatus) => DetectComplete?.Invoke(this, new DetectCompleteEventArgs(hrStatus));

        void IBootstrapperApplication.OnPlanComplete(int hrStatus) => PlanComplete?.Invoke(this, new PlanCompleteEventArgs(hrStatus));

        void IBootstrapperApplication.OnExecuteBegin(int packageCount) => ExecuteBegin?.Invoke(this, new ExecuteBeginEventArgs(packageCount));

        void IBootstrapperApplication.OnExecuteProgress(int progressPercentage) => ExecuteProgress?.Invoke(this, new ExecuteProgressEventArgs(progressPercentage));

        void IBootstrapperApplication.OnExecuteComplete(int hrStatus) => ExecuteComplete?.Invoke(this, new ExecuteCompleteEventArgs(hrStatus));

        void IBootstrapperApplication.OnError(int errorCode, string errorMessage) => Error?.Invoke(this, new ErrorEventArgs(errorCode, errorMessage));
    }
}
