/*
 * Checks the screen switching that starts at home: MainWindowViewModel begins on a HomeViewModel,
 * and each Open command puts a new screen in CurrentViewModel. Each screen's GoBackToMainMenu must
 * return the same home instance, not a new one. The templates and tools screens load in the
 * background when created, so the test waits for IsRunningAction to fall before going back.
 */
using TelleBex.ViewModels;
using Xunit;

namespace TelleBex.Tests;

public class StartTests
{
    [Fact]
    public async Task HomeOpensEachScreenAndEachComesBack()
    {
        MainWindowViewModel main = new();
        HomeViewModel home = Assert.IsType<HomeViewModel>(main.CurrentViewModel);

        home.OpenProjectsView.Execute(null);
        ProjectHomeViewModel projects = Assert.IsType<ProjectHomeViewModel>(main.CurrentViewModel);
        projects.GoBackToMainMenu.Execute(null);
        Assert.Same(home, main.CurrentViewModel);

        home.OpenTemplatesView.Execute(null);
        ManageTemplatesViewModel templates = Assert.IsType<ManageTemplatesViewModel>(main.CurrentViewModel);
        await TestEnvironment.WaitUntil(() => !templates.IsRunningAction);
        templates.GoBackToMainMenu.Execute(null);
        Assert.Same(home, main.CurrentViewModel);

        home.OpenToolsView.Execute(null);
        ManageToolsViewModel tools = Assert.IsType<ManageToolsViewModel>(main.CurrentViewModel);
        await TestEnvironment.WaitUntil(() => !tools.IsRunningAction);
        tools.GoBackToMainMenu.Execute(null);
        Assert.Same(home, main.CurrentViewModel);
    }
}
