/*
 * Tests solution-level work: creating a solution and a project inside it, building, publishing and
 * cleaning every subproject with a chosen profile, and running a tool installed in a tool folder.
 * CreatedProjects receives the create tabs' reports and keeps each one with its parent solution,
 * so counting reports tells a real creation from a dry run. The PackedTool fixture supplies a
 * packed tool package and its feed settings. The tool test points the ToolLocations setting at its
 * own folder and puts the old value back in finally.
 */
using System.Text.RegularExpressions;
using TelleBex.Enums;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.ViewModels;
using TelleBex.ViewModels.ProjectTabs;
using Xunit;

namespace TelleBex.Tests;

/// <summary>
/// Stands where the projects screen stands and keeps what the create tabs report.
/// </summary>
internal sealed class CreatedProjects : ICreatedNewProject
{
    public List<(DotnetProject Project, DotnetProject Parent)> Reported { get; } = new();

    public void CreatedNewProject(DotnetProject project, IProjectTabItem tab, DotnetProject parentSolution = null)
    {
        // Only the project and its parent are kept; the tab argument is dropped.
        Reported.Add((project, parentSolution));
    }
}

public class SolutionTests : IClassFixture<PackedTool>
{
    private readonly PackedTool _tool;

    public SolutionTests(PackedTool tool)
    {
        _tool = tool;
    }

    [Fact]
    public async Task NewSolutionAndAProjectAddedToIt()
    {
        string folder = TestEnvironment.NewFolder("newsln");
        CreatedProjects created = new();
        // The dry run must report nothing, which is why exactly one report is expected after both
        // commands.
        CreateSolutionViewModel dryRun = new(null, created) { SolutionName = "Draft", DirectoryLocation = folder, IsDryRun = true };
        CreateSolutionViewModel create = new(null, created) { SolutionName = "Store", DirectoryLocation = folder };

        dryRun.CreateSolution.Execute(null);
        await TestEnvironment.WaitUntil(() => !dryRun.IsRunningAction);
        create.CreateSolution.Execute(null);
        // The report and the end of the action are both awaited, since either can come first.
        await TestEnvironment.WaitUntil(() => created.Reported.Count > 0 && !create.IsRunningAction);

        DotnetProject solution = Assert.Single(created.Reported).Project;
        Assert.True(solution.IsSolution);
        Assert.False(solution.DoesNotExistOnDisk);
        Assert.Equal("Store", solution.Name);

        // Passing the solution as parent makes the new project a subproject of it; the dry run
        // comes first.
        CreateProjectViewModel addProject = new(null, created, solution) { ProjectName = "Api", IsDryRun = true };
        addProject.Initialize();
        // Creating the tab loads templates and their options in the background.
        await TestEnvironment.WaitUntil(() => addProject.TemplateOptions != null && !addProject.IsRunningAction);
        // Choosing a template starts another load, awaited on the next line; FindIndex gives -1 if
        // no console template is listed.
        addProject.SelectedProjectTemplateIndex = addProject.ProjectTemplates.FindIndex(x => x.ShortName == "console");
        await TestEnvironment.WaitUntil(() => !addProject.IsRunningAction);
        // A language list that lost its selection falls back to the template's default language.
        addProject.SelectedLanguageIndex = -1;
        addProject.CreateProject.Execute(null);
        await TestEnvironment.WaitUntil(() => !addProject.IsRunningAction);
        // Still one report: the project dry run reported nothing.
        Assert.Single(created.Reported);
        addProject.IsDryRun = false;
        addProject.CreateProject.Execute(null);
        await TestEnvironment.WaitUntil(() => created.Reported.Count > 1 && !addProject.IsRunningAction);

        (DotnetProject project, DotnetProject parent) = created.Reported[1];
        Assert.Same(solution, parent);
        Assert.Same(solution, project.Parent);
        Assert.True(project.IsSubproject);
        Assert.False(project.DoesNotExistOnDisk);
        // Reloading from the solution file shows the new project was written into it and not only
        // attached in memory.
        await solution.LoadSubprojects();
        Assert.Equal(project.FilePath, Assert.Single(solution.Subprojects).FilePath);
    }

