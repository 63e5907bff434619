/*
 * Builds dotnet new --install or --uninstall arguments for a template package given by path or
 * NuGet ID, with an optional version and install source. Install wins when both flags are set, and
 * with neither flag only new and the package are written.
 */
using System;
using System.Text;

namespace TelleBex.Models.Commands
{
    class TemplateCmd: Command
    {
        public bool IsInstall { get; set; }
        public bool IsUninstall { get; set; }
        public string FullPathOrNugetID { get; set; }
        public string InstallNugetSource { get; set; }
        public string PackageVersion { get; set; }
        public string UninstallCommandOverride { get; set; }

        public TemplateCmd()
        {
            IsInstall = false;
            IsUninstall = false;
            FullPathOrNugetID = "";
            InstallNugetSource = "";
            PackageVersion = "";
            UninstallCommandOverride = "";
        }
        public override string BuildCommand()
        {
            StringBuilder sb = new StringBuilder("new");

            if (IsInstall)
            {
                sb.Append(" --install");
            } else if (IsUninstall)
            {
                sb.Append(" --uninstall");
            }

            if (!string.IsNullOrWhiteSpace(FullPathOrNugetID))
            {
                // A version is joined with a double colon inside the quotes, so ID My.Templates
                // with version 1.2.0 gives "My.Templates::1.2.0".
                sb.Append($" \"{FullPathOrNugetID}{(!string.IsNullOrWhiteSpace(PackageVersion) ? $"::{PackageVersion}" : "")}\"");
            }

            if (IsInstall && !string.IsNullOrWhiteSpace(InstallNugetSource))
            {
                sb.Append($" --nuget-source \"{InstallNugetSource}\"");
            }

            if (IsUninstall && !string.IsNullOrWhiteSpace(UninstallCommandOverride))
            {
                // A non-blank override replaces everything built so far. A leading "dotnet " is
                // cut off because the result is arguments only, so "dotnet new --uninstall X"
                // becomes "new --uninstall X".
                sb = new StringBuilder(UninstallCommandOverride.StartsWith("dotnet ") ? UninstallCommandOverride.Substring("dotnet ".Length) : UninstallCommandOverride);
            }

            return sb.ToString();
        }
    }
}
