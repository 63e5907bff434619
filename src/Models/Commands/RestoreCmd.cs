/*
 * Builds dotnet restore arguments from an optional project path, profile and template options, and
 * points StartDirectory at the project's folder while doing so.
 */
using TelleBex.Helpers;
using TelleBex.Helpers.Extensions;
using TelleBex.Models.TemplateOptions;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TelleBex.Models.Commands
{
    class RestoreCmd: Command
    {
        public string FilePath { get; set; }
        public ProjectProfile Profile { get; set; }
        public List<DotnetTemplateOption> Options { get; set; }

        public override string BuildCommand()
        {
            if (!string.IsNullOrWhiteSpace(FilePath))
            {
                StartDirectory = Path.GetDirectoryName(FilePath);
            }
            StringBuilder sb = new StringBuilder("restore");

            if (!string.IsNullOrWhiteSpace(FilePath))
            {
                sb.Append($" \"{FilePath}\"");
            }

            if (Profile != null)
            {
                // All four profile switches are false here, unlike in build, clean and publish, so
                // the profile's output can differ from theirs.
                sb.Append($" {Profile.GetCommandLineOptions(false, false, false, false)}");
            }

            if (Options != null)
            {
                foreach (DotnetTemplateOption opt in Options)
                {
                    sb.Append(opt.GetCLIOutput(false));
                }
            }

            return sb.ToString();
        }
    }
}
