/*
 * Public categories for console text, with NormalOutput as the zero default.
 */
namespace TelleBex.Enums;

public enum ConsoleOutputType
{
	NormalOutput,
	Error,
	CommandToExecute,
	Debug,
	Message
}
