/*
 * These tests check tool management against a packed tool package from the PackedTool fixture and
 * the local HTTP server from VendorApiServer, which serves tools.json. The first test installs the
 * tool into a folder, finds it listed, runs it with quoted arguments, and uninstalls it. The
 * second test checks that the browsable tab marks the installed tool and filters on search. Both
 * tests swap Settings.Default.ToolLocations and restore it in finally, because the settings are
 * shared static state.
 */
using System.Collections.Specialized;
using TelleBex.Helpers;
using TelleBex.Models;
using TelleBex.Models.Commands;
using TelleBex.Models.Commands.ToolCommands;
using TelleBex.ViewModels;
using TelleBex.ViewModels.Dialogs;
using Xunit;

namespace TelleBex.Tests;

/// <summary>
/// xUnit creates one PackedTool and one VendorApiServer for all tests in this class and disposes
/// them after the last one.
/// </summary>
public class ToolsTests : IClassFixture<PackedTool>, IClassFixture<VendorApiServer>
{
    private readonly PackedTool _tool;

    public ToolsTests(PackedTool tool, VendorApiServer server)
    {
        _tool = tool;
        // The constructor runs before every test, so each test starts from the server's list URL,
        // even after the reload test appended ".missing".
        Constants.BrowsableToolListURL = server.BaseUrl + "/tools.json";
    }

    /// <summary>
    /// The install command ManageToolsViewModel builds from the dialog's values.
    /// </summary>
    private static InstallCmd InstallCmdFrom(InstallUpdateToolDialogViewModel dialog)
    {
        // InstallGlobally is true only when the location is the literal "Global", while ToolPath
        // receives the location string in both cases.
        return new InstallCmd
        {
            NugetSource = dialog.NugetSource,
            NugetConfigFilePath = dialog.NugetConfigFilePath,
            TargetFramework = dialog.TargetFramework,
            PackageName = dialog.PackageName,
            InstallGlobally = dialog.SelectedInstallLocation == "Global",
            ToolPath = dialog.SelectedInstallLocation,
            Verbosity = dialog.VerbosityForCLI,
            Version = dialog.Version
        };
    }

    private InstallUpdateToolDialogViewModel InstallDialogFor(string toolFolder)
    {
        // The source and the config file come from the fixture's package folder, and the install
        // location is a folder, so the tool installs to that path.
        return new InstallUpdateToolDialogViewModel(false)
        {
            PackageName = PackedTool.PackageId,
            Version = PackedTool.Version,
            NugetSource = _tool.PackageFolder,
            NugetConfigFilePath = _tool.ConfigFile,
            SelectedInstallLocation = toolFolder,
        };
    }

    private static async Task<ManageToolsViewModel> LoadedToolsScreen()
    {
        // The constructor starts loading by itself, so the wait ends once no action runs and
        // AvailableTools is set.
        ManageToolsViewModel viewModel = new(null);
        await TestEnvironment.WaitUntil(() => !viewModel.IsRunningAction && viewModel.AvailableTools != null);
        return viewModel;
    }

