/*
 * Contract for a named tab tied to a DotnetProject, with settable initialization and
 * running-action flags plus Initialize and Cleanup.
 */
using TelleBex.Models;

namespace TelleBex.Interfaces;

internal interface IProjectTabItem
{
    string TabName { get; }
    DotnetProject Project { get; }
    bool HasInitialized { get; set; }
    bool IsRunningAction { get; set; }
    void Initialize();
    void Cleanup();
}
