/*
 * Passes user-typed arguments through unchanged, with null becoming an empty string.
 */
namespace TelleBex.Models.Commands
{
    class CustomCmd: Command
    {
        public string Arguments { get; set; }
        public override string BuildCommand()
        {
            return Arguments ?? "";
        }
    }
}