    [Fact]
    public async Task ToolInstalledInAFolderIsListedRunsWithItsArgumentsAndUninstalls()
    {
        // The space in the folder name checks that the command path built at the run stays one
        // token.
        string toolFolder = TestEnvironment.NewFolder("tools dir");
        string workFolder = TestEnvironment.NewFolder("work");
        StringCollection savedLocations = Properties.Settings.Default.ToolLocations;
        // The second folder is never created.
        Properties.Settings.Default.ToolLocations = new StringCollection { toolFolder, Path.Combine(workFolder, "missing") };
        try
        {
            InstallUpdateToolDialogViewModel dialog = InstallDialogFor(toolFolder);
            dialog.SelectedVerbosity = "Minimal";

            CommandResult installed = await CommandRunner.RunDotnetCommand(InstallCmdFrom(dialog));
            Assert.True(installed.DidSucceed, installed.Output + installed.Errors);

            // A saved folder that does not exist lists nothing and does not stop the others.
            ManageToolsViewModel viewModel = await LoadedToolsScreen();
            // Filtering on !IsGlobal keeps global tools already on the machine out of the check.
            DotnetTool tool = Assert.Single(viewModel.AvailableTools, x => !x.IsGlobal);
            Assert.Equal((PackedTool.PackageId, PackedTool.Version, PackedTool.Command, toolFolder), (tool.PackageID, tool.Version, tool.Command, tool.InstallationLocation));

            // Run as RunTool runs a local tool: the quoted path of its command in its folder.
            RunToolDialogViewModel runDialog = new(viewModel.AvailableTools.ToList())
            {
                SelectedToolIndex = viewModel.AvailableTools.IndexOf(tool),
                Arguments = "first \"second arg\"",
                RunInDirectory = workFolder
            };
            // The tool is looked up by the dialog's index, the same way the run path does it.
            DotnetTool toRun = viewModel.AvailableTools[runDialog.SelectedToolIndex];
            // The inner quotes in Arguments must keep "second arg" as a single argument.
            CommandResult ran = await CommandRunner.RunOtherCommand(
                new CustomCmd { Arguments = runDialog.Arguments, StartDirectory = runDialog.RunInDirectory },
                "\"" + toRun.InstallationLocation + Path.DirectorySeparatorChar + toRun.Command + "\"");

            Assert.True(ran.DidSucceed, ran.Output + ran.Errors);
            // The packed tool's output is expected as two lines: the arguments joined by | and the
            // working folder. This checks both the quoting and StartDirectory.
            Assert.Equal(new[] { "args:first|second arg", "in:" + workFolder }, ran.Output.Split(Environment.NewLine));

            // ToolPath takes InstallDirectory here, not InstallationLocation.
            CommandResult uninstalled = await CommandRunner.RunDotnetCommand(new UninstallCmd { PackageName = tool.PackageID, IsGlobalTool = tool.IsGlobal, ToolPath = tool.InstallDirectory });

            Assert.True(uninstalled.DidSucceed, uninstalled.Output + uninstalled.Errors);
            // After the uninstall, LoadTools finds nothing in the folder and the command file is
            // gone.
            Assert.Empty(await DotnetTool.LoadTools(false, toolFolder));
            Assert.False(File.Exists(Path.Combine(toolFolder, PackedTool.Command)));
        }
        finally
        {
            // The previous tool locations are restored even when an assert fails.
            Properties.Settings.Default.ToolLocations = savedLocations;
        }
    }

    [Fact]
    public async Task BrowsableTabMarksTheInstalledToolAndSearchFiltersByNameIdOrDescription()
    {
        string toolFolder = TestEnvironment.NewFolder("browse-tools");
        StringCollection savedLocations = Properties.Settings.Default.ToolLocations;
        Properties.Settings.Default.ToolLocations = new StringCollection { toolFolder };
        try
        {
            CommandResult installed = await CommandRunner.RunDotnetCommand(InstallCmdFrom(InstallDialogFor(toolFolder)));
            Assert.True(installed.DidSucceed, installed.Output + installed.Errors);
            ManageToolsViewModel viewModel = await LoadedToolsScreen();

            // Tab 2 is the browsable list, and selecting it starts a load, which the test waits
            // for.
            viewModel.SelectedTabIndex = 2;
            await TestEnvironment.WaitUntil(() => !viewModel.IsRunningAction);

            // The served list holds three tools, and only the packed one counts as installed.
            Assert.Equal(3, viewModel.FilteredBrowsableTools.Count);
            Assert.Equal(new[] { PackedTool.PackageId }, viewModel.FilteredBrowsableTools.Where(x => x.IsInstalled).Select(x => x.PackageID));

            // Each query matches exactly one tool, and the uppercase "PERFORMANCE" shows that
            // matching ignores case.
            viewModel.SearchToolsText = "dotnet outdated";
            Assert.Equal(new[] { "dotnet-outdated-tool" }, viewModel.FilteredBrowsableTools.Select(x => x.PackageID));
            viewModel.SearchToolsText = "-ef";
            Assert.Equal(new[] { "dotnet-ef" }, viewModel.FilteredBrowsableTools.Select(x => x.PackageID));
            viewModel.SearchToolsText = "PERFORMANCE";
            Assert.Equal(new[] { "dotnet-counters" }, viewModel.FilteredBrowsableTools.Select(x => x.PackageID));

            // A failed reload keeps the list and the search applied to it.
            Constants.BrowsableToolListURL += ".missing";
            // Reloading from a URL that does not exist fails.
            viewModel.ReloadBrowsableTools.Execute(null);
            await TestEnvironment.WaitUntil(() => !viewModel.IsRunningAction);

            Assert.Equal(new[] { "dotnet-counters" }, viewModel.FilteredBrowsableTools.Select(x => x.PackageID));
            viewModel.SearchToolsText = " ";
            // A whitespace-only search returns the BrowsableTools collection itself, not a
            // filtered copy.
            Assert.Same(viewModel.BrowsableTools, viewModel.FilteredBrowsableTools);
        }
        finally
        {
            Properties.Settings.Default.ToolLocations = savedLocations;
        }
    }
}
