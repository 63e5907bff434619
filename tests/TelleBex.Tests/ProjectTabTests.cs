/*
 * Tests the project tab view models against one real console project that ConsoleProjectFixture
 * makes for the whole class. Commands go through CommandRunner, and a RecordingDisplayer, while
 * alive, keeps every echoed command and output line, so tests can check exact arguments. Commands
 * squeezes runs of spaces before those checks. Each test creates a view model for the project,
 * calls Initialize, starts a command and waits for IsRunningAction to fall, then checks files on
 * disk, the console record or the saved settings. ViewThreadContext lets the run test see which
 * synchronization context the end of a run is reported on.
 */
using System.Text.RegularExpressions;
using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Models;
using TelleBex.Models.SavedSettings;
using TelleBex.Models.TemplateOptions;
using TelleBex.ViewModels.ProjectTabs;
using Xunit;

namespace TelleBex.Tests;

/// <summary>
/// A console project made once for the tab tests; the program writes the arguments it was given to
/// args.txt in its working folder.
/// </summary>
public sealed class ConsoleProjectFixture
{
    /// <summary>
    /// A constructor can't await, so each CLI call is waited on synchronously.
    /// </summary>
    public ConsoleProjectFixture()
    {
        string folder = TestEnvironment.NewFolder("tabs");
        Dotnet.Run(folder, "new console -n Greeter").GetAwaiter().GetResult();
        // "new console -n Greeter" makes a Greeter folder inside the test folder, which is why the
        // program and project paths go through it.
        File.WriteAllText(Path.Combine(folder, "Greeter", "Program.cs"), "System.IO.File.WriteAllText(\"args.txt\", string.Join(\"|\", args));\n");
        Project = new DotnetProject(Path.Combine(folder, "Greeter", "Greeter.csproj"));
        // The one profile sets only Configuration, so project commands carry just --configuration
        // "Release", as the build and clean checks expect.
        Project.Profiles.Add(new ProjectProfile { Name = "Release", Configuration = "Release", Framework = FrameworkOptions.None, Runtime = RuntimeOptions.None, UsesDefaultOutputDirectory = true });
    }

    internal DotnetProject Project { get; }
    /// <summary>
    /// The project's own folder, where the build's default bin folder and the program's args.txt
    /// end up.
    /// </summary>
    public string Folder => Path.GetDirectoryName(Project.FilePath);
}

public class ProjectTabTests : IClassFixture<ConsoleProjectFixture>
{
    private readonly ConsoleProjectFixture _fixture;

    public ProjectTabTests(ConsoleProjectFixture fixture)
    {
        _fixture = fixture;
    }

    /// <summary>
    /// Keeps only CommandToExecute lines and turns each run of spaces into one, so checks don't
    /// depend on how options are padded.
    /// </summary>
    private static string Commands(RecordingDisplayer console) =>
        string.Join("\n", console.Lines.Where(x => x.Type == ConsoleOutputType.CommandToExecute).Select(x => Regex.Replace(x.Text, " +", " ")));

    /// <summary>
    /// Single throws if the list has no option of that type or more than one.
    /// </summary>
    private static T Option<T>(List<DotnetTemplateOption> options, StandardDotnetOptions type) where T : DotnetTemplateOption =>
        (T)options.Single(x => x.StandardOptionType == type);

