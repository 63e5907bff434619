/*
 * Builds dotnet nuget remove source for one named source, adding --configfile only when a config
 * path is given. The name is quoted as it is, so an empty name yields an empty quoted argument.
 */
using System.Text;

namespace TelleBex.Models.Commands.NuGetCommands
{
    class RemoveSourceCmd: Command
    {
        public string SourceName { get; set; }
        public string ConfigFilePath { get; set; }

        public RemoveSourceCmd()
        {
            ConfigFilePath = "";
            SourceName = "";
        }
        public override string BuildCommand()
        {
            StringBuilder sb = new StringBuilder($"nuget remove source \"{SourceName}\"");

            if (!string.IsNullOrWhiteSpace(ConfigFilePath))
            {
                sb.Append($" --configfile \"{ConfigFilePath}\"");
            }

            return sb.ToString();
        }
    }
}
