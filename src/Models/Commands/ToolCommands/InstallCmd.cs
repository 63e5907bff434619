/*
 * Builds dotnet tool install arguments for one package. It chooses either a global install or a
 * tool path, and adds an optional version, framework, extra source, config file and verbosity.
 */
using System;
using System.Text;

namespace TelleBex.Models.Commands.ToolCommands
{
    class InstallCmd: Command
    {
        public string NugetSource { get; set; }
        public string NugetConfigFilePath { get; set; }
        public string TargetFramework { get; set; }
        public bool InstallGlobally { get; set; }
        public string ToolPath { get; set; }
        public string Verbosity { get; set; }
        public string Version { get; set; }
        public string PackageName { get; set; }
        
        public override string BuildCommand()
        {
            StringBuilder sb = new StringBuilder("tool install");

            if (!string.IsNullOrWhiteSpace(PackageName))
            {
                sb.Append($" \"{PackageName}\"");
            }
            // Global wins over a tool path, which is then ignored; with neither, no location
            // option is written.
            if (InstallGlobally)
            {
                sb.Append(" --global");
            }
            else if (!string.IsNullOrWhiteSpace(ToolPath))
            {
                sb.Append($" --tool-path \"{ToolPath}\"");
            }

            if (!string.IsNullOrWhiteSpace(Version))
            {
                // The version and framework are unquoted; the source and config file paths are
                // quoted.
                sb.Append($" --version {Version}");
            }

            if (!string.IsNullOrWhiteSpace(TargetFramework))
            {
                sb.Append($" --framework {TargetFramework}");
            }

            if (!string.IsNullOrWhiteSpace(NugetSource))
            {
                // The source goes through --add-source, so it is used alongside the configured
                // feeds rather than replacing them.
                sb.Append($" --add-source \"{NugetSource}\"");
            }

            if (!string.IsNullOrWhiteSpace(NugetConfigFilePath))
            {
                sb.Append($" --configfile \"{NugetConfigFilePath}\"");
            }

            if (!string.IsNullOrWhiteSpace(Verbosity))
            {
                // Verbosity is written as given, so "detailed" gives --verbosity detailed.
                sb.Append($" --verbosity {Verbosity}");
            }

            return sb.ToString();
        }
    }
}
