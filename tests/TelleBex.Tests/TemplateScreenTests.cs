/*
 * Covers installing templates from a folder and from a git clone, uninstalling them, listing a
 * package's versions from a folder feed, a version load that fails, reading a search reply with a
 * count limit, and the prerelease flag sent to a search service. Constants.NuGetOrgAPIIndex is
 * pointed at a local folder or at an HttpListener on a free port, and it is restored in finally.
 * FailingVersionsMetadata is a DispatchProxy whose versions call fails.
 */
using System.Net;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using NuGet.Protocol;
using NuGet.Protocol.Core.Types;
using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Models;
using TelleBex.Models.Commands;
using TelleBex.ViewModels;
using TelleBex.ViewModels.Dialogs;
using Xunit;

namespace TelleBex.Tests;

/// <summary>
/// The templates screen around its dialogs, which can't open here: what runs once a dialog closes
/// with its primary button. Installed templates go to a template hive of their own
/// (DOTNET_CLI_HOME), so the user's templates are neither read nor changed.
/// </summary>
public sealed class TemplateScreenTests : IDisposable
{
    /// <summary>
    /// Field initializers run before the constructor body, so the previous value is read before the
    /// constructor replaces it.
    /// </summary>
    private readonly string _previousCliHome = Environment.GetEnvironmentVariable("DOTNET_CLI_HOME");

    public TemplateScreenTests()
    {
        // xUnit creates a new instance for each test, so each test gets its own empty hive.
        Environment.SetEnvironmentVariable("DOTNET_CLI_HOME", TestEnvironment.NewFolder("template-hive"));
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("DOTNET_CLI_HOME", _previousCliHome);
    }

    /// <summary>
    /// Builds the smallest template folder: a template.json under .template.config and one content
    /// file.
    /// </summary>
    private static string NewTemplateFolder()
    {
        string folder = TestEnvironment.NewFolder("template");
        Directory.CreateDirectory(Path.Combine(folder, ".template.config"));
        // The name and shortName together give the listed name "Greeting File (tbgreeting)".
        File.WriteAllText(Path.Combine(folder, ".template.config", "template.json"),
            "{ \"identity\": \"TelleBex.Tests.Greeting\", \"name\": \"Greeting File\", \"shortName\": \"tbgreeting\", \"classifications\": [ \"Test\" ], \"tags\": { \"language\": \"C#\", \"type\": \"item\" } }");
        File.WriteAllText(Path.Combine(folder, "greeting.txt"), "hello");
        return folder;
    }

    private static async Task<ManageTemplatesViewModel> LoadedScreen()
    {
        // The constructor starts loading the installed packs; the screen is returned only once
        // that has finished.
        ManageTemplatesViewModel screen = new(null);
        await TestEnvironment.WaitUntil(() => !screen.IsRunningAction);
        return screen;
    }

    [Fact]
    public async Task FolderInstalledFromTheFirstTabIsListedAndItsUninstallRemovesIt()
    {
        string folder = NewTemplateFolder();
        ManageTemplatesViewModel screen = await LoadedScreen();
        // The listing of an empty hive says "(No Items)", which is no pack.
        Assert.Empty(screen.InstalledTemplatePacks);

        // With only PackageName set, the folder path itself is installed.
        await screen.InstallFromDialog(new SearchForTemplateDialogViewModel { PackageName = folder });

        DotnetTemplatePack pack = Assert.Single(screen.InstalledTemplatePacks);
        // A folder-installed pack is named by its folder path.
        Assert.Equal(folder, pack.Name);
        DotnetTemplate template = Assert.Single(pack.Templates);
        Assert.Equal("Greeting File (tbgreeting)", template.Name);
        Assert.Equal(new[] { "C#" }, template.Languages.Select(x => x.Name));

        await screen.RunUninstall(pack);

        Assert.Empty(screen.InstalledTemplatePacks);
        // Reading the hive again, apart from the screen's list, confirms the uninstall reached
        // dotnet.
        Assert.Empty(await DotnetTemplatePack.LoadInstalledTemplatePacks());
    }

