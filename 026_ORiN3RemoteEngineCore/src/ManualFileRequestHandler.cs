/*
 * Serves provider manuals, the engine manual and provider license pages over HTTP from files on
 * disk. ShowDocumentAsync splits the request path and dispatches on the first segment to the
 * manual or license handlers. Those handlers either fill an HTML template with generated markup or
 * pass a resolved file to the file sender. Provider documents are found through two shared caches
 * keyed by "uniqueId/version" that map cultures to directories; UpdateDictAsync fills them from
 * provider configs when a lookup misses, and the manual index page refreshes them on every visit.
 * Every file path taken from a request goes through GetFullPathInside, and a FileNotFoundException
 * raised anywhere becomes a 404 response.
 */
using System.Buffers;
using System.Collections.Concurrent;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Microsoft.AspNetCore.Http;
using NuGet.Versioning;
using System.Globalization;
using System.IO.Abstractions;
using ORiN3.Provider.Config;
using ORiN3.RemoteEngine.Core.ProviderEnumeration;
using ORiN3.RemoteEngine.Core.Properties;
using ORiN3.RemoteEngine.Exceptions;

namespace ORiN3.RemoteEngine.Core;

/// <summary>
/// The two caches are shared by all requests this instance handles and are concurrent dictionaries,
/// so lookups and writes from parallel requests can interleave.
/// </summary>
internal class ManualFileRequestHandler
{
    private readonly IFileSender _fileSender;

    private readonly IFileSystem _fileSystem;

    private readonly IProviderEnumerator _providerEnumerator;

    /// <summary>
    /// Maps "uniqueId/version" to manual locations per culture, with CultureInfo.InvariantCulture
    /// standing for the config key "default". An empty inner dictionary marks a key that was still
    /// missing after a refresh.
    /// </summary>
    private readonly ConcurrentDictionary<string, ConcurrentDictionary<CultureInfo, ManualPathInfo>> _manualBasePathDict = new();

    /// <summary>
    /// Same layout as the manual cache, but each culture maps to a license directory and the
    /// provider's display name.
    /// </summary>
    private readonly ConcurrentDictionary<string, ConcurrentDictionary<CultureInfo, LicensePathInfo>> _licenseBasePathDict = new();

    /// <summary>
    /// Matches file names "license" or "license.&lt;anything&gt;" in any letter case: "LICENSE" and
    /// "License.txt" match, while "licenses.txt" and "license." do not, because a dot must be
    /// followed by at least one character.
    /// </summary>
    private readonly Regex _licenseFileRegex = new Regex("^license(\\..+|)$", RegexOptions.IgnoreCase);

    private readonly string _wwwrootDir;

    private readonly string _exeDir;

    public ManualFileRequestHandler(IFileSystem fileSystem, IProviderEnumerator providerEnumerator, IFileSender fileSender)
    {
        _fileSystem = fileSystem;
        _fileSender = fileSender;
        _providerEnumerator = providerEnumerator;
        // Templates and static files are read from a wwwroot directory next to the executing
        // assembly, not from the current working directory.
        string location = Assembly.GetExecutingAssembly().Location;
        _exeDir = _fileSystem.FileInfo.New(location).Directory.FullName;
        _wwwrootDir = fileSystem.Path.Combine(_exeDir, "wwwroot");
    }