    [Fact]
    public async Task SolutionTabsBuildPublishAndCleanEachProject()
    {
        string folder = TestEnvironment.NewFolder("soltabs");
        await Dotnet.Run(folder, "new console -n Front");
        await Dotnet.Run(folder, "new console -n Back");
        await Dotnet.Run(folder, "new sln -n Both");
        // The star matches whichever solution file format the SDK writes.
        string solutionPath = Directory.GetFiles(folder, "Both.sln*").Single();
        await Dotnet.Run(folder, $"sln \"{solutionPath}\" add Front/Front.csproj Back/Back.csproj");
        DotnetProject solution = new(solutionPath);
        await solution.LoadSubprojects();
        foreach (DotnetProject project in solution.Subprojects)
        {
            // Saved profiles are loaded first, and Ship is then added with a configuration name of
            // its own, so output goes to bin/Ship.
            await project.LoadProfiles();
            project.Profiles.Add(new ProjectProfile { Name = "Ship", Configuration = "Ship", Framework = FrameworkOptions.None, Runtime = RuntimeOptions.None, UsesDefaultOutputDirectory = true });
        }
        using RecordingDisplayer console = new();
        BuildSolutionViewModel build = new(solution);
        PublishSolutionViewModel publish = new(solution);
        CleanSolutionViewModel clean = new(solution);
        build.Initialize();
        publish.Initialize();
        clean.Initialize();
        // Initialize fills each tab's subproject list in the background, so all three must show
        // both projects first.
        await TestEnvironment.WaitUntil(() => build.SubprojectsWithProfiles.Count == 2 && publish.SubprojectsWithProfiles.Count == 2 && clean.SubprojectsWithProfiles.Count == 2);

        build.BuildAllProjectsWithSelectedProfiles.Execute(null);
        await TestEnvironment.WaitUntil(() => !build.IsRunningAction);
        publish.PublishAllProjectsWithSelectedProfiles.Execute(null);
        await TestEnvironment.WaitUntil(() => !publish.IsRunningAction);

        foreach (string name in new[] { "Front", "Back" })
        {
            // Publish's default output is the publish folder inside the build output folder, so
            // both dlls must exist for each project.
            Assert.True(File.Exists(Path.Combine(folder, name, "bin", "Ship", "net10.0", name + ".dll")));
            Assert.True(File.Exists(Path.Combine(folder, name, "bin", "Ship", "net10.0", "publish", name + ".dll")));
        }

        clean.CleanAllProjectsWithSelectedProfiles.Execute(null);
        await TestEnvironment.WaitUntil(() => !clean.IsRunningAction);

        // Runs of spaces are squeezed so the checks don't depend on padding between options.
        string commands = string.Join("\n", console.Lines.Where(x => x.Type == ConsoleOutputType.CommandToExecute).Select(x => Regex.Replace(x.Text, " +", " ")));
        Assert.Contains($"clean \"{solution.Subprojects[0].FilePath}\" --configuration \"Ship\"", commands);
        Assert.Contains($"clean \"{solution.Subprojects[1].FilePath}\" --configuration \"Ship\"", commands);
        // The clean removed the built dll.
        Assert.False(File.Exists(Path.Combine(folder, "Front", "bin", "Ship", "net10.0", "Front.dll")));
    }

    [Fact]
    public async Task RunToolRunsAFolderToolInTheProjectsFolder()
    {
        // The folder name has a space, so the tool path works only if it is quoted wherever
        // commands use it.
        string toolFolder = TestEnvironment.NewFolder("run tool");
        // Installs the fixture's package from its own folder and config file into this tool path
        // only.
        await Dotnet.Run(_tool.PackageFolder, $"tool install {PackedTool.PackageId} --version {PackedTool.Version} --tool-path \"{toolFolder}\" --add-source \"{_tool.PackageFolder}\" --configfile \"{_tool.ConfigFile}\"");
        var savedLocations = Properties.Settings.Default.ToolLocations;
        // The tool list is narrowed to this one folder, and the finally block restores the user's
        // setting even if an assert fails.
        Properties.Settings.Default.ToolLocations = new System.Collections.Specialized.StringCollection { toolFolder };
        try
        {
            string projectFolder = TestEnvironment.NewFolder("toolproject");
            // The project file need not exist; the run uses its folder as the working folder.
            RunToolViewModel runTool = new(new DotnetProject(Path.Combine(projectFolder, "App.csproj")));
            runTool.Initialize();
            await TestEnvironment.WaitUntil(() => runTool.AvailableTools != null && !runTool.IsRunningAction);
            runTool.SelectedToolIndex = runTool.AvailableTools.FindIndex(x => x.PackageID == PackedTool.PackageId);
            runTool.Arguments = "one two";
            using RecordingDisplayer console = new();

            // The displayer is created only after setup, so the record holds just the tool run.
            runTool.RunTool.Execute(null);
            await TestEnvironment.WaitUntil(() => !runTool.IsRunningAction);

            // The tool echoes its arguments joined by "|" and its working folder, which must be
            // the project's folder.
            Assert.Contains("args:one|two", console.AllText);
            Assert.Contains("in:" + projectFolder, console.AllText);
        }
        finally
        {
            Properties.Settings.Default.ToolLocations = savedLocations;
        }
    }
}
