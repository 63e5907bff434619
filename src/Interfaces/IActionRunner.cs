/*
 * Lets an implementer report and change whether an action is running.
 */
namespace TelleBex.Interfaces
{
    internal interface IActionRunner
    {
        bool IsRunningAction { get; set; }
    }
}
