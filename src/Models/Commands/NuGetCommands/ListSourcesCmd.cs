using System;
using System.Linq;
using System.Text;

namespace TelleBex.Models.Commands.NuGetCommands
{
    /// <summary>
    /// Builds the "nuget list source" command line; the output format is always passed explicitly,
    /// whichever way ShowShortFormat is set.
    /// </summary>
    internal class ListSourcesCmd : Command
    {

        /// <summary>
        /// Shows the feeds in short format
        /// </summary>
        public bool ShowShortFormat { get; set; }

        /// <summary>
        /// Points to the NuGet config file to use on that command run.
        /// </summary>
        public string ConfigFilePath { get; set; }

        /// <summary>
        /// Defaults give detailed output and no config file, so BuildCommand returns "nuget list
        /// source --format Detailed".
        /// </summary>
        public ListSourcesCmd() : base()
        {
            ConfigFilePath = "";
            ShowShortFormat = false;
        }

        public override string BuildCommand()
        {
            StringBuilder builder = new StringBuilder("nuget list source");
            if (ShowShortFormat)
            {
                builder.Append(" --format Short");
            }
            else
            {
                builder.Append(" --format Detailed");
            }
            // Blank or whitespace paths add nothing. The path is quoted so spaces survive, e.g.
            // --configfile "C:\My Dir\NuGet.Config".
            if (!String.IsNullOrWhiteSpace(ConfigFilePath)) { builder.Append(string.Format(" --configfile \"{0}\"", ConfigFilePath)); }
            return builder.ToString();
        }
    }
}
