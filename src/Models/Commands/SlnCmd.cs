/*
 * Builds dotnet sln arguments for listing, adding or removing projects in a solution, or for
 * showing help. CommandType chooses the branch. Help returns sln -h at once, and List returns
 * right after the list verb. Add or Remove write their verb, followed by the project paths or by
 * -h.
 */
using TelleBex.Enums;
using System.Collections.Generic;
using System.Text;

namespace TelleBex.Models.Commands
{
    class SlnCmd: Command
    {
        public string FilePath { get; set; }
        public List<string> ProjectPaths { get; set; }
        public SlnCommandType CommandType { get; set; }
        public bool WantsHelpOnCommandType { get; set; }

        public SlnCmd()
        {
            FilePath = "";
            ProjectPaths = new List<string>();
            WantsHelpOnCommandType = false;
            CommandType = SlnCommandType.List;
        }

        public override string BuildCommand()
        {
            StringBuilder sb = new StringBuilder("sln");

            if (CommandType == SlnCommandType.Help)
            {
                sb.Append(" -h");
                return sb.ToString();
            }

            // The solution path is quoted even when empty, for every type except Help.
            sb.Append(" \"" + FilePath + "\"");

            if (CommandType == SlnCommandType.List)
            {
                sb.Append(" list");
                if (WantsHelpOnCommandType)
                {
                    sb.Append(" -h");
                }
                return sb.ToString();
            }

            if (CommandType == SlnCommandType.Add)
            {
                sb.Append(" add");
            } else if (CommandType == SlnCommandType.Remove)
            {
                sb.Append(" remove");
            }

            // Help on add or remove replaces the project list, as in sln "a.sln" add -h. Without
            // help, two projects give sln "a.sln" add "p1.csproj" "p2.csproj".
            if (!WantsHelpOnCommandType)
            {
                foreach(string path in ProjectPaths)
                {
                    sb.Append($" \"{path}\"");
                }
            } else
            {
                sb.Append(" -h");
            }

            return sb.ToString();
        }

    }
}
