// Stand-in for the WiX bootstrapper application API (WixToolset.BootstrapperApplicationApi):
// the data the engine passes with each callback, kept as given.
using System;

namespace WixToolset.BootstrapperApplicationApi
{
    /// <summary>Engine and command handed to the bootstrapper application when it is created.</summary>
    public class CreateEventArgs : EventArgs
    {
        public CreateEventArgs(IEngine engine, IBootstrapperCommand command)
        {
            Engine = engine;
            Command = command;
        }

        public IEngine Engine { get; }

        public IBootstrapperCommand Command { get; }
    }

    /// <summary>Base of the callbacks that carry an HRESULT status (0 or above is success).</summary>
    public abstract class StatusEventArgs : EventArgs
    {
        protected StatusEventArgs(int hrStatus)
        {
            Status = hrStatus;
        }

        public int Status { get; }
    }

    /// <summary>A bundle related to this one (same upgrade code) was found; Version is its version.</summary>
    public class DetectRelatedBundleEventArgs : EventArgs
    {
        public DetectRelatedBundleEventArgs(string version)
        {
            Version = version;
        }

        public string Version { get; }
    }

    /// <summary>Detection of one package of the chain finished.</summary>
    public class DetectPackageCompleteEventArgs : StatusEventArgs
    {
        public DetectPackageCompleteEventArgs(string packageId, int hrStatus, PackageState state)
            : base(hrStatus)
        {
            PackageId = packageId;
            State = state;
        }

        public string PackageId { get; }

        public PackageState State { get; }
    }

    /// <summary>Detection finished.</summary>
    public class DetectCompleteEventArgs : StatusEventArgs
    {
        public DetectCompleteEventArgs(int hrStatus)
            : base(hrStatus)
        {
        }
    }

    /// <summary>Planning finished.</summary>
    public class PlanCompleteEventArgs : StatusEventArgs
    {
        public PlanCompleteEventArgs(int hrStatus)
            : base(hrStatus)
        {
        }
    }

    /// <summary>Execution of the plan begins with the given number of packages.</summary>
    public class ExecuteBeginEventArgs : EventArgs
    {
        public ExecuteBeginEventArgs(int packageCount)
        {
            PackageCount = packageCount;
        }

        public int PackageCount { get; }
    }

    /// <summary>Progress of the package being executed, in percent.</summary>
    public class ExecuteProgressEventArgs : EventArgs
    {
        public ExecuteProgressEventArgs(int progressPercentage)
        {
            ProgressPercentage = progressPercentage;
        }

        public int ProgressPercentage { get; }
    }

    /// <summary>Execution of the plan finished.</summary>
    public class ExecuteCompleteEventArgs : StatusEventArgs
    {
        public ExecuteCompleteEventArgs(int hrStatus)
            : base(hrStatus)
        {
        }
    }

    /// <summary>The engine met an error.</summary>
    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(int errorCode, string errorMessage)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }

        public int ErrorCode { get; }

        public string ErrorMessage { get; }
    }
}
