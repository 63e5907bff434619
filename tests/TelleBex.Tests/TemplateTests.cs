/*
 * These tests drive the template layer against the real dotnet CLI. AddItemViewModel lists the
 * item templates of a fresh console project and adds a class.
 * DotnetTemplate.LoadOptionsForTemplate parses a template's help into dropdown, checkbox and text
 * options, and the values chosen in them feed a NewCmd dry run. A hand-built dropdown shows that a
 * choice with no default adds no flag. Commands finish on their own, so each test makes its own
 * folder and polls view-model flags with TestEnvironment.WaitUntil.
 */
using TelleBex.Helpers;
using TelleBex.Models;
using TelleBex.Models.Commands;
using TelleBex.Models.TemplateOptions;
using TelleBex.ViewModels.ProjectTabs;
using Xunit;

namespace TelleBex.Tests;

public class TemplateTests
{
    [Fact]
    public async Task AddItemListsItemTemplatesAndAddsAClassToTheProject()
    {
        string folder = TestEnvironment.NewFolder("additem");
        await Dotnet.Run(folder, "new console");
        // The view model gets the one .csproj that dotnet new console made, and Single throws if
        // there is none or more than one.
        AddItemViewModel vm = new(new DotnetProject(Directory.GetFiles(folder, "*.csproj").Single()));

        vm.Initialize();
        // The wait also ends on an empty list, so a failure shows up in the asserts below instead
        // of as a timeout.
        await TestEnvironment.WaitUntil(() => vm.ProjectTemplateItems != null && !vm.IsRunningAction && (vm.TemplateOptions != null || vm.ProjectTemplateItems.Count == 0));
        int classIndex = vm.ProjectTemplateItems.FindIndex(x => x.ShortName == "class");
        // The failure message lists every short name that was found.
        Assert.True(classIndex >= 0, string.Join(", ", vm.ProjectTemplateItems.Select(x => x.ShortName)));
        // Project templates such as console are not offered as items.
        Assert.DoesNotContain(vm.ProjectTemplateItems, x => x.ShortName == "console");
        vm.SelectedProjectTemplateIndex = classIndex;
        // The test waits for any action the new selection starts before it sets the name and the
        // folder.
        await TestEnvironment.WaitUntil(() => !vm.IsRunningAction);
        vm.ItemName = "Invoice";
        vm.DirectoryLocation = folder;
        // A language list that lost its selection leaves the language to the template.
        vm.SelectedLanguageIndex = -1;
        vm.AddItem.Execute(null);
        await TestEnvironment.WaitUntil(() => !vm.IsRunningAction);

        // The class template names both the file and the class after ItemName.
        Assert.Contains("class Invoice", File.ReadAllText(Path.Combine(folder, "Invoice.cs")));
    }

    [Fact]
    public async Task ClasslibOptionsParseByTypeAndChosenValuesMakeAValidCommand()
    {
        // The options come from the classlib template's help output.
        List<DotnetTemplateOption> options = await DotnetTemplate.LoadOptionsForTemplate(new DotnetTemplate { ShortName = "classlib" });

        DotnetTemplateOptionDropdown framework = Assert.IsType<DotnetTemplateOptionDropdown>(options.Single(x => x.Flags.Contains("--framework")));
        Assert.Equal("Target netstandard2.0", framework.Items.Single(x => x.Value == "netstandard2.0").Description);
        // Assert.Same requires that the selected value is the list item whose Value matches
        // DefaultValue, not an equal copy.
        Assert.Same(framework.Items.Single(x => x.Value == framework.DefaultValue), framework.SelectedValue);
        // The --no-restore option parses as a checkbox that starts off.
        Assert.False(Assert.IsType<DotnetTemplateOptionCheckbox>(options.Single(x => x.Flags.Contains("--no-restore"))).Value);
        DotnetTemplateOptionText langVersion = Assert.IsType<DotnetTemplateOptionText>(options.Single(x => x.Flags.Contains("--langVersion")));

        framework.SelectedValue = framework.Items.Single(x => x.Value == "netstandard2.0");
        langVersion.Value = "latest";
        // IsDryRun lets the CLI report the files it would create without writing them, so Output
        // still names Lib.csproj.
        NewCmd cmd = new() { TemplateName = "classlib", OutputName = "Lib", IsDryRun = true, TemplateOptions = options, StartDirectory = TestEnvironment.NewFolder("dryrun") };
        CommandResult result = await CommandRunner.RunDotnetCommand(cmd);

        // Each option's CLI fragment begins with a space, as the hand-built dropdown at the end
        // also shows.
        Assert.Contains(" --framework netstandard2.0", cmd.BuildCommand());
        // The message carries the full command and the CLI output for diagnosis.
        Assert.True(result.Code == 0, cmd.BuildCommand() + "\n" + result.Output + result.Errors);
        Assert.Contains("Lib.csproj", result.Output);
    }

