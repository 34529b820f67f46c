// Stand-in for the WiX bootstrapper application API (WixToolset.BootstrapperApplicationApi):
// the entry that hands a bootstrapper application to the engine that started the process.
// The engine is a host program (Windows) that is not part of this build, so there is nothing
// here to hand the application to.
using System;

namespace WixToolset.BootstrapperApplicationApi
{
    public static class ManagedBootstrapperApplication
    {
        /// <summary>
        /// Hands the application to the engine, which then calls it through
        /// <see cref="IBootstrapperApplication"/> (create, start, detect/plan/execute callbacks)
        /// and returns when the engine is done. Without the engine host it fails.
        /// </summary>
        public static void Run(IBootstrapperApplication application)
        {
            throw new PlatformNotSupportedException("The bootstrapper application must be started by the WiX engine, which is not part of this build.");
        }
    }
}
