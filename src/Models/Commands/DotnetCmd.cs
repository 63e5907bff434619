/*
 * Produces only the help switch "-h" when asked, and an empty argument string otherwise.
 */
namespace TelleBex.Models.Commands
{
    class DotnetCmd: Command
    {
        public bool ShouldPrintHelp { get; set; }
        public override string BuildCommand()
        {
            if (ShouldPrintHelp)
                return "-h";
            return "";
        }
    }
}
