/*
 * Builds dotnet tool uninstall for one package, either global or from a tool path. IsGlobalTool
 * starts true, so the global flag wins until it is cleared. After that, a non-blank ToolPath adds
 * --tool-path, and a blank one adds no location.
 */
using System.Text;

namespace TelleBex.Models.Commands.ToolCommands
{
    class UninstallCmd: Command
    {
        public string PackageName { get; set; }
        public bool IsGlobalTool { get; set; }
        public string ToolPath { get; set; }
        public UninstallCmd()
        {
            PackageName = "";
            IsGlobalTool = true;
            ToolPath = "";
        }
        public override string BuildCommand()
        {
            StringBuilder sb = new StringBuilder("tool uninstall");


            if (!string.IsNullOrWhiteSpace(PackageName))
            {
                sb.Append($" \"{PackageName}\"");
            }

            if (IsGlobalTool)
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
