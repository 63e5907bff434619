/*
 * Turns an optional project or solution path, an optional profile and a list of template options
 * into the argument string for a dotnet build, or for dotnet msbuild when UseDotnetMSBuild is set.
 * Any raw MSBuild parameters go last. BuildCommand also sets StartDirectory as a side effect, so
 * it has to run before the command is launched from that folder.
 */
using TelleBex.Helpers;
using TelleBex.Helpers.Extensions;
using TelleBex.Models.TemplateOptions;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TelleBex.Models.Commands
{
    class BuildCmd: Command
    {

        public string FilePath { get; set; }
        public ProjectProfile Profile { get; set; }
        public List<DotnetTemplateOption> Options { get; set; }
        ///<summary>
        ///Param is sent to dotnet msbuild
        /// </summary>
        public string MSBuildParams { get; set; }

        /// <summary>
        /// Also passed to the profile and to every option, so they write their text in msbuild form
        /// instead of build form.
        /// </summary>
        public bool UseDotnetMSBuild { get; set; }

        public override string BuildCommand()
        {
            if (!string.IsNullOrWhiteSpace(FilePath))
            {
                // For "C:\src\App\App.csproj" this gives "C:\src\App"; a blank path leaves
                // StartDirectory at its previous value.
                StartDirectory = Path.GetDirectoryName(FilePath);
            }
            StringBuilder sb = new StringBuilder(UseDotnetMSBuild ? "msbuild" : "build");

            if (!string.IsNullOrWhiteSpace(FilePath))
            {
                sb.Append($" \"{FilePath}\"");
            }

            if (Profile != null)
            {
                sb.Append($" {Profile.GetCommandLineOptions(true, true, true, UseDotnetMSBuild)}");
            }

            if (Options != null)
            {
                foreach (DotnetTemplateOption opt in Options)
                {
                    sb.Append(opt.GetCLIOutput(UseDotnetMSBuild));
                }
            }

            if (!string.IsNullOrWhiteSpace(MSBuildParams))
            {
                sb.Append($" {MSBuildParams}");
            }

            return sb.ToString();
        }
    }
}