    [Fact]
    public async Task BuildRunsWithTheProfileAndItsSettingsComeBack()
    {
        using RecordingDisplayer console = new();
        BuildViewModel build = new(_fixture.Project);
        build.Initialize();
        // BuildOptions is filled after Initialize returns, so the test waits for it before running
        // the build.
        await TestEnvironment.WaitUntil(() => build.BuildOptions != null);

        build.PerformBuild.Execute(null);
        await TestEnvironment.WaitUntil(() => !build.IsRunningAction);

        Assert.Contains($"build \"{_fixture.Project.FilePath}\" --configuration \"Release\"", Commands(console));
        Assert.Contains(console.Lines, x => x.Type == ConsoleOutputType.NormalOutput && x.Text.Contains("Build succeeded"));
        // With the default output directory the build lands under bin/Release/<framework> in the
        // project folder.
        Assert.True(File.Exists(Path.Combine(_fixture.Folder, "bin", "Release", "net10.0", "Greeter.dll")));

        Option<DotnetTemplateOptionCheckbox>(build.BuildOptions, StandardDotnetOptions.NoRestore).Value = true;
        build.ExtraMSBuildOptions = "-p:Greeting=Hi";
        // The save finishes later, so the test polls the profile's save file until it reads back
        // with the new MSBuild text.
        build.SaveBuildSettings.Execute(null);
        string saved = Utilities.GetBuildSettingsSaveLocation(_fixture.Project.Profiles[0]);
        await TestEnvironment.WaitUntil(() => TestEnvironment.IsSaved<SavedBuildSettings>(saved, x => x.MSBuildOptions == "-p:Greeting=Hi", Utilities.GetDotnetOptionSerializerOptions()));

        // A fresh view model on the same project shows the saved settings are read from disk and
        // not kept in the first view model.
        BuildViewModel reopened = new(_fixture.Project);
        reopened.Initialize();
        await TestEnvironment.WaitUntil(() => reopened.ExtraMSBuildOptions == "-p:Greeting=Hi" && Option<DotnetTemplateOptionCheckbox>(reopened.BuildOptions, StandardDotnetOptions.NoRestore).Value);

        // Unsaved edits of the profile left come back when it is chosen again.
        DotnetProject twoProfiles = new(_fixture.Project.FilePath);
        // A separate DotnetProject for the same file, so these two profiles never reach the shared
        // fixture project.
        twoProfiles.Profiles.Add(new ProjectProfile { Name = "First", Framework = FrameworkOptions.None, Runtime = RuntimeOptions.None, UsesDefaultOutputDirectory = true });
        twoProfiles.Profiles.Add(new ProjectProfile { Name = "Second", Framework = FrameworkOptions.None, Runtime = RuntimeOptions.None, UsesDefaultOutputDirectory = true });
        BuildViewModel switching = new(twoProfiles);
        switching.Initialize();
        switching.ExtraMSBuildOptions = "-p:Unsaved=1";
        Option<DotnetTemplateOptionCheckbox>(switching.BuildOptions, StandardDotnetOptions.Force).Value = true;
        // Second has no edits, so its MSBuild text is empty; going back to index 0 restores
        // First's unsaved text and checkbox.
        switching.SelectedProfileIndex = 1;
        Assert.Equal("", switching.ExtraMSBuildOptions);
        switching.SelectedProfileIndex = 0;
        Assert.Equal("-p:Unsaved=1", switching.ExtraMSBuildOptions);
        Assert.True(Option<DotnetTemplateOptionCheckbox>(switching.BuildOptions, StandardDotnetOptions.Force).Value);

        // A selection left past the end of the list, once its profile is removed, builds with none.
        switching.SelectedProfileIndex = 1;
        // The selection stays at 1 while the list now has one profile.
        twoProfiles.Profiles.RemoveAt(1);
        // The build must still issue exactly one command, counted against the lines before it.
        int commandsBefore = console.Lines.Count(x => x.Type == ConsoleOutputType.CommandToExecute);
        switching.PerformBuild.Execute(null);
        await TestEnvironment.WaitUntil(() => !switching.IsRunningAction);
        Assert.Equal(commandsBefore + 1, console.Lines.Count(x => x.Type == ConsoleOutputType.CommandToExecute));
    }

    [Fact]
    public async Task PublishWritesTheProgramToTheProfilesOutputFolder()
    {
        // The profile turns off the default output and points at this folder, so the published dll
        // must appear directly in it.
        string output = TestEnvironment.NewFolder("published");
        // A new DotnetProject for the same file, so the Out profile doesn't join the fixture's
        // shared profiles.
        DotnetProject project = new(_fixture.Project.FilePath);
        project.Profiles.Add(new ProjectProfile { Name = "Out", Configuration = "Release", Framework = FrameworkOptions.None, Runtime = RuntimeOptions.None, UsesDefaultOutputDirectory = false, OutputDirectory = output });
        PublishViewModel publish = new(project);
        publish.Initialize();

        publish.PerformPublish.Execute(null);
        await TestEnvironment.WaitUntil(() => !publish.IsRunningAction);

        Assert.True(File.Exists(Path.Combine(output, "Greeter.dll")));
    }