    [Fact]
    public async Task GitTabInstallsAFreshCloneAndTheSearchTabInstallsNothing()
    {
        string repository = NewTemplateFolder();
        // Three git commands turn the template folder into a one-commit repository; the commit
        // identity is passed with -c so no git config is needed.
        foreach (string arguments in new[] { "init -q", "add -A", "-c user.name=Test -c user.email=test@example.com commit -q -m Templates" })
        {
            Assert.True((await CommandRunner.RunOtherCommand(new CustomCmd { Arguments = arguments, StartDirectory = repository }, "git")).DidSucceed, arguments);
        }
        ManageTemplatesViewModel screen = await LoadedScreen();
        using RecordingDisplayer console = new();
        // The first tab's fields are left filled in, and must not be used for the clone.
        SearchForTemplateDialogViewModel dialog = new() { PackageName = "No.Such.Package", Version = "9.9.9", SelectedTabIndex = 1, GitCloneURL = repository };

        // With tab index 1 nothing is installed, and the empty console record shows no command
        // ran.
        await screen.InstallFromDialog(dialog);
        Assert.Empty(console.Lines);

        // Index 2 is the git tab, which clones GitCloneURL.
        dialog.SelectedTabIndex = 2;
        await screen.InstallFromDialog(dialog);

        DotnetTemplatePack pack = Assert.Single(screen.InstalledTemplatePacks);
        // The clone lands under TemplatesSaveLocation in a folder named like the repository, and
        // its files are there.
        Assert.StartsWith(Utilities.TemplatesSaveLocation, pack.Name);
        Assert.Equal(Path.GetFileName(repository), Path.GetFileName(pack.Name));
        Assert.Equal("hello", File.ReadAllText(Path.Combine(pack.Name, "greeting.txt")));
        // The installing flag is cleared once the clone and install end.
        Assert.False(dialog.IsInstallingFromGit);
        Assert.Contains(console.Lines, x => x.Type == ConsoleOutputType.CommandToExecute && x.Text.StartsWith($"git clone \"{repository}\""));

        await screen.RunUninstall(pack);
        Assert.Empty(screen.InstalledTemplatePacks);
    }
}

public class NuGetSearchTests
{
    [Fact]
    public async Task LoadVersionsFromAFolderFeedListsEveryVersionNewestFirst()
    {
        // Versions 9.0.0 and 10.0.0 differ in order as text and as numbers, so the newest-first
        // check shows versions are compared as versions.
        string folder = TestEnvironment.NewFolder("feed");
        await Dotnet.Run(folder, "new classlib -o Tiny");
        await Dotnet.Run(folder, "pack Tiny -o feed -p:PackageId=TelleBex.Tiny -p:Version=9.0.0");
        await Dotnet.Run(folder, "pack Tiny -o feed -p:PackageId=TelleBex.Tiny -p:Version=10.0.0");
        string previousIndex = Constants.NuGetOrgAPIIndex;
        // The index is set to the local feed folder.
        Constants.NuGetOrgAPIIndex = Path.Combine(folder, "feed");
        try
        {
            SearchForTemplateDialogViewModel dialog = new() { PackageName = "TelleBex.Tiny" };
            dialog.LoadVersions.Execute(null);
            await TestEnvironment.WaitUntil(() => dialog.VersionResults != null && !dialog.IsLoadingVersions);

            Assert.Equal(new[] { "10.0.0", "9.0.0" }, dialog.VersionResults.Select(x => x.ToNormalizedString()));
        }
        finally
        {
            Constants.NuGetOrgAPIIndex = previousIndex;
        }
    }

    [Fact]
    public async Task VersionsThatFailToLoadLeaveTheResultWithoutVersions()
    {
        // DispatchProxy.Create returns an IPackageSearchMetadata that sends every call to
        // FailingVersionsMetadata.Invoke.
        NuGetPackageInfo package = new(DispatchProxy.Create<IPackageSearchMetadata, FailingVersionsMetadata>());

        package.LoadVersions.Execute(null);
        await TestEnvironment.WaitUntil(() => package.IsDoneLoadingVersions, 10);

        // The failed load ends with no versions instead of leaving the result loading.
        Assert.False(package.HasVersions);
    }

