/*
 * Builds dotnet nuget locals for one cache location or all of them; the location is turned into
 * text by a shared helper. The defaults list all locations.
 */
using TelleBex.Enums;
using TelleBex.Helpers;
using System.Text;

namespace TelleBex.Models.Commands.NuGetCommands
{
    class LocalsCmd: Command
    {
        public NuGetResourceLocation Location { get; set; }
        public bool ShouldClear { get; set; }
        public bool ShouldList { get; set; }
        public bool ForceEnglishOutput { get; set; }

        public LocalsCmd()
        {
            Location = NuGetResourceLocation.All;
            ShouldClear = false;
            ShouldList = true;
            ForceEnglishOutput = false;
        }

        public override string BuildCommand()
        {
            StringBuilder sb = new StringBuilder("nuget locals");
            sb.Append($" {Utilities.ConvertNuGetResourceLocationToString(Location)}");

            // Clear wins over list: with both set only --clear is written, and with neither set
            // the command has no action switch.
            if (ShouldClear)
            {
                sb.Append(" --clear");
            }
            else if (ShouldList)
            {
                sb.Append(" --list");
            }

            if (ForceEnglishOutput)
            {
                sb.Append(" --force-english-output");
            }

            return sb.ToString();
        }
    }
}
