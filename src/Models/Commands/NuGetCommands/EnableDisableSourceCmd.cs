/*
 * Builds dotnet nuget enable source or disable source for one named source, adding --configfile
 * only when a config path is given. ShouldEnable starts false, so a new instance disables unless
 * told otherwise, and the name is quoted even when empty.
 */
using System.Text;

namespace TelleBex.Models.Commands.NuGetCommands
{
    class EnableDisableSourceCmd: Command
    {
        public bool ShouldEnable { get; set; }
        public string SourceName { get; set; }
        public string ConfigFilePath { get; set; }

        public EnableDisableSourceCmd()
        {
            ConfigFilePath = "";
            SourceName = "";
            ShouldEnable = false;
        }

        public override string BuildCommand()
        {
            StringBuilder sb = new StringBuilder($"nuget {(ShouldEnable ? "enable" : "disable")} source \"{SourceName}\"");

            if (!string.IsNullOrWhiteSpace(ConfigFilePath))
            {
                sb.Append($" --configfile \"{ConfigFilePath}\"");
            }

            return sb.ToString();
        }
    }
}