    [Fact]
    public async Task RestoreAndCleanRunWithTheChosenOptions()
    {
        using RecordingDisplayer console = new();
        RestoreViewModel restore = new(_fixture.Project);
        restore.Initialize();
        Option<DotnetTemplateOptionCheckbox>(restore.RestoreOptions, StandardDotnetOptions.Force).Value = true;
        CleanViewModel clean = new(_fixture.Project);
        clean.Initialize();
        // A new DropdownItem, not one taken from Items, is set as the selection, and the clean
        // command still uses its value q.
        Option<DotnetTemplateOptionDropdown>(clean.CleanOptions, StandardDotnetOptions.Verbosity).SelectedValue = new DropdownItem("q", "Quiet");

        restore.PerformRestore.Execute(null);
        await TestEnvironment.WaitUntil(() => !restore.IsRunningAction);
        clean.PerformClean.Execute(null);
        await TestEnvironment.WaitUntil(() => !clean.IsRunningAction);

        // Restore gets only --force, with no configuration from the profile; clean gets the
        // profile's configuration followed by the verbosity.
        Assert.Contains($"restore \"{_fixture.Project.FilePath}\" --force", Commands(console));
        Assert.Contains($"clean \"{_fixture.Project.FilePath}\" --configuration \"Release\" --verbosity q", Commands(console));
        Assert.DoesNotContain(console.Lines, x => x.Type == ConsoleOutputType.Error);
    }

    [Fact]
    public async Task RunGivesTheProgramTheArgumentsAfterTheSeparator()
    {
        string argsFile = Path.Combine(_fixture.Folder, "args.txt");
        // File.Delete doesn't throw when the file is missing, and deleting it first means the file
        // read at the end can only come from this run.
        File.Delete(argsFile);
        RunViewModel run = new(_fixture.Project);
        run.Initialize();
        // The text is split into two program arguments, which the program writes joined with "|".
        run.ApplicationArguments = "hello world";
        SynchronizationContext viewContext = new ViewThreadContext();
        SynchronizationContext finishedOn = null;
        // Records the context that is current when IsRunningAction turns false, which is where the
        // end of the run is reported.
        run.PropertyChanged += (s, e) =>
        {
            if (e.PropertyName == nameof(RunViewModel.IsRunningAction) && !run.IsRunningAction)
            {
                finishedOn = SynchronizationContext.Current;
            }
        };

        // Started from the view's context, the run ends there too, where the bindings live.
        SynchronizationContext testContext = SynchronizationContext.Current;
        // The view context is set only around Execute, so the command starts with it as current
        // while the test's own waits run on the restored context.
        SynchronizationContext.SetSynchronizationContext(viewContext);
        run.PerformRun.Execute(null);
        SynchronizationContext.SetSynchronizationContext(testContext);
        await TestEnvironment.WaitUntil(() => !run.IsRunningAction);

        Assert.Equal("hello|world", File.ReadAllText(argsFile));
        Assert.Same(viewContext, finishedOn);
    }

    [Fact]
    public void FrameworkAndRuntimeMonikersReadBackAsTheSameMembers()
    {
        // No Configuration is set, so only framework and runtime are written.
        ProjectProfile profile = new() { Framework = FrameworkOptions.Net80, Runtime = RuntimeOptions.LinuxX64, UsesDefaultOutputDirectory = true };

        Assert.Equal(" --framework \"net8.0\" --runtime \"linux-x64\"", profile.GetCommandLineOptions());
        // The MSBuild form writes /p:TargetFramework and /p:RuntimeIdentifier properties instead
        // of the --framework and --runtime switches.
        Assert.Equal(" /p:TargetFramework=\"net8.0\" /p:RuntimeIdentifier=\"linux-x64\"", profile.GetCommandLineOptions(useMSBuildFormat: true));
        // Each member must map to a value and back to itself, so no two members share a value
        // string.
        foreach (FrameworkOptions framework in Enum.GetValues<FrameworkOptions>())
        {
            Assert.Equal(framework, Utilities.ValueToFrameworkOption(Utilities.FrameworkOptionToValue(framework)));
        }
        foreach (RuntimeOptions runtime in Enum.GetValues<RuntimeOptions>())
        {
            Assert.Equal(runtime, Utilities.ValueToRuntimeOption(Utilities.RuntimeOptionToValue(runtime)));
        }
    }
}

/// <summary>
/// Stands for the view's thread: runs what is posted to it with itself as the current context.
/// </summary>
internal sealed class ViewThreadContext : SynchronizationContext
{
    /// <summary>
    /// Each posted callback runs on a pool thread with this context made current, so awaits inside
    /// it resume here too. The context is cleared afterwards because pool threads are reused.
    /// </summary>
    public override void Post(SendOrPostCallback d, object state)
    {
        ThreadPool.QueueUserWorkItem(_ =>
        {
            SetSynchronizationContext(this);
            d(state);
            SetSynchronizationContext(null);
        });
    }
}
