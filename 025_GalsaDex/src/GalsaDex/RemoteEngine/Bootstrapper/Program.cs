/*
 * Creates the bootstrapper and hands it to the managed host; Main returns 0, and the engine gets
 * ExitCode through Quit.
 */
using WixToolset.BootstrapperApplicationApi;

namespace GalsaDex.RemoteEngine.Bootstrapper
{
    class Program
    {
        static int Main(string[] args)
        {
            var bootstrapper = new BootstrapperMain();
            ManagedBootstrapperApplication.Run(bootstrapper);

            return 0;
        }
    }
}