    [Fact]
    public void SearchReplyKeepsAtMostTheCountAndReadsWhatFollowsTheData()
    {
        // Three results, with totalHits placed after data; only the first has an authors array and
        // a download total.
        string reply = "{ \"@context\": { \"@vocab\": \"http://schema.nuget.org/schema#\" }, \"data\": [" +
            "{ \"id\": \"First.Templates\", \"version\": \"2.0.0\", \"authors\": [ \"Ann\" ], \"totalDownloads\": 12, \"versions\": [ { \"version\": \"1.0.0\", \"downloads\": 2 }, { \"version\": \"2.0.0\", \"downloads\": 10 } ] }," +
            "{ \"id\": \"Second.Templates\", \"version\": \"1.0.0\", \"tags\": [ \"a\", \"b\" ] }," +
            "{ \"id\": \"Third.Templates\", \"version\": \"3.0.0\" } ], \"totalHits\": 42 }";
        // Read as NuGetSearcher reads a search reply.
        JsonSerializer serializer = JsonSerializer.Create(JsonExtensions.ObjectSerializationSettings);
        // The converter is built with 2, so only the first two data entries are kept and the third
        // is dropped.
        serializer.Converters.Add(new V3SearchResultsConverter(2));

        NuGetV3SearchResults results = serializer.Deserialize<NuGetV3SearchResults>(new JsonTextReader(new StringReader(reply)));

        // TotalHits is still read, though it follows the data array.
        Assert.Equal(42, results.TotalHits);
        Assert.Equal(new[] { "First.Templates 2.0.0", "Second.Templates 1.0.0" }, results.Data.Select(x => $"{x.Identity.Id} {x.Identity.Version}"));
        // The one-element authors array is read as a single string.
        Assert.Equal("Ann", results.Data[0].Authors);
        Assert.Equal(12, results.Data[0].DownloadCount);
    }

    [Fact]
    public async Task TemplateSearchAsksForPrereleasesOnlyWhenTheyAreIncluded()
    {
        string url = $"http://127.0.0.1:{TestEnvironment.FreePort()}/";
        using HttpListener listener = new();
        listener.Prefixes.Add(url);
        listener.Start();
        List<string> queries = new();
        // Serves in the background: /index.json gets a service index whose search service is this
        // listener's /query, and any other path gets a one-result reply.
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                string reply = context.Request.Url.AbsolutePath == "/index.json"
                    ? $"{{ \"version\": \"3.0.0\", \"resources\": [ {{ \"@id\": \"{url}query\", \"@type\": \"SearchQueryService/3.5.0\" }} ] }}"
                    : "{ \"totalHits\": 1, \"data\": [ { \"id\": \"Some.Templates\", \"version\": \"2.0.0-beta\" } ] }";
                if (context.Request.Url.AbsolutePath == "/query")
                {
                    // The loop runs on another thread, so the query strings are added under a lock
                    // in arrival order.
                    lock (queries) queries.Add(context.Request.Url.Query);
                }
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(reply));
                context.Response.Close();
            }
        });
        string previousIndex = Constants.NuGetOrgAPIIndex;
        Constants.NuGetOrgAPIIndex = url + "index.json";
        try
        {
            // The first search asks for prereleases and the second doesn't, so their queries are
            // at index 0 and 1.
            var withPrerelease = await NuGetSearcher.SearchForToolOrTemplate("some", true, NuGetSearcher.NuGetSearchType.Templates);
            await NuGetSearcher.SearchForToolOrTemplate("some", false, NuGetSearcher.NuGetSearchType.Templates);

            Assert.Equal("Some.Templates", Assert.Single(withPrerelease.Data).Metadata.Identity.Id);
            Assert.Contains("packageType=template", queries[0]);
            Assert.Contains("prerelease=true", queries[0]);
            Assert.Contains("prerelease=false", queries[1]);
        }
        finally
        {
            Constants.NuGetOrgAPIIndex = previousIndex;
        }
    }
}

/// <summary>
/// A search result whose versions request fails, as it does on a network error.
/// </summary>
public class FailingVersionsMetadata : DispatchProxy
{
    /// <summary>
    /// Only GetVersionsAsync returns a faulted task with an HttpRequestException; every other
    /// member call returns null.
    /// </summary>
    protected override object Invoke(MethodInfo targetMethod, object[] args) =>
        targetMethod.Name == nameof(IPackageSearchMetadata.GetVersionsAsync) ? Task.FromException<IEnumerable<VersionInfo>>(new HttpRequestException("The feed timed out.")) : null;
}