    /// <summary>
    /// Empty segments are dropped, so "/manual//x" yields ["manual","x"]; the first segment picks
    /// the handler and the remaining segments are passed on to it.
    /// </summary>
    public async Task ShowDocumentAsync(HttpContext context, CancellationToken cancellationToken)
    {
        try
        {
            string[] pathSegments = context.Request.Path.ToString().Split("/", StringSplitOptions.RemoveEmptyEntries);
            switch (pathSegments[0])
            {
                case "manual":
                    await ShowManualPage(context, pathSegments[1..], cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                    break;
                case "license":
                    await ShowLicensePage(context, pathSegments[1..], cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                    break;
                default:
                    context.Response.StatusCode = 404;
                    context.Response.BodyWriter.Write(Encoding.UTF8.GetBytes("<html><head><title>404 - Not Found</title></head><body><h1>404 - Not Found</h1></body></html>"));
                    break;
            }
        }
        catch (FileNotFoundException ex)
        {
            // Handlers signal a missing document by throwing FileNotFoundException. The HTML body
            // is written only when the missing name ends in .html or .htm, so a missing image or
            // script gets a bare 404.
            context.Response.StatusCode = 404;
            if (ex.FileName != null)
            {
                IFileInfo fileInfo = _fileSystem.FileInfo.New(ex.FileName);
                string extension = fileInfo.Extension;
                if (extension == ".html" || extension == ".htm")
                {
                    context.Response.BodyWriter.Write(Encoding.UTF8.GetBytes("<html><head><title>404 - Not Found</title></head><body><h1>404 - Not Found</h1></body></html>"));
                }
            }
        }
    }

    /// <summary>
    /// With segments below /manual, routes to a provider manual, the engine manual or a wwwroot
    /// file. With no segments, renders the provider index table.
    /// </summary>
    private async Task ShowManualPage(HttpContext context, string[] paths, CancellationToken cancellationToken)
    {
        if (paths.Length != 0)
        {
            switch (paths[0])
            {
                case "provider":
                    await ShowProviderManualAsync(context, paths[1..], cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                    break;
                case "remoteengine":
                    await ShowRemoteEngineManualAsync(context, paths[1..], cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                    break;
                default:
                    await _fileSender.SendFileAsync(httpResponse: context.Response, fullFilePath: GetFullPathInside(_wwwrootDir, paths), cancellationToken: cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                    break;
            }
            return;
        }
        // Links in the table start with the relative "provider/", so they resolve under /manual/
        // only when the page URL ends with a slash.
        if (context.Request.Path.Value?.EndsWith('/') == false)
        {
            context.Response.Redirect(context.Request.Path + "/");
        }
        // The culture from the query string is escaped before it goes into link URLs. Without it,
        // links use "default", which the manual and license handlers map to the invariant culture.
        string culture = Uri.EscapeDataString(context.Request.Query["culture"].FirstOrDefault("default") ?? "default");
        // The template is filled by string.Format with the rows as {0}, so any other literal
        // braces in it must be doubled or Format throws.
        string htmlTemplate = _fileSystem.File.ReadAllText(_fileSystem.Path.Combine(_wwwrootDir, "index_template.html"));
        ProviderInformation[] array = (await _providerEnumerator.GetAvailableProvidersAsync(GetAvailableProvidersPathTypeOption.All, cancellationToken).ConfigureAwait(continueOnCapturedContext: false)).Item1;
        // Refreshing the caches here lets the links rendered below be found by
        // ShowProviderManualAsync and ShowProviderLicenseAsync without a cache miss.
        await UpdateDictAsync(array, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        StringBuilder tableBuilder = new StringBuilder();
        List<ORiN3ProviderConfig> source = new List<ORiN3ProviderConfig>();
        foreach (ProviderInformation providerInformation in array)
        {
            ORiN3ProviderConfig item = await ORiN3ProviderConfigReader.ReadAsync(providerInformation.Config, cancellationToken).ConfigureAwait(false);
            source.Add(item);
        }
        // Configs that share a UniqueId form one group, and each group becomes one table row that
        // covers all of its versions.
        IEnumerable<IGrouping<string, ORiN3ProviderConfig>> enumerable = from config in source
                                                                         group config by config.UniqueId;
        List<(string, StringBuilder)> list = new List<(string, StringBuilder)>();
        foreach (IGrouping<string, ORiN3ProviderConfig> item2 in enumerable)
        {
            // An exception while building one group's row drops only that row; the other providers
            // are still listed.
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                // Sorted newest first using NuGet ordering, so "1.10.0" ranks above "1.9.0" and
                // "1.0.0" above "1.0.0-beta". The first element supplies the row's name, version
                // and main button.
                ORiN3ProviderConfig[] array3 = (from x in item2
                                                select x into x
                                                orderby NormalizeVersion(x) descending
                                                select x).ToArray();
                ORiN3ProviderConfig providerConfig = array3.First();
                Dictionary<string, string> manual = providerConfig.Manual;
                Dictionary<string, string> license = providerConfig.License;
                stringBuilder.Append("<tr>");
                stringBuilder.Append($"<td>{providerConfig.ActualProviderName}</td>");
                stringBuilder.Append($"<td>{providerConfig.Version}</td>");
                // The cell is active when any version has a default manual. The main button is
                // enabled only if the newest version has one, and older versions that have one go
                // into the dropdown. Example: 2.0.0 without a manual and 1.0.0 with one give a
                // disabled Show button and a dropdown listing 1.0.0.
                if (item2.Any((ORiN3ProviderConfig config) => config.Manual?.ContainsKey("default") ?? false))
                {
                    string text = "provider/" + providerConfig.UniqueId + "/" + providerConfig.Version + "/" + culture + "/";
                    stringBuilder.Append("<td><div class=\"btn-group\">");
                    if (manual?.ContainsKey("default") == true)
                    {
                        stringBuilder.Append($"<a class=\"btn btn-primary\" href=\"{text}\">Show</a>");
                    }
                    else
                    {
                        stringBuilder.Append("<button class=\"btn btn-secondary\" disabled>Show</button>");
                    }
                    ORiN3ProviderConfig[] array4 = (from config in array3
                                                    where config != providerConfig && (config.Manual?.ContainsKey("default") ?? false)
                                                    select config).ToArray();
                    stringBuilder.Append($"<button type=\"button\" class=\"btn {((array4.Length == 0) ? "btn-secondary" : "btn-primary")} dropdown-toggle dropdown-toggle-split\" data-bs-toggle=\"dropdown\" aria-expanded=\"false\" {((array4.Length == 0) ? "disabled" : "")}><span class=\"visually-hidden\">Toggle Dropdown</span></button><ul class=\"dropdown-menu\">");
                    if (array4.Length != 0)
                    {
                        ORiN3ProviderConfig[] array5 = array4;
                        foreach (ORiN3ProviderConfig config2 in array5)
                        {
                            stringBuilder.Append($"<li><a class=\"dropdown-item\" href=\"provider/{config2.UniqueId}/{config2.Version}/{culture}/\">{config2.Version}</a></li>");
                        }
                    }
                    stringBuilder.Append("</ul>");
                    stringBuilder.Append("</div></td>");
                }
                else
                {
                    // No version in the group has a default manual, so both buttons are rendered
                    // disabled.
                    stringBuilder.Append("<td><div class=\"btn-group\"><button class=\"btn btn-secondary\" disabled>Show</button><button type=\"button\" class=\"btn btn-secondary dropdown-toggle dropdown-toggle-split\" data-bs-toggle=\"dropdown\" aria-expanded=\"false\" disabled><span class=\"visually-hidden\">Toggle Dropdown</span></button></div></td>");
                }
                // Same layout as the manual cell, but it checks the License map and builds
                // absolute links under /license/provider/.
                if (item2.Any((ORiN3ProviderConfig config) => config.License?.ContainsKey("default") ?? false))
                {
                    string text2 = "/license/provider/" + providerConfig.UniqueId + "/" + providerConfig.Version + "/" + culture + "/";
                    stringBuilder.Append("<td><div class=\"btn-group\">");
                    if (license?.ContainsKey("default") == true)
                    {
                        stringBuilder.Append($"<a class=\"btn btn-primary\" href=\"{text2}\">Show</a>");
                    }
                    else
                    {
                        stringBuilder.Append("<button class=\"btn btn-secondary\" disabled>Show</button>");
                    }
                    ORiN3ProviderConfig[] array6 = (from config in array3
                                                    where config != providerConfig && (config.License?.ContainsKey("default") ?? false)
                                                    select config).ToArray();
                    stringBuilder.Append($"<button type=\"button\" class=\"btn {((array6.Length == 0) ? "btn-secondary" : "btn-primary")} dropdown-toggle dropdown-toggle-split\" data-bs-toggle=\"dropdown\" aria-expanded=\"false\" {((array6.Length == 0) ? "disabled" : "")}><span class=\"visually-hidden\">Toggle Dropdown</span></button><ul class=\"dropdown-menu\">");
                    if (array6.Length != 0)
                    {
                        ORiN3ProviderConfig[] array7 = array6;
                        foreach (ORiN3ProviderConfig config3 in array7)
                        {
                            stringBuilder.Append($"<li><a class=\"dropdown-item\" href=\"/license/provider/{config3.UniqueId}/{config3.Version}/{culture}/\">{config3.Version}</a></li>");
                        }
                    }
                    stringBuilder.Append("</ul>");
                    stringBuilder.Append("</div></td>");
                }
                else
                {
                    stringBuilder.Append("<td><div class=\"btn-group\"><button class=\"btn btn-secondary\" disabled>Show</button><button type=\"button\" class=\"btn btn-secondary dropdown-toggle dropdown-toggle-split\" data-bs-toggle=\"dropdown\" aria-expanded=\"false\" disabled><span class=\"visually-hidden\">Toggle Dropdown</span></button></div></td>");
                }
                stringBuilder.AppendLine("</tr>");
                // The display name is kept beside the row so the rows can be ordered by it below.
                list.Add((providerConfig.ActualProviderName, stringBuilder));
            }
            catch
            {
            }
        }
        // Rows are ordered by provider display name with string.CompareTo, which compares
        // culture-sensitively.
        list.Sort(((string, StringBuilder) a, (string, StringBuilder) b) => a.Item1.CompareTo(b.Item1));
        foreach (var (_, item3) in list)
        {
            tableBuilder.Append(item3);
        }
        string content = string.Format(htmlTemplate, tableBuilder.ToString());
        await context.Response.WriteAsync(content, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        // A missing or unparseable Version ranks as 0.0.0, so such configs sort below any higher
        // version and never make the ordering throw.
        static NuGetVersion NormalizeVersion(ORiN3ProviderConfig x)
        {
            if (!NuGetVersion.TryParse(x.Version ?? "0.0.0", out var result))
            {
                result = new NuGetVersion(0, 0, 0);
            }
            return result;
        }
    }

    /// <summary>
    /// Expects segments uniqueId, version and culture, optionally followed by a file path inside
    /// the manual; fewer than three segments yield a 404.
    /// </summary>
    private async Task ShowProviderManualAsync(HttpContext context, string[] paths, CancellationToken cancellationToken)
    {
        if (paths.Length <= 2)
        {
            throw new FileNotFoundException(string.Empty, "index.html");
        }
        string uniqueId = paths[0];
        string version = paths[1];
        // Lowercasing lets "Default" match the "default" check, and CultureInfo accepts names in
        // any case.
        string text = paths[2].ToLower();
        string key = uniqueId + "/" + version;
        // On a miss the caches are rebuilt from all providers once. If the key is still absent, an
        // empty entry is stored, so later requests for the same key fail at the IsEmpty check
        // without enumerating providers again.
        if (!_manualBasePathDict.TryGetValue(key, out var value))
        {
            await UpdateDictAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            if (!_manualBasePathDict.TryGetValue(key, out value))
            {
                _manualBasePathDict[key] = new ConcurrentDictionary<CultureInfo, ManualPathInfo>();
                throw new FileNotFoundException(string.Empty, "index.html");
            }
        }
        if (value == null || value.IsEmpty)
        {
            throw new FileNotFoundException(string.Empty, "index.html");
        }
        CultureInfo culture;
        // A name that CultureInfo rejects falls back to the invariant culture, that is, the
        // "default" manual.
        try
        {
            culture = ((text == "default") ? CultureInfo.InvariantCulture : new CultureInfo(text));
        }
        catch
        {
            culture = CultureInfo.InvariantCulture;
        }
        // Walks up the culture chain until a registered manual is found: "ja-jp" tries ja-JP, then
        // ja, then the invariant culture. A miss at the invariant culture ends in a 404.
        while (true)
        {
            if (value.TryGetValue(culture, out var pathInfo))
            {
                // Exactly three segments request the manual root, so the client is redirected to
                // the entry page. Longer paths are files under BasePath: ".../ja/img/a.png" reads
                // BasePath/img/a.png.
                if (paths.Length == 3)
                {
                    context.Response.Redirect(pathInfo.RedirectPath);
                }
                else
                {
                    await _fileSender.SendFileAsync(httpResponse: context.Response, fullFilePath: GetFullPathInside(pathInfo.BasePath, paths[3..]), cancellationToken: cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                }
                break;
            }
            if (culture.Equals(CultureInfo.InvariantCulture))
            {
                throw new FileNotFoundException(string.Empty, "index.html");
            }
            culture = culture.Parent;
        }
    }

    /// <summary>
    /// Enumerates every available provider and feeds the result to the overload below.
    /// </summary>
    private async Task UpdateDictAsync(CancellationToken cancellationToken)
    {
        ProviderInformation[] providers = (await _providerEnumerator.GetAvailableProvidersAsync(GetAvailableProvidersPathTypeOption.All, cancellationToken).ConfigureAwait(continueOnCapturedContext: false)).Item1;
        await UpdateDictAsync(providers, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
    }

    /// <summary>
    /// Cache entries are only added or overwritten here, never removed, so an entry registered
    /// earlier stays in place across refreshes.
    /// </summary>
    private async Task UpdateDictAsync(ProviderInformation[] providers, CancellationToken cancellationToken)
    {
        foreach (ProviderInformation info in providers)
        {
            // Manual and license paths in a config are resolved against the directory that
            // contains info.Path.
            string providerConfigDir = _fileSystem.FileInfo.New(info.Path).Directory.FullName;
            ORiN3ProviderConfig config = await ORiN3ProviderConfigReader.ReadAsync(info.Config, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
            if (config.Manual != null)
            {
                foreach (KeyValuePair<string, string> item in config.Manual)
                {
                    string counter = config.UniqueId + "/" + config.Version;
                    // The "/" prefix roots the relative config path, so Split and GetFirstDir see
                    // plain segments below the root: "docs/en/index.html" splits into
                    // ["docs","en","index.html"].
                    string[] array = Split(_fileSystem.FileInfo.New("/" + item.Value));
                    if (!_manualBasePathDict.TryGetValue(counter, out var value))
                    {
                        value = new ConcurrentDictionary<CultureInfo, ManualPathInfo>();
                        _manualBasePathDict[counter] = value;
                    }
                    try
                    {
                        // A key that is not a valid culture name makes CultureInfo throw, and the
                        // empty catch skips only that entry.
                        CultureInfo key = ((item.Key == "default") ? CultureInfo.InvariantCulture : new CultureInfo(item.Key));
                        string firstDir = GetFirstDir(_fileSystem.FileInfo.New("/" + item.Value));
                        // A manual file with no directory, such as "index.html", gives an empty
                        // first directory and is not registered.
                        if (!string.IsNullOrWhiteSpace(firstDir))
                        {
                            // Only the first directory becomes the base, and the redirect keeps
                            // the rest. "docs/en/index.html" under key "ja" gives BasePath
                            // <configDir>/docs and RedirectPath
                            // /manual/provider/<id>/<version>/ja/en/index.html, which
                            // ShowProviderManualAsync maps back to BasePath/en/index.html.
                            value[key] = new ManualPathInfo
                            {
                                BasePath = _fileSystem.Path.Combine(providerConfigDir, firstDir),
                                RedirectPath = string.Join("/", new string[1] { "/manual/provider/" + counter + "/" + item.Key }.Concat(array[1..]))
                            };
                        }
                    }
                    catch
                    {
                    }
                }
            }
            if (config.License == null)
            {
                continue;
            }
            foreach (KeyValuePair<string, string> item2 in config.License)
            {
                string text = config.UniqueId + "/" + config.Version;
                if (!_licenseBasePathDict.TryGetValue(text, out var value2))
                {
                    value2 = new ConcurrentDictionary<CultureInfo, LicensePathInfo>();
                    _licenseBasePathDict[text] = value2;
                }
                try
                {
                    CultureInfo key2 = ((item2.Key == "default") ? CultureInfo.InvariantCulture : new CultureInfo(item2.Key));
                    // The license value names a directory, so a placeholder file name is appended
                    // to let GetFirstDir treat the whole value as directories: "licenses/x" yields
                    // "licenses".
                    string firstDir2 = GetFirstDir(_fileSystem.FileInfo.New("/" + item2.Value + "/dummy.txt"));
                    if (!string.IsNullOrWhiteSpace(firstDir2))
                    {
                        // Name is passed to the license template as {0}.
                        value2[key2] = new LicensePathInfo
                        {
                            Path = _fileSystem.Path.Combine(providerConfigDir, firstDir2),
                            Name = config.ActualProviderName
                        };
                    }
                }
                catch
                {
                }
            }
        }
    }

    /// <summary>
    /// Serves the engine's own manual from _Doc/Manual/RemoteEngine/&lt;culture&gt; beside the
    /// executing assembly, with the first segment taken as the culture name.
    /// </summary>
    private async Task ShowRemoteEngineManualAsync(HttpContext context, string[] paths, CancellationToken cancellationToken)
    {
        if (paths.Length == 0)
        {
            return;
        }
        CultureInfo invariantCulture = new CultureInfo(paths[0]);
        string fullName = _fileSystem.FileInfo.New(Assembly.GetExecutingAssembly().Location).Directory.FullName;
        string text = string.Empty;
        // Tries the culture and its parents but stops before the invariant culture: "ja-JP" checks
        // ja-JP, then ja. If neither folder exists, the "en" folder is used, and if that is also
        // missing the request ends in a 404.
        while (true)
        {
            if (invariantCulture.Equals(CultureInfo.InvariantCulture))
            {
                break;
            }
            string text2 = _fileSystem.Path.Combine([fullName, "_Doc", "Manual", "RemoteEngine", invariantCulture.Name]);
            if (_fileSystem.Directory.Exists(text2))
            {
                text = text2;
                break;
            }
            invariantCulture = invariantCulture.Parent;
        }
        if (string.IsNullOrEmpty(text))
        {
            string text3 = _fileSystem.Path.Combine([fullName, "_Doc", "Manual", "RemoteEngine", "en"]);
            if (_fileSystem.Directory.Exists(text3))
            {
                text = text3;
            }
        }
        if (string.IsNullOrEmpty(text))
        {
            throw new FileNotFoundException(string.Empty, context.Request.Path);
        }
        // A bare culture segment redirects to index.html inside it, adding a slash only when the
        // path does not already end with one.
        if (paths.Length == 1)
        {
            context.Response.Redirect(context.Request.Path + (context.Request.Path.Value?.EndsWith('/') == true ? "" : "/") + "index.html");
        }
        else
        {
            await _fileSender.SendFileAsync(fullFilePath: GetFullPathInside(text, paths[1..]), httpResponse: context.Response, cancellationToken: cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }
    }

    /// <summary>
    /// Routes /license requests: "provider" goes to ShowProviderLicenseAsync, and any other first
    /// segment names a file inside wwwroot.
    /// </summary>
    private async Task ShowLicensePage(HttpContext context, string[] paths, CancellationToken cancellationToken)
    {
        if (paths.Length != 0)
        {
            switch (paths[0])
            {
                case "provider":
                    await ShowProviderLicenseAsync(context, paths[1..], cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                    break;
                case "remoteengine":
                    break;
                default:
                    await _fileSender.SendFileAsync(httpResponse: context.Response, fullFilePath: GetFullPathInside(_wwwrootDir, paths), cancellationToken: cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                    break;
            }
        }
    }

    /// <summary>
    /// Three segments (uniqueId, version, culture) render the license page. More than three serve a
    /// wwwroot file named by the segments after the third, so
    /// /license/provider/&lt;id&gt;/&lt;ver&gt;/ja/css/site.css reads wwwroot/css/site.css.
    /// </summary>
    private async Task ShowProviderLicenseAsync(HttpContext context, string[] paths, CancellationToken cancellationToken)
    {
        _ = _fileSystem.File.ReadAllText(_fileSystem.Path.Combine(_wwwrootDir, "notfound_template.html"));
        // license_template.html receives the provider name as {0}, the tab buttons as {1} and the
        // tab panes as {2}, so any other literal braces in it must be doubled.
        string htmlTemplate = _fileSystem.File.ReadAllText(_fileSystem.Path.Combine(_wwwrootDir, "license_template.html"));
        if (paths.Length == 3)
        {
            string key = paths[0];
            string key2 = paths[1];
            string text = paths[2].ToLower();
            string key3 = key + "/" + key2;
            // Same miss handling as the manual lookup: one refresh, then an empty entry and a 404.
            if (!_licenseBasePathDict.TryGetValue(key3, out var value))
            {
                await UpdateDictAsync(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                if (!_licenseBasePathDict.TryGetValue(key3, out value))
                {
                    _licenseBasePathDict[key3] = new ConcurrentDictionary<CultureInfo, LicensePathInfo>();
                    throw new FileNotFoundException(string.Empty, "index.html");
                }
            }
            if (value == null || value.IsEmpty)
            {
                throw new FileNotFoundException(string.Empty, "index.html");
            }
            CultureInfo key4;
            try
            {
                key4 = ((text == "default") ? CultureInfo.InvariantCulture : new CultureInfo(text));
            }
            catch
            {
                key4 = CultureInfo.InvariantCulture;
            }
            CultureInfo culture = key4;
            // Same culture walk as for manuals, from the requested culture through its parents to
            // the invariant culture.
            while (true)
            {
                if (value.TryGetValue(culture, out var value2))
                {
                    string value3 = value2.Name;
                    StringBuilder stringBuilder = new StringBuilder();
                    StringBuilder stringBuilder2 = new StringBuilder();
                    // Each subdirectory of the license directory becomes one tab named after it.
                    // Directories without a matching file are skipped, but num still counts them,
                    // so tab ids can have gaps such as v-pills-0 and v-pills-2.
                    IDirectoryInfo directoryInfo = _fileSystem.DirectoryInfo.New(value2.Path);
                    IDirectoryInfo[] directories = directoryInfo.GetDirectories();
                    for (int num = 0; num < directories.Length; num++)
                    {
                        IDirectoryInfo directoryInfo2 = directories[num];
                        string[] array = _fileSystem.Directory.EnumerateFiles(directoryInfo2.FullName).Where((string name) => _licenseFileRegex.IsMatch(_fileSystem.Path.GetFileName(name))).ToArray();
                        if (array.Length != 0)
                        {
                            stringBuilder.Append($"<button class=\"nav-link\" id=\"v-pills-{num}-tab\" data-bs-toggle=\"pill\" data-bs-target=\"#v-pills-{num}\" type=\"button\" role=\"tab\" aria-controls=\"v-pills-{num}\" aria-selected=\"false\">{directoryInfo2.Name}</button>");
                            // When several files match, a localized warning is shown, looked up in
                            // the requested culture rather than the one that matched. A single
                            // file is read as UTF-8 and HTML-encoded, so its text appears
                            // literally inside <pre>.
                            string value4 = ((array.Length > 1) ? ("<span style=\"color:red\">" + Resource.ResourceManager.GetString("Message_MultipleLicenseFilesDetected", key4) + "</span>") : HttpUtility.HtmlEncode(_fileSystem.File.ReadAllText(array.First(), Encoding.UTF8)));
                            stringBuilder2.Append($"<div class=\"tab-pane fade\" id=\"v-pills-{num}\" role=\"tabpanel\" aria-labelledby=\"v-pills-{num}-tab\" tabindex=\"0\"><pre>{value4}</pre></div>");
                        }
                    }
                    string content = string.Format(htmlTemplate, value3, stringBuilder.ToString(), stringBuilder2.ToString());
                    await context.Response.WriteAsync(content, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
                    break;
                }
                if (culture.Equals(CultureInfo.InvariantCulture))
                {
                    throw new FileNotFoundException(string.Empty, "index.html");
                }
                culture = culture.Parent;
            }
        }
        else
        {
            if (paths.Length <= 3)
            {
                throw new FileNotFoundException(string.Empty, "index.html");
            }
            await _fileSender.SendFileAsync(httpResponse: context.Response, fullFilePath: GetFullPathInside(_wwwrootDir, paths[3..]), cancellationToken: cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }
    }

    /// <summary>
    /// Combines and normalizes the path, then requires it to start with the normalized base plus a
    /// separator, compared ordinally. With base /app/wwwroot, ["..","secret"] resolves to
    /// /app/secret and throws FileNotFoundException, which becomes a 404. An empty segment list
    /// also throws, since the base itself lacks the trailing separator.
    /// </summary>
    private string GetFullPathInside(string baseDir, string[] paths)
    {
        string fullName = _fileSystem.FileInfo.New(_fileSystem.Path.Combine([baseDir, .. paths])).FullName;
        if (!fullName.StartsWith(_fileSystem.Path.GetFullPath(baseDir) + _fileSystem.Path.DirectorySeparatorChar, StringComparison.Ordinal))
        {
            throw new FileNotFoundException(string.Empty, fullName);
        }
        return fullName;
    }

    /// <summary>
    /// Walks from the file's directory up to the root and returns the topmost directory name below
    /// it: "/docs/en/index.html" gives "docs", and a file directly under the root gives an empty
    /// string.
    /// </summary>
    private static string GetFirstDir(IFileInfo file)
    {
        IDirectoryInfo directory = file.Directory;
        string result = string.Empty;
        while (directory.Parent != null)
        {
            result = directory.Name;
            directory = directory.Parent;
        }
        return result;
    }

    /// <summary>
    /// Returns the path segments below the root followed by the file name: "/docs/en/index.html"
    /// becomes ["docs","en","index.html"].
    /// </summary>
    private static string[] Split(IFileInfo file)
    {
        List<string> list = [file.Name];
        IDirectoryInfo parent = file.Directory;
        while (parent.Parent != null)
        {
            list.Insert(0, parent.Name);
            parent = parent.Parent;
        }
        return list.ToArray();
    }

    /// <summary>
    /// RedirectPath is the URL of a manual's entry page; BasePath is the directory that file
    /// requests for that manual are resolved inside.
    /// </summary>
    private class ManualPathInfo
    {
        internal string RedirectPath { get; set; } = string.Empty;

        internal string BasePath { get; set; } = string.Empty;
    }

    /// <summary>
    /// Path is the directory whose subdirectories each hold a provider's license file; Name is the
    /// provider's display name.
    /// </summary>
    private class LicensePathInfo
    {
        internal string Path { get; set; } = string.Empty;

        internal string Name { get; set; } = string.Empty;
    }
}
