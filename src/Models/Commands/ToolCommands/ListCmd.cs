/*
 * Builds dotnet tool list for global tools or for a tool path. ListGlobal starts true, so ToolPath
 * counts only once ListGlobal is cleared, and with neither only tool list is written.
 */
using System.Text;

namespace TelleBex.Models.Commands.ToolCommands
{
    class ListCmd: Command
    {
        public bool ListGlobal { get; set; }
        public string ToolPath { get; set; }

        public ListCmd()
        {
            ListGlobal = true;
            ToolPath = "";
        }
        public override string BuildCommand()
        {
            StringBuilder sb = new StringBuilder("tool list");

            if (ListGlobal)
            {
                sb.Append(" --global");
            } else if (!string.IsNullOrWhiteSpace(ToolPath))
            {
                sb.Append($" --tool-path \"{ToolPath}\"");
            }

            return sb.ToString();
        }
    }
}
