/*
 * Builds dotnet add package arguments for one project, with an optional version, source, package
 * folder, target framework and two switches. Each optional value is written only when it is
 * non-blank. With the constructor's defaults the result is just add "" package.
 */
using System;
using System.Text;

namespace TelleBex.Models.Commands.ProjectPackageCommands
{
    class AddUpdatePackageCmd: Command
    {
        public string ProjectPath { get; set; }
        public string PackageName { get; set; }
        public bool IsInteractive { get; set; }
        public bool DoNotRestore { get; set; }
        public string PackageDirectory { get; set; }
        public string NuGetSourceURI { get; set; }
        public string Version { get; set; }
        public string Framework { get; set; }

        public AddUpdatePackageCmd()
        {
            ProjectPath = "";
            PackageName = "";
            IsInteractive = false;
            DoNotRestore = false;
            PackageDirectory = "";
            NuGetSourceURI = "";
            Version = "";
            Framework = "";
        }

        public override string BuildCommand()
        {
            // The project path and package directory are quoted; the other values are not, so none
            // may contain spaces.
            StringBuilder sb = new StringBuilder($"add \"{ProjectPath}\" package");
            
            if (!string.IsNullOrWhiteSpace(PackageName))
            {
                sb.Append($" {PackageName}");
            }

            if (!string.IsNullOrWhiteSpace(Version))
            {
                // For example, Version 6.0.1 gives --version 6.0.1, written right after the
                // package name and before --source.
                sb.Append($" --version {Version}");
            }
            if (!string.IsNullOrWhiteSpace(NuGetSourceURI))
            {
                sb.Append($" --source {NuGetSourceURI}");
            }
            if (!string.IsNullOrWhiteSpace(PackageDirectory))
            {
                sb.Append($" --package-directory \"{PackageDirectory}\"");
            }
            if (!string.IsNullOrWhiteSpace(Framework))
            {
                sb.Append($" --framework {Framework}");
            }
            // These two switches carry no value and, when set, are always the last items written.
            if (IsInteractive)
            {
                sb.Append($" --interactive");
            }
            if (DoNotRestore)
            {
                sb.Append($" --no-restore");
            }

            return sb.ToString();
        }
    }
}
