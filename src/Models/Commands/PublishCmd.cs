/*
 * Builds the dotnet publish arguments from an optional project path, profile and template options,
 * then appends any raw MSBuild parameters last. It sets StartDirectory to the project's folder as
 * it runs. It has no msbuild mode, so false goes to the profile and to every option.
 */
using TelleBex.Helpers;
using TelleBex.Helpers.Extensions;
using TelleBex.Models.TemplateOptions;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TelleBex.Models.Commands
{
    class PublishCmd: Command
    {
        public string FilePath { get; set; }
        public ProjectProfile Profile { get; set; }
        public List<DotnetTemplateOption> Options { get; set; }
        ///<summary>
        ///Param is sent to dotnet msbuild
        ///</summary>
        public string MSBuildParams { get; set; }

        public override string BuildCommand()
        {
            if (!string.IsNullOrWhiteSpace(FilePath))
            {
                StartDirectory = Path.GetDirectoryName(FilePath);
            }
            StringBuilder sb = new StringBuilder("publish");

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
                    sb.Append(opt.GetCLIOutput(false));
                }
            }

            if (!string.IsNullOrWhiteSpace(MSBuildParams))
            {
                // The parameters are added unchanged and unquoted, so they must already be valid
                // command-line text.
                sb.Append($" {MSBuildParams}");
            }

            return sb.ToString();
        }
    }
}
