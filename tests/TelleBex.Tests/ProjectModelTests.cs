/*
 * Tests of the project model: a solution made with the dotnet CLI lists its projects, keeps them
 * through a JSON round trip and reports its configurations. A hand-written classic solution file
 * is read for its configurations and platforms. A sortable collection places items as they are
 * added, and profiles saved for one project load back for another with the same path and UUID.
 * Build settings keep their concrete option types through serialization. Dotnet.Run does all CLI
 * setup and fails the test at once on a failed command, so later asserts never run against a
 * half-made folder.
 */
using System.Collections.ObjectModel;
using System.Text.Json;
using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Models;
using TelleBex.Models.Commands;
using TelleBex.Models.SavedSettings;
using TelleBex.Models.TemplateOptions;
using Xunit;

namespace TelleBex.Tests;

public class ProjectModelTests
{
    [Fact]
    public async Task SolutionListsItsProjectsAndTheListRoundTrips()
    {
        string folder = TestEnvironment.NewFolder("sln");
        await Dotnet.Run(folder, "new sln -n Shop");
        await Dotnet.Run(folder, "new classlib -o Orders");
        await Dotnet.Run(folder, "new classlib -o Billing");
        // The trailing star matches whichever solution format the installed SDK's "new sln"
        // writes; Single throws if there is none or more than one.
        string solutionPath = Directory.GetFiles(folder, "Shop.sln*").Single();
        // The project paths are relative because Run starts the command in the same folder.
        await Dotnet.Run(folder, $"sln \"{solutionPath}\" add Orders/Orders.csproj Billing/Billing.csproj");
        DotnetProject solution = new(solutionPath);

        await solution.LoadSubprojects();

        Assert.True(solution.IsSolution);
        // Orders was added first, yet Billing is expected first, so the list comes back ordered by
        // name and not in the order the projects were added.
        Assert.Equal(new[] { "Billing", "Orders" }, solution.Subprojects.Select(x => x.Name));
        Assert.All(solution.Subprojects, x =>
        {
            Assert.True(x.IsSubproject);
            Assert.Same(solution, x.Parent);
            Assert.False(x.DoesNotExistOnDisk);
        });

        // The solution goes in wrapped in a collection, and the check is that its subprojects come
        // back with the deserialized collection.
        string json = JsonSerializer.Serialize(new ObservableCollection<DotnetProject> { solution });
        DotnetProject loaded = JsonSerializer.Deserialize<ObservableCollection<DotnetProject>>(json).Single();

        Assert.Equal(solution.FilePath, loaded.FilePath);
        Assert.Equal(solution.UUID, loaded.UUID);
        // Tuples of path, UUID and flag compare each subproject's identity and position in one
        // assert.
        Assert.Equal(solution.Subprojects.Select(x => (x.FilePath, x.UUID, x.IsSubproject)), loaded.Subprojects.Select(x => (x.FilePath, x.UUID, x.IsSubproject)));
        // The CLI-made solution is expected to give exactly Debug and Release.
        Assert.Equal(new[] { "Debug", "Release" }, DotnetProject.GetConfigurationsInSolution(solution).Configs);
    }

    [Fact]
    public void ClassicSolutionFileGivesItsConfigurationsAndPlatforms()
    {
        string path = Path.Combine(TestEnvironment.NewFolder("classic"), "Old.sln");
        // Release|x64 comes before Debug|Any CPU in the file, and a project-level Ship|x86 line
        // follows in another section. The expected result shows that only
        // SolutionConfigurationPlatforms is read, and that both lists are sorted: Configs gives
        // Debug, Release and Platforms gives Any CPU, x64, with Ship and x86 left out.
        File.WriteAllText(path, "Global\n\tGlobalSection(SolutionConfigurationPlatforms) = preSolution\n\t\tRelease|x64 = Release|x64\n\t\tDebug|Any CPU = Debug|Any CPU\n\tEndGlobalSection\n\tGlobalSection(ProjectConfigurationPlatforms) = postSolution\n\t\t{1}.Ship|x86.ActiveCfg = Ship|x86\n\tEndGlobalSection\nEndGlobal\n");

        SolutionConfigPlatforms configurations = DotnetProject.GetConfigurationsInSolution(new DotnetProject(path));

        Assert.Equal(new[] { "Debug", "Release" }, configurations.Configs);
        Assert.Equal(new[] { "Any CPU", "x64" }, configurations.Platforms);
    }

    [Fact]
    public void SortableCollectionSortsInTheOrderItsDescendingFlagAsks()
    {
        // SortingSelector gives the key each Add uses to place the item; 2, 3, 1 is added
        // unsorted, so neither expected order could come from plain appending.
        SortableObservableCollection<int> ascending = new() { SortingSelector = x => x };
        SortableObservableCollection<int> descending = new() { SortingSelector = x => x, Descending = true };
        foreach (int value in new[] { 2, 3, 1 })
        {
            ascending.Add(value);
            descending.Add(value);
        }

        Assert.Equal(new[] { 1, 2, 3 }, ascending);
        Assert.Equal(new[] { 3, 2, 1 }, descending);
    }

