/*
 * Builds the argument string for a dotnet clean from an optional project path, profile and
 * template options, and sets StartDirectory to the project's folder while doing so. It has no
 * msbuild mode, so false is passed to the profile and to every option.
 */
using TelleBex.Helpers;
using TelleBex.Helpers.Extensions;
using TelleBex.Models.TemplateOptions;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TelleBex.Models.Commands
{
    class CleanCmd: Command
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
            StringBuilder sb = new StringBuilder("clean");

            if (!string.IsNullOrWhiteSpace(FilePath))
            {
                sb.Append($" \"{FilePath}\"");
            }

            if (Profile != null)
            {
                sb.Append($" {Profile.GetCommandLineOptions(true, true, true, false)}");
            }

            if (Options != null)
            {
                foreach (DotnetTemplateOption opt in Options)
                {
                    // Each option supplies its own leading space, or an empty string when it has
                    // nothing to add.
                    sb.Append(opt.GetCLIOutput(false));
                }
            }

            return sb.ToString();
        }
    }
}
