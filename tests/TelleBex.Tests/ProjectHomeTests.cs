/*
 * These tests check ProjectHomeViewModel. Projects handed to CreatedNewProject are saved to
 * ProjectsSaveLocation, and a new home loads them back sorted, with subprojects linked to their
 * solution. Selecting projects opens one tab for each, with tabs that depend on the project's
 * kind, and a busy tab refuses to close. Each test deletes the saves file first. FirstTabsLoaded
 * waits for the background template listing so it does not spill into the next test.
 */
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.ViewModels;
using TelleBex.ViewModels.ProjectTabs;
using Xunit;

namespace TelleBex.Tests;

public class ProjectHomeTests
{
    private static string NewFile(string folder, string name, string text)
    {
        // Each file gets a fresh folder, so projects with the same name cannot collide.
        string path = Path.Combine(TestEnvironment.NewFolder(folder), name);
        File.WriteAllText(path, text);
        return path;
    }

    /// <summary>
    /// This polls until the saves file parses as a project list that passes the check.
    /// </summary>
    private static Task SavedWith(Func<System.Collections.ObjectModel.ObservableCollection<DotnetProject>, bool> check) =>
        TestEnvironment.WaitUntil(() => TestEnvironment.IsSaved(Utilities.ProjectsSaveLocation, check));

    /// <summary>
    /// An opened tab's first tab lists templates in the background; they finish before the next test.
    /// </summary>
    private static async Task FirstTabsLoaded(params IProjectTabItem[] tabs)
    {
        foreach (ViewProjectViewModel tab in tabs.Cast<ViewProjectViewModel>())
        {
            if (tab.Tabs[0] is AddItemViewModel addItem)
            {
                // The Add Item tab is done once templates are listed and nothing is running. An
                // empty list never gets options, so it counts as done without them.
                await TestEnvironment.WaitUntil(() => addItem.ProjectTemplateItems != null && !addItem.IsRunningAction && (addItem.TemplateOptions != null || addItem.ProjectTemplateItems.Count == 0));
            }
            else if (tab.Tabs[0] is CreateProjectViewModel addProject)
            {
                await TestEnvironment.WaitUntil(() => addProject.TemplateOptions != null && !addProject.IsRunningAction);
            }
        }
    }

    [Fact]
    public async Task CreatedProjectsAreSavedAndLoadedBack()
    {
        // With no saves file, the home's load ends before its constructor returns.
        File.Delete(Utilities.ProjectsSaveLocation);
        ProjectHomeViewModel home = new(null);
        DotnetProject solution = new(NewFile("zoo", "Zoo.slnx", "<Solution />"));
        DotnetProject standalone = new(NewFile("beta", "Beta.csproj", "<Project />"));
        DotnetProject subproject = new(NewFile("api", "Api.csproj", "<Project />")) { IsSubproject = true, Parent = solution };

        // The last argument is the parent; it is null for top-level projects.
        home.CreatedNewProject(solution, new CreateSolutionViewModel(home, home), null);
        await SavedWith(x => x.Count == 1);
        home.CreatedNewProject(standalone, new CreateProjectViewModel(home, home), null);
        await SavedWith(x => x.Count == 2);
        home.CreatedNewProject(subproject, new CreateProjectViewModel(home, home, solution), solution);
        // The subproject is saved nested under its solution, not as a third top-level entry; the
        // reloaded count of two confirms this.
        await SavedWith(x => x.Any(p => p.Subprojects.Count == 1));

        ProjectHomeViewModel reopened = new(null);
        await TestEnvironment.WaitUntil(() => reopened.Projects.Count == 2);

        // The reloaded list is sorted by name, so Beta comes before Zoo even though Zoo was
        // created first; Projects[1] is the solution.
        Assert.Equal(new[] { "Beta", "Zoo" }, reopened.Projects.Select(x => x.Name));
        DotnetProject loadedSubproject = Assert.Single(reopened.Projects[1].Subprojects);
        Assert.Equal(subproject.UUID, loadedSubproject.UUID);
        // After loading, the subproject's Parent is the reloaded solution object itself, not a
        // copy.
        Assert.Same(reopened.Projects[1], loadedSubproject.Parent);
        await FirstTabsLoaded(home.Tabs.ToArray());
    }

    [Fact]
    public async Task SelectingProjectsOpensTheirTabsOnce()
    {
        File.Delete(Utilities.ProjectsSaveLocation);
        ProjectHomeViewModel home = new(null);
        DotnetProject project = new(NewFile("web", "Web.csproj", "<Project />"));
        DotnetProject solution = new(NewFile("suite", "Suite.slnx", "<Solution />"));

        home.SelectedItem = project;
        home.SelectedItem = solution;
        // Selecting the project again moves back to its existing tab instead of opening a third,
        // so the tab index is 0.
        home.SelectedItem = project;

        Assert.Equal(2, home.Tabs.Count);
        Assert.Equal(0, home.SelectedTabIndex);
        var projectTab = Assert.IsType<ViewProjectViewModel>(home.Tabs[0]);
        var solutionTab = Assert.IsType<ViewProjectViewModel>(home.Tabs[1]);
        // A .csproj gets the project tabs and a .slnx the solution tabs.
        Assert.Equal(new[] { "Add Item", "Build", "Run", "Publish", "Restore", "Clean", "Run Tool", "macOS Packing", "Profiles" }, projectTab.Tabs.Select(x => x.TabName));
        Assert.Equal(new[] { "Add Project", "Build", "Publish", "Clean", "Run Tool" }, solutionTab.Tabs.Select(x => x.TabName));

        // While the tab reports that it is running, CloseTab leaves it open.
        solutionTab.IsRunningAction = true;
        home.CloseTab.Execute(solutionTab);
        Assert.Equal(2, home.Tabs.Count);
        solutionTab.IsRunningAction = false;
        await TestEnvironment.WaitUntil(() => !solutionTab.IsRunningAction);
        // Once the tab is idle, the same command removes it, leaving only the project's tab.
        home.CloseTab.Execute(solutionTab);
        Assert.Equal(new[] { projectTab }, home.Tabs);

        await FirstTabsLoaded(projectTab, solutionTab);
    }
}
