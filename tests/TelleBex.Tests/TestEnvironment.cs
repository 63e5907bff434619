using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Xunit;

// The tests share static state (the console displayer, the save folder, the server URLs).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelleBex.Tests;

internal static class TestEnvironment
{
    public static string Root { get; } = Path.Combine(Path.GetTempPath(), "tellebex-tests-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// The program's save folder and settings follow the user's folders, so they are pointed at a
    /// fresh temp folder before anything reads them.
    /// </summary>
    [ModuleInitializer]
    internal static void Initialize()
    {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(Root, "config")).FullName);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateDirectory(Path.Combine(Root, "data")).FullName);
        Environment.SetEnvironmentVariable("DOTNET_NOLOGO", "1");
        Environment.SetEnvironmentVariable("DOTNET_CLI_TELEMETRY_OPTOUT", "1");
    }

    public static string NewFolder(string name)
    {
        string path = Path.Combine(Root, name + "-" + Guid.NewGuid().ToString("N")[..8]);
        Directory.CreateDirectory(path);
        return path;
    }

    public static int FreePort()
    {
        TcpListener listener = new(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// True once the file holds complete JSON of T that passes the check; saves run in async-void
    /// commands.
    /// </summary>
    public static bool IsSaved<T>(string path, Func<T, bool> check, System.Text.Json.JsonSerializerOptions options = null)
    {
        try
        {
            T saved = System.Text.Json.JsonSerializer.Deserialize<T>(File.ReadAllText(path), options);
            return saved != null && check(saved);
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Waits, within a bound, for an async-void command to finish.
    /// </summary>
    public static async Task WaitUntil(Func<bool> condition, int seconds = 120)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
            await Task.Delay(50);
        }
    }
}

/// <summary>
/// The vendor stand-in from stubs/VendorApi, started on a free port for the tests that use it.
/// </summary>
public sealed class VendorApiServer : IDisposable
{
    private readonly Process _process;

    public VendorApiServer()
    {
        int port = TestEnvironment.FreePort();
        BaseUrl = $"http://127.0.0.1:{port}";
        ReceivedFolder = TestEnvironment.NewFolder("received");
        _process = Process.Start(new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "VendorApi.dll")}\" {port} \"{ReceivedFolder}\"")
        {
            RedirectStandardOutput = true,
            UseShellExecute = false,
        });
        _process.StandardOutput.ReadLine();
    }

    public string BaseUrl { get; }
    public string ApiUrl => BaseUrl + "/api/v1";
    public string ReceivedFolder { get; }

    public void Dispose()
    {
        _process.Kill();
        _process.Dispose();
    }
}
