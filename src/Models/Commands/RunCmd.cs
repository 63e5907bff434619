/*
 * Builds dotnet run arguments from an optional project path, profile, template options and extra
 * application arguments. It overrides RunSilently to false. Like the other path-based commands, it
 * sets StartDirectory to the project's folder during BuildCommand.
 */
using TelleBex.Helpers;
using TelleBex.Helpers.Extensions;
using TelleBex.Models.TemplateOptions;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TelleBex.Models.Commands
{
    class RunCmd : Command
    {
        public string FilePath { get; set; }
        public ProjectProfile Profile { get; set; }
        public List<DotnetTemplateOption> Options { get; set; }
        /// <summary>
        /// Passed after a --
        /// </summary>
        public string AdditionalApplicationArguments { get; set; }

        public override bool RunSilently => false;

        public override string BuildCommand()
        {
            if (!string.IsNullOrWhiteSpace(FilePath))
            {
                StartDirectory = Path.GetDirectoryName(FilePath);
            }
            StringBuilder sb = new StringBuilder("run");

            if (!string.IsNullOrWhiteSpace(FilePath))
            {
                // The project is given with --project, not positionally; SDK 10 passes the
                // deprecated -p on to the program.
                sb.Append($" --project \"{FilePath}\"");
            }

            if (Profile != null)
            {
                // The profile gets false, true, true, false, which differs from build's switches
                // only in the first value.
                sb.Append($" {Profile.GetCommandLineOptions(false, true, true, false)}");
            }

            if (Options != null)
            {
                foreach (DotnetTemplateOption opt in Options)
                {
                    // The parameterless call uses the option's default, which is the dotnet CLI
                    // form rather than msbuild form.
                    sb.Append(opt.GetCLIOutput());
                }
            }

            if (!string.IsNullOrWhiteSpace(AdditionalApplicationArguments))
            {
                // For example, "--port 5000" gives run --project "x.csproj" -- --port 5000. This
                // is appended last, so no later option lands after the separator.
                sb.Append($" -- {AdditionalApplicationArguments}");
            }

            return sb.ToString();
        }
    }
}
