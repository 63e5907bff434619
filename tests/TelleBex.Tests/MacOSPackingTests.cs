using System.Net;
using System.Text;
using System.Text.Json;
using Claunia.PropertyList;
using SharpCompress.Archives.Zip;
using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Models;
using TelleBex.Models.SavedSettings;
using TelleBex.ViewModels.ProjectTabs;
using Xunit;

namespace TelleBex.Tests;

public class MacOSPackingTests : IClassFixture<MacOSPackingTests.ConsoleProject>
{
    /// <summary>
    /// One console project for the packing tests, so `dotnet new` runs once; it holds a readme to
    /// copy into the bundle.
    /// </summary>
    public sealed class ConsoleProject : IAsyncLifetime
    {
        /// <summary>
        /// This stays null until xUnit has run InitializeAsync, which happens before the first test
        /// gets the fixture.
        /// </summary>
        public string FilePath { get; private set; }

        public async Task InitializeAsync()
        {
            string folder = TestEnvironment.NewFolder("macapp");
            // The "-o ." argument puts Hello.csproj directly in the folder, next to the readme
            // written below.
            await Dotnet.Run(folder, "new console -n Hello -o .");
            File.WriteAllText(Path.Combine(folder, "readme.txt"), "Hello readme");
            FilePath = Path.Combine(folder, "Hello.csproj");
        }

        public Task DisposeAsync() => Task.CompletedTask;
    }

    private readonly ConsoleProject _project;

    public MacOSPackingTests(ConsoleProject project)
    {
        _project = project;
        // The interval is static, so the zero holds for every tab made afterwards. Repeated
        // notarytool info checks then run one after another with no wait.
        MacOSPackingViewModel.NotarizationStatusCheckInterval = TimeSpan.Zero;
    }

    /// <summary>
    /// A tab on the console project (no profiles: a framework-dependent publish) writing into a
    /// fresh output folder.
    /// </summary>
    private MacOSPackingViewModel NewPackingTab()
    {
        MacOSPackingViewModel vm = new(new DotnetProject(_project.FilePath));
        vm.Initialize();
        vm.OutputFolder = TestEnvironment.NewFolder("macout");
        vm.BundleIdentifier = "com.example.hello";
        return vm;
    }

    private static async Task Pack(MacOSPackingViewModel vm)
    {
        // Execute returns before the work ends, so the tab's IsRunningAction flag is polled
        // instead.
        vm.PerformPacking.Execute(null);
        await TestEnvironment.WaitUntil(() => !vm.IsRunningAction);
    }

