/*
 * Keeps what CommandRunner shows: the constructor installs the instance as
 * CommandRunner.CommandDisplayer and Dispose clears it, so a using block limits recording to the
 * commands run inside it. Lines are added under a lock, and Lines hands out a copy taken under the
 * same lock.
 */
using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Interfaces;

namespace TelleBex.Tests;

/// <summary>
/// Stands where MainWindow's console stands and keeps each line it is shown.
/// </summary>
internal sealed class RecordingDisplayer : ICommandDisplayer, IDisposable
{
    private readonly List<(string Text, ConsoleOutputType Type)> _lines = new();

    public RecordingDisplayer()
    {
        CommandRunner.CommandDisplayer = this;
    }

    public List<(string Text, ConsoleOutputType Type)> Lines
    {
        get
        {
            lock (_lines)
            {
                // A copy, so callers can enumerate while commands running on other threads keep
                // adding lines.
                return _lines.ToList();
            }
        }
    }

    public string AllText => string.Join("\n", Lines.Select(x => x.Text));

    public void ShowCommandOutput(string output, ConsoleOutputType outputType)
    {
        lock (_lines)
        {
            _lines.Add((output, outputType));
        }
    }

    public void Dispose()
    {
        CommandRunner.CommandDisplayer = null;
    }
}
