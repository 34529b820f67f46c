/*
 * Gives a plugin its own assembly load context. Managed and native dependencies are resolved from
 * the plugin's dependency manifest through AssemblyDependencyResolver.
 */
using System;
using System.Reflection;
using System.Runtime.Loader;

namespace ORiN3.RemoteEngined
{
    public class PluginLoadContext : AssemblyLoadContext
    {
        private readonly AssemblyDependencyResolver _resolver;

        public PluginLoadContext(string pluginPath)
        {
            _resolver = new AssemblyDependencyResolver(pluginPath);
        }

        protected override Assembly? Load(AssemblyName assemblyName)
        {
            string? assemblyPath = _resolver.ResolveAssemblyToPath(assemblyName);
            if (assemblyPath != null)
            {
                return LoadFromAssemblyPath(assemblyPath);
            }

            // Null defers to the default context, so assemblies the plugin does not carry are
            // shared with the host.
            return null;
        }

        protected override nint LoadUnmanagedDll(string unmanagedDllName)
        {
            string? libraryPath = _resolver.ResolveUnmanagedDllToPath(unmanagedDllName);
            if (libraryPath != null)
            {
                return LoadUnmanagedDllFromPath(libraryPath);
            }

            // Zero tells the runtime to use its default native library search.
            return IntPtr.Zero;
        }
    }
}
