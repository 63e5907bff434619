/*
 * Builds dotnet list package for a project or solution, with switches for outdated, prerelease,
 * interactive and transitive output.
 */
using System.Text;

namespace TelleBex.Models.Commands.ProjectPackageCommands
{
    class ListPackagesCmd: Command
    {
        public string ProjectSolutionPath { get; set; }
        public bool GetOutdatedPackageInfo { get; set; }
        public bool IncludePrerelease { get; set; }
        public bool IsInteractive { get; set; }
        public bool IncludeTransitive { get; set; }

        public ListPackagesCmd()
        {
            ProjectSolutionPath = "";
            GetOutdatedPackageInfo = false;
            IncludePrerelease = false;
            IsInteractive = false;
            IncludeTransitive = false;
        }

        public override string BuildCommand()
        {
            StringBuilder sb = new StringBuilder($"list \"{ProjectSolutionPath}\" package");

            // IncludePrerelease on its own still writes --outdated first, so --include-prerelease
            // never appears without it. For example, setting only IncludePrerelease gives list
            // "x.sln" package --outdated --include-prerelease.
            if (GetOutdatedPackageInfo || IncludePrerelease)
            {
                sb.Append($" --outdated");
            }
            if (IncludePrerelease)
            {
                sb.Append($" --include-prerelease");
            }
            if (IsInteractive)
            {
                sb.Append($" --interactive");
            }
            if (IncludeTransitive)
            {
                sb.Append($" --include-transitive");
            }

            return sb.ToString();
        }
    }
}