    [Fact]
    public async Task HelpLayoutsOfOtherTemplatesParse()
    {
        // Help lines that wrap stay with their option and choice.
        List<DotnetTemplateOption> options = await DotnetTemplate.LoadOptionsForTemplate(new DotnetTemplate { ShortName = "mvc" });

        DotnetTemplateOptionDropdown auth = (DotnetTemplateOptionDropdown)options.Single(x => x.Flags.Contains("--auth"));
        // Order sorts the values so the check does not depend on the order of the help text.
        Assert.Equal(new[] { "Individual", "IndividualB2C", "MultiOrg", "None", "SingleOrg", "Windows" }, auth.Items.Select(x => x.Value).Order());
        Assert.Equal("Individual authentication with Azure AD B2C", auth.Items.Single(x => x.Value == "IndividualB2C").Description);
        Assert.Equal("https://login.microsoftonline.com/", ((DotnetTemplateOptionText)options.Single(x => x.Flags.Contains("--aad-instance"))).DefaultValue);
        DotnetTemplateOption susi = options.Single(x => x.Flags.Contains("--susi-policy-id"));
        // Flags keeps both the short and the long form, in the order the help gives them.
        Assert.Equal(new[] { "-ssp", "--susi-policy-id" }, susi.Flags);
        // A description that wraps across help lines is joined into one sentence.
        Assert.Equal("The sign-in and sign-up policy ID for this project (use with IndividualB2C auth).", susi.Description);

        // Choice items end before the notes after them.
        options = await DotnetTemplate.LoadOptionsForTemplate(new DotnetTemplate { ShortName = "mstest-class" });
        // The mstest-class template has exactly one option.
        DotnetTemplateOptionDropdown fixture = (DotnetTemplateOptionDropdown)options.Single();
        Assert.Equal(7, fixture.Items.Count);
        // All 7 descriptions end in "fixture method", and "None" ends in "fixture methods", so no
        // trailing notes were appended to the last item.
        Assert.All(fixture.Items, x => Assert.EndsWith("fixture method" + (x.Value == "None" ? "s" : ""), x.Description));

        // A capitalised False default leaves the checkbox off.
        options = await DotnetTemplate.LoadOptionsForTemplate(new DotnetTemplate { ShortName = "buildprops" });
        Assert.False(((DotnetTemplateOptionCheckbox)options.Single(x => x.Flags.Contains("--inherit"))).Value);
    }

    [Fact]
    public void ChoiceWithoutDefaultAddsNoFlagUntilChosen()
    {
        // Neither a DefaultValue nor a SelectedValue is set here.
        DotnetTemplateOptionDropdown rollForward = new() { Flags = new List<string> { "--roll-forward" } };
        rollForward.Items.Add(new DropdownItem("patch", "Uses the specified version."));

        // With nothing selected, the output is the empty string.
        Assert.Equal("", rollForward.GetCLIOutput());
        rollForward.SelectedValue = rollForward.Items[0];
        Assert.Equal(" --roll-forward patch", rollForward.GetCLIOutput());
    }
}
