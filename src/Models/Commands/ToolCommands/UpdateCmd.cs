/*
 * Builds dotnet tool update arguments for one package with a global or tool-path location, plus an
 * optional target framework, extra source, config file and verbosity. The layout matches the
 * install command, except that there is no version option.
 */
using System.Text;

namespace TelleBex.Models.Commands.ToolCommands
{
    class UpdateCmd : Command
    {
        public string NugetSource { get; set; }
        public string NugetConfigFilePath { get; set; }
        public string TargetFramework { get; set; }
        public bool InstallGlobally { get; set; }
        public string ToolPath { get; set; }
        public string Verbosity { get; set; }
        public string PackageName { get; set; }

        public override string BuildCommand()
        {
            StringBuilder sb = new StringBuilder("tool update");

            if (!string.IsNullOrWhiteSpace(PackageName))
            {
                sb.Append($" \"{PackageName}\"");
            }
            // Global takes precedence. A tool path is written only when InstallGlobally is false
            // and the path is non-blank, and with neither the location is left out.
            if (InstallGlobally)
            {
                sb.Append(" --global");
            }
            else if (!string.IsNullOrWhiteSpace(ToolPath))
            {
                sb.Append($" --tool-path \"{ToolPath}\"");
            }

            if (!string.IsNullOrWhiteSpace(TargetFramework))
            {
                sb.Append($" --framework {TargetFramework}");
            }

            // The source and config file are quoted, as paths may hold spaces.
            if (!string.IsNullOrWhiteSpace(NugetSource))
            {
                sb.Append($" --add-source \"{NugetSource}\"");
            }

            if (!string.IsNullOrWhiteSpace(NugetConfigFilePath))
            {
                sb.Append($" --configfile \"{NugetConfigFilePath}\"");
            }

            if (!string.IsNullOrWhiteSpace(Verbosity))
            {
                // Written unquoted, so it must be a single word such as minimal.
                sb.Append($" --verbosity {Verbosity}");
            }

            return sb.ToString();
        }
    }
}