    [Fact]
    public async Task PackingBuildsTheBundleWithItsFilesAndInfoPlistAndZipsIt()
    {
        using RecordingDisplayer console = new();
        MacOSPackingViewModel vm = NewPackingTab();
        vm.BundleDisplayName = "Hello App";
        vm.BundleVersion = "7";
        vm.BundleShortVersionString = "1.2.3";
        // This pair has only a key. The asserts below expect it to come out in the plist as the
        // boolean true.
        vm.OtherBundleValues.Add(new InfoPlistKeyValuePair { Key = "LSUIElement" });
        vm.OtherBundleValues.Add(new InfoPlistKeyValuePair { Key = "NSHumanReadableCopyright", SelectedTypeIndex = (int)InfoPlistKeyValueType.String, Value = "(c) Example" });
        // The path is stored relative to the project file, so it is built here with the same
        // helper the model uses.
        vm.FilesToCopyIntoAppBundle.Add(new AdditionalMacAppFile
        {
            RelativeFilePathToProject = Utilities.MakeRelativePath(_project.FilePath, Path.Combine(Path.GetDirectoryName(_project.FilePath), "readme.txt")),
            SelectedFolderIndex = (int)MacAppFolder.Resources,
            SubPathInAppFile = "docs",
        });
        // "PDB" has no dot and is upper case, while ".json" has a dot. The asserts show both forms
        // still match: Hello.pdb ends up in Frameworks, the runtimeconfig goes to Resources, and
        // no .json file is left in MacOS.
        vm.ExtensionsToMoveIntoFrameworksFolder = "PDB";
        vm.ExtensionsToMoveIntoResourcesFolder = ".json";
        vm.SelectedAppContainerTypeIndex = (int)AppContainerOption.Zip;

        await Pack(vm);

        Assert.False(vm.HasPackingError, vm.PackingError);
        // The publish step goes through the console as a shown command.
        Assert.Contains(console.Lines, x => x.Type == ConsoleOutputType.CommandToExecute && x.Text.StartsWith("dotnet publish"));
        string contents = Path.Combine(vm.OutputFolder, "Hello.app", "Contents");
        // The executable in MacOS takes the project name with no extension, and it sits next to
        // the published Hello.dll.
        Assert.True(File.Exists(Path.Combine(contents, "MacOS", "Hello")));
        Assert.True(File.Exists(Path.Combine(contents, "MacOS", "Hello.dll")));
        Assert.Equal("Hello readme", File.ReadAllText(Path.Combine(contents, "Resources", "docs", "readme.txt")));
        Assert.True(File.Exists(Path.Combine(contents, "Resources", "Hello.runtimeconfig.json")));
        Assert.True(File.Exists(Path.Combine(contents, "Frameworks", "Hello.pdb")));
        Assert.Empty(Directory.GetFiles(Path.Combine(contents, "MacOS"), "*.json"));

        NSDictionary plist = (NSDictionary)PropertyListParser.Parse(Path.Combine(contents, "Info.plist"));
        Assert.Equal("Hello", plist["CFBundleExecutable"].ToString());
        Assert.Equal("Hello", plist["CFBundleName"].ToString());
        Assert.Equal("Hello App", plist["CFBundleDisplayName"].ToString());
        Assert.Equal("com.example.hello", plist["CFBundleIdentifier"].ToString());
        Assert.Equal("7", plist["CFBundleVersion"].ToString());
        Assert.Equal("1.2.3", plist["CFBundleShortVersionString"].ToString());
        Assert.Equal("APPL", plist["CFBundlePackageType"].ToString());
        // No icon was set, so the key is left out rather than written empty.
        Assert.False(plist.ContainsKey("CFBundleIconFile"));
        // This key was never set on the tab, yet it is written as true.
        Assert.True(((NSNumber)plist["NSHighResolutionCapable"]).ToBool());
        NSNumber uiElement = Assert.IsType<NSNumber>(plist["LSUIElement"]);
        Assert.True(uiElement.isBoolean() && uiElement.ToBool());
        Assert.Equal("(c) Example", Assert.IsType<NSString>(plist["NSHumanReadableCopyright"]).Content);

        using ZipArchive zip = ZipArchive.Open(Path.Combine(vm.OutputFolder, "Hello.zip"));
        // Entry keys use forward slashes and begin with Hello.app, so the zip holds the bundle
        // folder itself rather than only its contents.
        List<string> entries = zip.Entries.Select(x => x.Key).ToList();
        Assert.Contains("Hello.app/Contents/MacOS/Hello", entries);
        Assert.Contains("Hello.app/Contents/Info.plist", entries);
        Assert.Contains("Hello.app/Contents/Resources/docs/readme.txt", entries);
    }

    [Fact]
    public async Task SigningAndNotarizationGoThroughCodesignAndXcrunAndShowTheLogsIssues()
    {
        using RecordingDisplayer console = new();
        using MacOSHostStandIns hosts = new(errorMessage: null);
        MacOSPackingViewModel vm = NewPackingTab();
        vm.CodeSignSoftware = true;
        vm.CodeSigningIdentity = "Developer ID Application: Example (TEAM123)";
        // Only the camera option is turned on here. The entitlements read back below also hold
        // allow-jit, which was already on, and lack audio input.
        vm.EntitlementOptions.Single(x => x.InputEnumNumber == (int)MacOSEntitlementOptions.CameraAllowed).Value = true;
        vm.NotarizeSoftware = true;
        vm.NotarizationKeychainProfileName = "notary";
        vm.SelectedAppContainerTypeIndex = (int)AppContainerOption.DMG;

        await Pack(vm);

        Assert.False(vm.HasPackingError, vm.PackingError);
        string app = Path.Combine(vm.OutputFolder, "Hello.app");
        List<string> calls = hosts.Calls;
        // Each recorded call is cut to a short prefix before comparing. Any codesign call becomes
        // one word, since its arguments vary; xcrun calls keep three words (tool, subtool and
        // action), and the rest keep two. The expected order is sign, submit, check the status
        // twice, staple, then build the DMG.
        Assert.Equal(new[] { "codesign", "xcrun notarytool submit", "xcrun notarytool info", "xcrun notarytool info", "xcrun stapler staple", "hdiutil create" },
            calls.Select(x => x.StartsWith("codesign") ? "codesign" : string.Join(' ', x.Split(' ').Take(x.StartsWith("xcrun") ? 3 : 2))));
        string signing = calls[0];
        // The recorded line ends with the identity, spaces included, followed by the bundle path.
        Assert.EndsWith($"--sign Developer ID Application: Example (TEAM123) {app}", signing);
        string[] words = signing.Split(' ');
        // The entitlements file is the word after --entitlements. Finding it this way works only
        // while that path holds no spaces, because the line is split at spaces.
        NSDictionary entitlements = (NSDictionary)PropertyListParser.Parse(words[Array.IndexOf(words, "--entitlements") + 1]);
        Assert.True(((NSNumber)entitlements["com.apple.security.device.camera"]).ToBool());
        Assert.True(((NSNumber)entitlements["com.apple.security.cs.allow-jit"]).ToBool());
        Assert.False(entitlements.ContainsKey("com.apple.security.device.audio-input"));
        Assert.Contains("--keychain-profile notary", calls[1]);
        // The fifth call, the staple, targets the .app bundle and not the uploaded zip.
        Assert.EndsWith(app, calls[4]);
        // This warning comes from the log that MacOSHostStandIns serves, so the issues in the log
        // reach the console.
        Assert.Contains(console.Lines, x => x.Text.Contains("The signature does not include a secure timestamp."));
        Assert.True(File.Exists(Path.Combine(vm.OutputFolder, "Hello.dmg")));
        // The zip made only for the upload is gone.
        Assert.False(File.Exists(Path.Combine(vm.OutputFolder, "Hello.zip")));
    }