    [Fact]
    public async Task ProfilesSavedAreLoadedWithTheirFields()
    {
        // The folder doesn't exist, so saving and loading profiles needs no project file on disk.
        DotnetProject project = new("/nowhere/App/App.csproj");
        project.Profiles.Add(new ProjectProfile { Name = "Zeta", Configuration = "Release", Framework = FrameworkOptions.Net80, Runtime = RuntimeOptions.LinuxX64, OutputDirectory = "out", UsesDefaultOutputDirectory = false });
        project.Profiles.Add(new ProjectProfile { Name = "Alpha", Framework = FrameworkOptions.Other, OtherFrameworkOption = "net10.0", Runtime = RuntimeOptions.None, UsesDefaultOutputDirectory = true });
        // Sorting before the save puts Alpha first, so index 1 is Zeta in both the saved and the
        // loaded lists.
        project.SortProfiles();
        await project.SaveProfiles();

        // The copy has the saved project's path and UUID and none of its profiles until
        // LoadProfiles runs.
        DotnetProject reopened = new(project.FilePath) { UUID = project.UUID };
        await reopened.LoadProfiles();

        Assert.Equal(new[] { "Alpha", "Zeta" }, reopened.Profiles.Select(x => x.Name));
        ProjectProfile zeta = reopened.Profiles[1];
        Assert.Equal((project.Profiles[1].UUID, "Release", FrameworkOptions.Net80, RuntimeOptions.LinuxX64, "out", false), (zeta.UUID, zeta.Configuration, zeta.Framework, zeta.Runtime, zeta.OutputDirectory, zeta.UsesDefaultOutputDirectory));
        // The options come in the order configuration, framework, runtime, output, each with a
        // leading space and a quoted value: Net80 becomes net8.0 and LinuxX64 becomes linux-x64.
        // --output appears because UsesDefaultOutputDirectory is false.
        Assert.Equal(" --configuration \"Release\" --framework \"net8.0\" --runtime \"linux-x64\" --output \"out\"", zeta.GetCommandLineOptions());
        // Alpha has no Configuration, Runtime None and the default output, so only the framework
        // is written, using the OtherFrameworkOption text as given.
        Assert.Equal(" --framework \"net10.0\"", reopened.Profiles[0].GetCommandLineOptions());
    }

    [Fact]
    public async Task BuildSettingsKeepEachOptionsTypeAndValue()
    {
        // Each default option is found by its StandardOptionType and cast to the concrete class
        // that holds its value.
        List<DotnetTemplateOption> options = Utilities.GetBuildSettings();
        ((DotnetTemplateOptionCheckbox)options.Single(x => x.StandardOptionType == StandardDotnetOptions.NoRestore)).Value = true;
        ((DotnetTemplateOptionText)options.Single(x => x.StandardOptionType == StandardDotnetOptions.VersionSuffix)).Value = "beta";
        var verbosity = (DotnetTemplateOptionDropdown)options.Single(x => x.StandardOptionType == StandardDotnetOptions.Verbosity);
        // The item is picked by its Value "d", and the CLI text uses that value, not the item's
        // label.
        verbosity.SelectedValue = verbosity.Items.Single(x => x.Value == "d");
        using MemoryStream stream = new();

        // The same serializer options are passed for writing and reading, and the check below
        // shows the list returns with each element's concrete type, not the base type.
        await JsonSerializer.SerializeAsync(stream, new SavedBuildSettings { BuildOptions = options, MSBuildOptions = "-p:X=1" }, Utilities.GetDotnetOptionSerializerOptions());
        // Writing leaves Position at the end, so the stream is rewound before reading.
        stream.Position = 0;
        SavedBuildSettings saved = await JsonSerializer.DeserializeAsync<SavedBuildSettings>(stream, Utilities.GetDotnetOptionSerializerOptions());

        // ToArray returns every written byte whatever Position is, so the raw JSON can still be
        // checked after the read.
        Assert.Contains("\"__t\":101", System.Text.Encoding.UTF8.GetString(stream.ToArray()));
        Assert.Equal(options.Select(x => x.GetType()), saved.BuildOptions.Select(x => x.GetType()));
        List<DotnetTemplateOption> restored = Utilities.GetBuildSettings(saved.BuildOptions);
        // Each option's CLI fragment carries its own leading space, so joining them with nothing
        // in between gives one argument string.
        string cli = string.Concat(restored.Select(x => x.GetCLIOutput()));
        Assert.Contains(" --no-restore", cli);
        Assert.Contains(" --version-suffix \"beta\"", cli);
        Assert.Contains(" --verbosity d", cli);
        Assert.Equal("-p:X=1", saved.MSBuildOptions);
    }
}

/// <summary>
/// Runs dotnet directly for a test's setup.
/// </summary>
internal static class Dotnet
{
    /// <summary>
    /// Runs dotnet in the given folder through CommandRunner and asserts success, with the command,
    /// output and errors in the failure message.
    /// </summary>
    public static async Task<CommandResult> Run(string folder, string arguments)
    {
        CommandResult result = await CommandRunner.RunDotnetCommand(new CustomCmd { Arguments = arguments, StartDirectory = folder });
        Assert.True(result.DidSucceed, $"dotnet {arguments}: {result.Output}\n{result.Errors}");
        return result;
    }
}
