/*
 * Contract for showing command output text tagged with its ConsoleOutputType.
 */
using TelleBex.Enums;

namespace TelleBex.Interfaces
{
    internal interface ICommandDisplayer
    {
        void ShowCommandOutput(string output, ConsoleOutputType outputType);
    }
}