    [Fact]
    public async Task AnXcrunReplyWithProductErrorsStopsThePackingWithItsMessage()
    {
        using RecordingDisplayer console = new();
        using MacOSHostStandIns hosts = new(errorMessage: "Your Apple ID or password was entered incorrectly.");
        MacOSPackingViewModel vm = NewPackingTab();
        vm.NotarizeSoftware = true;
        // Turning off notarytool switches to altool, which uses the username, password and
        // provider set below.
        vm.NotarizationUseNotaryTool = false;
        vm.NotarizeUsername = "dev@example.com";
        vm.NotarizePassword = "abcd-efgh-ijkl-mnop";
        vm.NotarizeAscProvider = "TEAM123";
        vm.SelectedAppContainerTypeIndex = (int)AppContainerOption.DMG;

        await Pack(vm);

        Assert.Equal("Your Apple ID or password was entered incorrectly.", vm.PackingError);
        Assert.Contains(console.Lines, x => x.Type == ConsoleOutputType.Error && x.Text.Contains(vm.PackingError));
        // There is a single call: signing is off, so codesign never runs, and nothing runs after
        // altool fails.
        Assert.StartsWith("xcrun altool --notarize-app", Assert.Single(hosts.Calls));
        Assert.False(File.Exists(Path.Combine(vm.OutputFolder, "Hello.dmg")));
        // The app-specific password must not appear anywhere in the console text.
        Assert.DoesNotContain(vm.NotarizePassword, console.AllText);
    }

    [Fact]
    public async Task SettingsSavedForAProfileComeBackWhenItIsChosenAgain()
    {
        // The project file does not exist; only saving and loading settings is exercised here.
        DotnetProject project = new("/nowhere/Shop/Shop.csproj");
        project.Profiles.Add(new ProjectProfile { Name = "Release" });
        project.Profiles.Add(new ProjectProfile { Name = "Debug" });
        MacOSPackingViewModel vm = new(project);
        vm.Initialize();
        vm.OutputName = "Shop Deluxe";
        vm.SelectedAppContainerTypeIndex = (int)AppContainerOption.DMG;
        vm.OtherBundleValues.Add(new InfoPlistKeyValuePair { Key = "LSMinimumSystemVersion", SelectedTypeIndex = (int)InfoPlistKeyValueType.String, Value = "11.0" });
        vm.FilesToCopyIntoAppBundle.Add(new AdditionalMacAppFile { RelativeFilePathToProject = "lib/libzip.dylib", SelectedFolderIndex = (int)MacAppFolder.Frameworks, SubPathInAppFile = "zip", CodeSignFileOnCopy = false });
        // JIT is switched off and the camera on, so the reloaded set can be told apart from the
        // defaults.
        vm.EntitlementOptions.Single(x => x.InputEnumNumber == (int)MacOSEntitlementOptions.AllowExecutionOfJITCode).Value = false;
        vm.EntitlementOptions.Single(x => x.InputEnumNumber == (int)MacOSEntitlementOptions.CameraAllowed).Value = true;

        vm.SaveMacOSPackingSettings.Execute(null);
        // The save goes to the file of the first profile, the one selected after Initialize.
        string path = Utilities.GetMacOSPackingSettingsSaveLocation(project.Profiles[0]);
        // The check always passes, so this waits only until the file exists and parses as
        // SavedMacOSPackingSettings.
        await TestEnvironment.WaitUntil(() => TestEnvironment.IsSaved<SavedMacOSPackingSettings>(path, x => true, Utilities.GetDotnetOptionSerializerOptions()));
        // Debug has no saved file, so choosing it brings back the defaults: OutputName returns to
        // the project name "Shop" and the extra plist values are cleared.
        vm.SelectedProfileIndex = 1;

        Assert.Equal("Shop", vm.OutputName);
        Assert.Empty(vm.OtherBundleValues);

        // A new tab reads the file, as after a restart.
        MacOSPackingViewModel reopened = new(project);
        reopened.Initialize();
        // The container index is set after the lists, so it is waited on last.
        await TestEnvironment.WaitUntil(() => reopened.SelectedAppContainerTypeIndex == (int)AppContainerOption.DMG);

        Assert.Equal("Shop Deluxe", reopened.OutputName);
        InfoPlistKeyValuePair value = Assert.Single(reopened.OtherBundleValues);
        Assert.Equal(("LSMinimumSystemVersion", InfoPlistKeyValueType.String, "11.0"), (value.Key, value.Type, value.Value));
        AdditionalMacAppFile file = Assert.Single(reopened.FilesToCopyIntoAppBundle);
        Assert.Equal(("lib/libzip.dylib", MacAppFolder.Frameworks, "zip", false), (file.RelativeFilePathToProject, file.AppFolder, file.SubPathInAppFile, file.CodeSignFileOnCopy));
        // The expected set is the three options that were on already, plus the camera, in enum
        // order; JIT is missing because it was switched off before the save.
        Assert.Equal(new[] { (int)MacOSEntitlementOptions.AllowUnsignedExecutableMemory, (int)MacOSEntitlementOptions.AllowDYLDEnvironmentVariables, (int)MacOSEntitlementOptions.DisableLibraryValidation, (int)MacOSEntitlementOptions.CameraAllowed },
            reopened.EntitlementOptions.Where(x => x.Value).Select(x => x.InputEnumNumber));
    }

}

