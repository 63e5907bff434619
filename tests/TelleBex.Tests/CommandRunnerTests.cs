/*
 * Runs real dotnet commands through CommandRunner while a RecordingDisplayer captures everything
 * sent to the console. The tests check the returned code, output and error text, and how each
 * console line is tagged. One test runs help and expects success; the other passes an unknown verb
 * and expects failure.
 */
using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models.Commands;
using Xunit;

namespace TelleBex.Tests;

public class CommandRunnerTests
{
    [Fact]
    public async Task DotnetHelpRunsAndEveryLineReachesTheConsole()
    {
        using RecordingDisplayer console = new();

        CommandResult result = await CommandRunner.RunDotnetCommand(new DotnetCmd { ShouldPrintHelp = true });

        Assert.Equal(0, result.Code);
        Assert.Contains("Usage: dotnet", result.Output);
        Assert.Contains(("dotnet -h", ConsoleOutputType.CommandToExecute), console.Lines);
        string[] outputLines = result.Output.Split(Environment.NewLine);
        // The normal-output lines on the console must equal the returned output split at newlines,
        // in the same order. A line that was dropped, reordered or tagged as another type would
        // fail this check.
        Assert.Equal(outputLines, console.Lines.Where(x => x.Type == ConsoleOutputType.NormalOutput).Select(x => x.Text));
    }

    [Fact]
    public async Task FailingCommandGivesItsCodeAndErrorText()
    {
        using RecordingDisplayer console = new();

        CommandResult result = await CommandRunner.RunDotnetCommand(new CustomCmd { Arguments = "no-such-verb-here" });

        Assert.NotEqual(0, result.Code);
        Assert.False(result.DidSucceed);
        // The unknown verb may be echoed on either stream, so the two are joined before searching.
        Assert.Contains("no-such-verb-here", result.Errors + result.Output);
        Assert.Contains(console.Lines, x => x.Type == ConsoleOutputType.Error);
    }
}
