/*
 * Loads plugin assemblies from the plugins directory tree and takes the output-settings encryption
 * key from the one IEncryptionKeyRegister implementation found there. All the work happens once,
 * inside the constructor. Collect walks the folders recursively, loads each DLL into its own
 * PluginLoadContext and creates an instance of each concrete implementing type. Initialize then
 * chooses the key from those instances. Key stays empty when there is no plugin, when there is
 * more than one, or when the chosen plugin's Key getter throws. After construction it does not
 * change.
 */
using System.Reflection;
using Design.ORiN3.RemoteEngineEx.V1;
using ORiN3.RemoteEngined.Data;

namespace ORiN3.RemoteEngined;

/// <summary>
/// IEncryptionKeyRegisterインターフェースのプラグインを収集し、出力設定の暗号化キーを保有するクラスです。
/// 出力設定の暗号化キー生成プラグインクラスは以下の通りです。
/// (プラグインDLLは、%RemoteEnginePath%\plugins\RemoteEngine フォルダに展開してください。)
/// 
/// - デフォルト実装
/// 　%RemoteEnginePath%\plugins\RemoteEngine\ORiN3.RemoteEngine_DefaultKey_CSharp.dll
/// 
/// 　using Design.ORiN3.RemoteEngineEx.V1;
/// 
/// 　namespace ORiN3.RemoteEngine;
///
/// 　public sealed class DefaultRegister : IEncryptionKeyRegister
/// 　{
/// 　   public string Key { get; }
/// 　}
/// 
/// </summary>
internal class EncKeyCollector : IEncKeyCollector
{
    /// <summary>
    /// Only Initialize assigns this, and a null plugin key is stored as empty, so readers never get
    /// null.
    /// </summary>
    public string Key { get; private set; } = string.Empty;

    private readonly ILocalFileSupplier _localFileSupplier;
    private readonly ILogger<EncKeyCollector> _logger;

    public EncKeyCollector(ILocalFileSupplier localFileSupplier, ILogger<EncKeyCollector> logger)
    {
        _localFileSupplier = localFileSupplier;
        _logger = logger;

        // Because the scan runs here, the key is fixed for this instance's lifetime, and load
        // errors not caught below surface from construction.
        Initialize();
    }

    private void Initialize()
    {
        var implements = Collect();

        // Example: one DLL with one implementing type gives a count of 1, and its key is used. Two
        // implementations anywhere in the tree give 2, which only logs. Zero does nothing.
        if (IsPluginExistsOnlyOne(implements))
        {
            try
            {
                var implement = implements.Single();
                Key = implement.Key ?? string.Empty;
            }
            // プラグインの拡張実装が例外を投げた場合、空文字列のままとする
            catch { }
        }
        else if (IsPluginsExist(implements))
        {
            _logger.LogInformation("Multiple plugins that implement IEncryptionKeyRegister were detected. These plugins are not used.");
        }
    }

    private IEnumerable<IEncryptionKeyRegister> Collect()
    {
        var pluginsDir = _localFileSupplier.GetPluginsDirectory();
        // A missing plugins folder yields an empty list, which leaves Key empty without logging.
        if (!pluginsDir.Exists)
        {
            return [];
        }

        var assemblies = CollectAssemblies(pluginsDir);

        var implements = new List<IEncryptionKeyRegister>();
        foreach (var assembly in assemblies)
        {
            implements.AddRange(CollectImplementation(assembly));
        }

        return implements;
    }

    /// <summary>
    /// Depth-first: a folder's own DLLs come before those of its subfolders, with no depth limit.
    /// </summary>
    private static IEnumerable<Assembly> CollectAssemblies(DirectoryInfo target)
    {
        var assemblies = new List<Assembly>();

        assemblies.AddRange(CollectAssembliesCore(target));

        var subDirectories = target.GetDirectories();
        foreach (var subDirectory in subDirectories)
        {
            assemblies.AddRange(CollectAssemblies(subDirectory));
        }
        return assemblies;
    }

    private static IEnumerable<Assembly> CollectAssembliesCore(DirectoryInfo target)
    {
        // Only this folder's DLLs are read here; subfolders are handled by the recursion in
        // CollectAssemblies.
        var files = target.GetFiles("*.dll", SearchOption.TopDirectoryOnly);

        foreach (var file in files)
        {
            // Each file gets a separate load context built from its own path.
            var plCtx = new PluginLoadContext(file.FullName);
            Assembly assembly;
            try
            {
                // Only BadImageFormatException is caught; other load failures escape this lazy
                // iteration into the caller's AddRange.
                assembly = plCtx.LoadFromAssemblyPath(file.FullName);
            }
            catch (BadImageFormatException)
            {
                // Native (non-managed) DLLs are not assemblies and are skipped.
                continue;
            }
            yield return assembly;
        }
    }

    /// <summary>
    /// The try wraps the whole loop, so the first failure ends the scan of this assembly. Examples
    /// are a type that cannot load, a missing parameterless constructor or a throwing constructor.
    /// Registers found before the failure are kept, and only the message is logged.
    /// </summary>
    private List<IEncryptionKeyRegister> CollectImplementation(Assembly assembly)
    {
        var lst = new List<IEncryptionKeyRegister>();
        try
        {
            var types = assembly.GetTypes();
            foreach (var type in types)
            {
                // Interfaces are excluded but abstract classes are not; creating one throws and
                // lands in the catch below.
                if (typeof(IEncryptionKeyRegister).IsAssignableFrom(type) && !type.IsInterface)
                {
                    // Activator needs a public parameterless constructor, and the pattern check
                    // drops a null result.
                    if (Activator.CreateInstance(type) is IEncryptionKeyRegister register)
                    {
                        lst.Add(register);
                    }
                }
            }
        }
        catch (Exception e)
        {
            _logger.LogInformation("{msg}", e.Message);
        }

        return lst;
    }

    private static bool IsPluginExistsOnlyOne(IEnumerable<IEncryptionKeyRegister> implements)
    {
        // 複数の暗号化キー生成プラグインがある場合は、処理しない。
        return implements.Count() == 1;
    }

    /// <summary>
    /// Strictly more than one. A count of exactly one was handled by the first branch, so this only
    /// separates many from none.
    /// </summary>
    private static bool IsPluginsExist(IEnumerable<IEncryptionKeyRegister> implements)
    {
        return implements.Count() > 1;
    }
}
