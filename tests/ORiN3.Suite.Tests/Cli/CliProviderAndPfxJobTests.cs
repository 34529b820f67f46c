using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Xunit;

namespace ORiN3.Suite.Tests.Cli;

/// <summary>
/// The command line's (009) provider-folder and certificate jobs against a daemon (006) of its own, with the core (026)
/// it starts: `prov attach`/`detach` of a folder holding a `.orin3providerconfig`, `prov addpfx`/`listpfx`/`deletepfx`,
/// an https endpoint added by `ep add --pfx` that the core serves with that certificate, and the licence page of an
/// attached provider on the manual endpoint. One daemon runs per machine: the class belongs to the collection
/// "RemoteEngined".
/// </summary>
[Collection("RemoteEngined")]
public class CliProviderAndPfxJobTests : IClassFixture<DaemonFixture>, IDisposable
{
    private const string StandInName = "ORiN3.Provider.StandIn";
    private const string StandInUniqueId = "5E0C2B7A-3F41-4C8E-9A6D-1B2F7C9D0E51";
    private const string PfxPassword = "pfx-test-password";

    private readonly DaemonFixture _daemon;
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "orin3-cli-tests", Guid.NewGuid().ToString("N"));

    public CliProviderAndPfxJobTests(DaemonFixture daemon)
    {
        _daemon = daemon;
        Directory.CreateDirectory(_folder);
    }

    public void Dispose()
    {
        try
        {
            Directory.Delete(_folder, true);
        }
        catch (IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }
    }

    /// <summary>The rows of a table the CLI prints whose cells contain all the given values.</summary>
    private static string[] Rows(string output, params string[] values)
        => output.Split('\n').Where(line => values.All(value => line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Contains(value))).ToArray();

    /// <summary>A folder holding the stand-in provider's `.orin3providerconfig` (stubs/ORiN3.Provider.StandIn), optionally with more JSON members.</summary>
    private string ProviderFolder(string name, string extraMembers = "")
    {
        var folder = Path.Combine(_folder, name);
        Directory.CreateDirectory(folder);
        var config = File.ReadAllText(Path.Combine(CliProcess.RepoRoot(), "stubs", StandInName, ".orin3providerconfig"));
        if (extraMembers.Length > 0)
        {
            var brace = config.IndexOf('{');
            config = config[..(brace + 1)] + extraMembers + "," + config[(brace + 1)..];
        }
        File.WriteAllText(Path.Combine(folder, ".orin3providerconfig"), config);
        return folder;
    }

    /// <summary>A self-signed PFX for 127.0.0.1 with <see cref="PfxPassword"/>: made by openssl when it is installed, else by .NET.</summary>
    private X509Certificate2 MakePfx(string path)
    {
        if (File.Exists("/usr/bin/openssl"))
        {
            var key = Path.Combine(_folder, "key.pem");
            var cert = Path.Combine(_folder, "cert.pem");
            Openssl("req", "-x509", "-newkey", "rsa:2048", "-nodes", "-keyout", key, "-out", cert, "-days", "30",
                "-subj", "/CN=127.0.0.1", "-addext", "subjectAltName=IP:127.0.0.1");
            Openssl("pkcs12", "-export", "-inkey", key, "-in", cert, "-out", path, "-passout", $"pass:{PfxPassword}");
        }
        else
        {
            using var rsa = RSA.Create(2048);
            var request = new CertificateRequest("CN=127.0.0.1", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var san = new SubjectAlternativeNameBuilder();
            san.AddIpAddress(IPAddress.Loopback);
            request.CertificateExtensions.Add(san.Build());
            using var made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddMinutes(-5), DateTimeOffset.UtcNow.AddDays(30));
            File.WriteAllBytes(path, made.Export(X509ContentType.Pkcs12, PfxPassword));
        }
        return X509CertificateLoader.LoadPkcs12FromFile(path, PfxPassword, X509KeyStorageFlags.EphemeralKeySet);
    }

    private static void Openssl(params string[] args)
    {
        var startInfo = new ProcessStartInfo("/usr/bin/openssl") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
        foreach (var arg in args)
        {
            startInfo.ArgumentList.Add(arg);
        }
        using var process = Process.Start(startInfo)!;
        var stderr = process.StandardError.ReadToEndAsync();
        process.StandardOutput.ReadToEnd();
        Assert.True(process.WaitForExit(60_000), "openssl did not end");
        Assert.True(process.ExitCode == 0, $"openssl {string.Join(' ', args)}: {stderr.Result}");
    }

    private async Task StartAsync()
    {
        Assert.Contains("Starting orin3.remoteengine succeeded", (await _daemon.RunOkAsync("start")).StdOut);
    }

    private async Task StopAsync()
    {
        Assert.Contains("Stopping orin3.remoteengine succeeded", (await _daemon.RunOkAsync("stop")).StdOut);
    }

    [Fact(Timeout = 300_000)]
    public async Task ProvAttachDetachOfAProviderFolder()
    {
        var folder = ProviderFolder("attached");

        Assert.Contains("Attaching provider succeeded", (await _daemon.RunOkAsync("prov", "attach", folder)).StdOut);
        var listed = (await _daemon.RunOkAsync("prov", "ls")).StdOut;
        Assert.Contains($"[{folder}]", listed);
        Assert.Single(Rows(listed, StandInName, "1.0.0", StandInUniqueId));

        Assert.Contains("Detaching provider succeeded", (await _daemon.RunOkAsync("prov", "detach", folder)).StdOut);
        var after = (await _daemon.RunOkAsync("prov", "ls")).StdOut;
        Assert.DoesNotContain(folder, after);
        Assert.Empty(Rows(after, StandInName));
    }

    [Fact(Timeout = 300_000)]
    public async Task ProvAddListDeletePfx()
    {
        var pfx = Path.Combine(_folder, "provider.pfx");
        using var certificate = MakePfx(pfx);

        Assert.Contains("Adding provider pfx file data succeeded",
            (await _daemon.RunOkAsync("prov", "addpfx", "127.0.0.1", "--pfx", pfx, "--password", PfxPassword)).StdOut);
        try
        {
            var row = Assert.Single(Rows((await _daemon.RunOkAsync("prov", "listpfx")).StdOut, "127.0.0.1"));
            Assert.Equal(new[] { "127.0.0.1", certificate.NotAfter.ToString("yyyy-MM-dd") },
                row.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        finally
        {
            Assert.Contains("Delete provider pfx file data succeeded", (await _daemon.RunOkAsync("prov", "deletepfx", "127.0.0.1", "-y")).StdOut);
        }
        Assert.Empty(Rows((await _daemon.RunOkAsync("prov", "listpfx")).StdOut, "127.0.0.1"));
    }

    [Fact(Timeout = 300_000)]
    public async Task EpAddWithPfxIsServedOverTlsByTheCore()
    {
        var pfx = Path.Combine(_folder, "endpoint.pfx");
        using var certificate = MakePfx(pfx);
        var port = CliProcess.FreePort().ToString();

        Assert.Contains("Adding endpoint succeeded",
            (await _daemon.RunOkAsync("ep", "add", "127.0.0.1", "--port", port, "--pfx", pfx, "--password", PfxPassword)).StdOut);
        try
        {
            Assert.Single(Rows((await _daemon.RunOkAsync("ep", "ls")).StdOut, "https", "127.0.0.1", port, "Disabled"));

            await StartAsync();
            try
            {
                // An HTTP/2 call that accepts the self-signed certificate and records it.
                X509Certificate2 served = null;
                using var handler = new SocketsHttpHandler { UseProxy = false };
                handler.SslOptions.RemoteCertificateValidationCallback = (_, cert, _, _) =>
                {
                    served = cert == null ? null : new X509Certificate2(cert);
                    return true;
                };
                using var http = new HttpClient(handler)
                {
                    Timeout = TimeSpan.FromSeconds(60),
                    DefaultRequestVersion = HttpVersion.Version20,
                    DefaultVersionPolicy = HttpVersionPolicy.RequestVersionExact,
                };
                using var response = await http.GetAsync($"https://127.0.0.1:{port}/");

                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Equal(HttpVersion.Version20, response.Version);
                Assert.Contains("gRPC", await response.Content.ReadAsStringAsync());
                Assert.NotNull(served);
                Assert.Equal(certificate.Thumbprint, served.Thumbprint);
            }
            finally
            {
                await StopAsync();
            }
        }
        finally
        {
            Assert.Contains("Deleting endpoint succeeded", (await _daemon.RunOkAsync("ep", "delete", "127.0.0.1", "--port", port, "-y")).StdOut);
        }
        Assert.Empty(Rows((await _daemon.RunOkAsync("ep", "ls")).StdOut, "127.0.0.1", port));
    }

    [Fact(Timeout = 300_000)]
    public async Task LicencePageShowsTheLicenceFilesOfAnAttachedProvider()
    {
        // The config's "license" names a folder whose sub-folders each hold one licence file.
        var folder = ProviderFolder("licensed", "\"license\": { \"default\": \"Licenses\" }");
        Directory.CreateDirectory(Path.Combine(folder, "Licenses", "SomeLibrary"));
        File.WriteAllText(Path.Combine(folder, "Licenses", "SomeLibrary", "LICENSE.txt"), "SomeLibrary licence <MIT>");

        await _daemon.RunOkAsync("prov", "attach", folder);
        try
        {
            await StartAsync();
            try
            {
                using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseProxy = false })
                {
                    BaseAddress = new Uri($"http://127.0.0.1:{_daemon.ManualPort}"),
                    Timeout = TimeSpan.FromSeconds(60),
                };
                var licencePath = $"/license/provider/{StandInUniqueId}/1.0.0/default/";
                Assert.Contains($"href=\"{licencePath}\"", await http.GetStringAsync("/manual/"));

                var page = await http.GetAsync(licencePath);
                Assert.Equal(HttpStatusCode.OK, page.StatusCode);
                var html = await page.Content.ReadAsStringAsync();
                Assert.Contains($"<title>License - {StandInName}</title>", html);
                Assert.Contains(">SomeLibrary</button>", html);
                Assert.Contains("<pre>SomeLibrary licence &lt;MIT&gt;</pre>", html);
            }
            finally
            {
                await StopAsync();
            }
        }
        finally
        {
            await _daemon.RunOkAsync("prov", "detach", folder);
        }
    }
}
