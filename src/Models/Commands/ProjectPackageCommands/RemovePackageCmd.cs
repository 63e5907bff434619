/*
 * Builds dotnet remove package for one project and package. The project path is quoted; the
 * package name is written bare and left out when blank.
 */
using System.Text;

namespace TelleBex.Models.Commands.ProjectPackageCommands
{
    class RemovePackageCmd: Command
    {
        public string ProjectPath { get; set; }
        public string PackageName { get; set; }

        public RemovePackageCmd()
        {
            ProjectPath = "";
            PackageName = "";
        }

        public override string BuildCommand()
        {
            StringBuilder sb = new StringBuilder($"remove \"{ProjectPath}\" package");

            if (!string.IsNullOrWhiteSpace(PackageName))
            {
                sb.Append($" {PackageName}");
            }


            return sb.ToString();
        }
    }
}