/// <summary>
/// Puts the stand-ins in stubs/macos first on PATH, has them record their calls in a file, and
/// serves the notarization log they point to from 127.0.0.1.
/// </summary>
internal sealed class MacOSHostStandIns : IDisposable
{
    /// <summary>
    /// Every request gets this same reply, whatever its path. Its one warning is what the signing
    /// test looks for on the console.
    /// </summary>
    private const string LogJson = """
        {
          "jobId": "2b7a3c9e-5d1f-4e6a-9c3b-0f1e2d3c4b5a",
          "status": "Accepted",
          "statusSummary": "Ready for distribution",
          "issues": [
            { "severity": "warning", "path": "Hello.zip/Hello.app/Contents/MacOS/Hello", "message": "The signature does not include a secure timestamp." }
          ]
        }
        """;

    /// <summary>
    /// The PATH is captured at construction so that Dispose can put it back.
    /// </summary>
    private readonly string _path = Environment.GetEnvironmentVariable("PATH");
    private readonly string _callsFile = Path.Combine(TestEnvironment.NewFolder("standins"), "calls.txt");
    private readonly HttpListener _listener = new();

    public MacOSHostStandIns(string errorMessage)
    {
        string folder = AppContext.BaseDirectory;
        // This walks up from the test's output folder to the first folder that contains
        // stubs/macos.
        while (!Directory.Exists(Path.Combine(folder, "stubs", "macos")))
        {
            // TrimEnd is needed because GetDirectoryName("/a/b/") gives "/a/b", which would loop
            // forever, while "/a/b" gives "/a".
            folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
        }

        string url = $"http://127.0.0.1:{TestEnvironment.FreePort()}/";
        _listener.Prefixes.Add(url);
        _listener.Start();
        // This background loop answers requests for as long as the listener stays open.
        Task.Run(async () =>
        {
            while (true)
            {
                HttpListenerContext context = await _listener.GetContextAsync();
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(LogJson));
                context.Response.Close();
            }
        });

        Environment.SetEnvironmentVariable("PATH", Path.Combine(folder, "stubs", "macos") + Path.PathSeparator + _path);
        Environment.SetEnvironmentVariable("TELLEBEX_MACOS_STUB_CALLS", _callsFile);
        Environment.SetEnvironmentVariable("TELLEBEX_XCRUN_LOG_URL", url + "log.json");
        // A null message removes the variable rather than setting it empty.
        Environment.SetEnvironmentVariable("TELLEBEX_XCRUN_ERROR", errorMessage);
    }

    public List<string> Calls => File.Exists(_callsFile) ? File.ReadAllLines(_callsFile).ToList() : new List<string>();

    public void Dispose()
    {
        // Every variable set in the constructor is put back or removed, so later tests see the
        // machine's own tools.
        Environment.SetEnvironmentVariable("PATH", _path);
        Environment.SetEnvironmentVariable("TELLEBEX_MACOS_STUB_CALLS", null);
        Environment.SetEnvironmentVariable("TELLEBEX_XCRUN_LOG_URL", null);
        Environment.SetEnvironmentVariable("TELLEBEX_XCRUN_ERROR", null);
        _listener.Close();
    }
}
