/*
 * These tests check the commands and view models behind NuGet sources, project packages and
 * workloads against the real dotnet CLI. A source is added, then updated, in a specific
 * nuget.config, and NuGet's own PackageSourceProvider reads the file back to check the name,
 * location and credentials. The packages tab loads a restored multi-target project, and the
 * workload list and the admin flag of the update command are checked.
 */
using System.Security;
using NuGet.Configuration;
using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Models;
using TelleBex.Models.Commands;
using TelleBex.Models.Commands.NuGetCommands;
using TelleBex.ViewModels.ProjectTabs;
using Xunit;

namespace TelleBex.Tests;

/// <summary>
/// The NuGet sources, project packages and workloads screens, which this version doesn't open: the
/// commands and lists behind them.
/// </summary>
public class PackagesAndWorkloadsTests
{
    [Fact]
    public async Task SourceIsAddedWithItsCredentialsAndUpdatedInAConfigFileUnderAFolderWithSpaces()
    {
        string folder = TestEnvironment.NewFolder("nuget sources");
        string config = Path.Combine(folder, "nuget.config");
        // The clear element drops every inherited source, so the added one is the only source
        // listed.
        File.WriteAllText(config, "<configuration><packageSources><clear /></packageSources></configuration>");
        string feed = Directory.CreateDirectory(Path.Combine(folder, "team feed")).FullName;
        string otherFeed = Directory.CreateDirectory(Path.Combine(folder, "other feed")).FullName;
        SecureString password = new();
        // The space and the double quote in the password test how the argument is quoted on the
        // command line.
        foreach (char c in "se cret\"1")
        {
            password.AppendChar(c);
        }

        // With plain-text storage, the stored password can be read back as written and compared
        // directly.
        CommandResult added = await CommandRunner.RunDotnetCommand(new AddUpdateSourceCmd { Name = "Team Feed", Source = feed, Username = "ann lee", Password = password, StorePasswordInPlainText = true, ConfigFilePath = config });
        Assert.True(added.DidSucceed, added.Output + added.Errors);
        PackageSource source = Assert.Single(new PackageSourceProvider(Settings.LoadSpecificSettings(folder, "nuget.config")).LoadPackageSources());
        Assert.Equal(("Team Feed", feed, "ann lee", "se cret\"1"), (source.Name, source.Source, source.Credentials.Username, source.Credentials.Password));

        // Setting IsAdding to false turns the command into an update. Only the source location is
        // given, and that alone changes.
        CommandResult updated = await CommandRunner.RunDotnetCommand(new AddUpdateSourceCmd { IsAdding = false, Name = "Team Feed", Source = otherFeed, ConfigFilePath = config });
        Assert.True(updated.DidSucceed, updated.Output + updated.Errors);
        Assert.Equal(otherFeed, Assert.Single(new PackageSourceProvider(Settings.LoadSpecificSettings(folder, "nuget.config")).LoadPackageSources()).Source);
    }

    [Fact]
    public async Task PackagesTabListsOnlyThePackageRowsOfAMultiTargetProject()
    {
        // Newtonsoft.Json is in the machine's package folder, as TelleBex itself uses it.
        string folder = TestEnvironment.NewFolder("packages");
        string projectPath = Path.Combine(folder, "Lib.csproj");
        // EnableWindowsTargeting lets the net10.0-windows target restore on any OS.
        File.WriteAllText(projectPath, "<Project Sdk=\"Microsoft.NET.Sdk\"><PropertyGroup><TargetFrameworks>net10.0;net10.0-windows</TargetFrameworks><EnableWindowsTargeting>true</EnableWindowsTargeting></PropertyGroup><ItemGroup><PackageReference Include=\"Newtonsoft.Json\" Version=\"13.0.4\" /></ItemGroup></Project>");
        await Dotnet.Run(folder, "restore");
        using RecordingDisplayer console = new();
        ProjectPackagesViewModel packages = new(new DotnetProject(projectPath));

        // Selecting the tab again while it loads starts no second load.
        packages.Initialize();
        // The second call comes while the first load is still running.
        packages.Initialize();
        await TestEnvironment.WaitUntil(() => packages.HasInitialized && !packages.IsRunningAction);

        // Two Initialize calls show exactly one command on the console.
        Assert.Single(console.Lines, x => x.Type == ConsoleOutputType.CommandToExecute);
        // There is one row per target framework, so the package appears twice, and framework
        // heading lines give no row.
        Assert.Equal(new[] { ("Newtonsoft.Json", "13.0.4"), ("Newtonsoft.Json", "13.0.4") }, packages.ProjectPackages.Select(x => (x.Name, x.ResolvedVersion)));
    }

    [Fact]
    public async Task InstalledWorkloadsHoldNoNotesAndUpdatesAreElevated()
    {
        // No workload is installed here; the list's closing note is no workload.
        Assert.Empty(await DotnetWorkload.GetInstalledWorkloads());
        // Updates ask for elevation on every OS except Windows.
        Assert.Equal(!OperatingSystem.IsWindows(), new WorkloadCmd { CmdType = WorkloadCmdType.Update }.RunAsAdmin);
    }
}
