/*
 * Represents an installed .NET tool for the UI and loads the tools, global or from a given tool
 * path, by running the tool list command and parsing its table. Each property setter stores its
 * field and raises a change notification, and the setters of values that InstallationLocation
 * depends on raise one for it as well. LoadTools skips output until a line starting "Package" and
 * the dashed rule after it, then turns each non-blank row into a tool.
 */
using TelleBex.Helpers;
using TelleBex.Helpers.Extensions;
using TelleBex.Models.Commands.ToolCommands;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TelleBex.Models
{
    class DotnetTool : ChangeNotifier
    {
        #region Member Variables
        private string _packageID;
        private string _version;
        private string _command;
        private bool _isGlobal;
        private string _installDirectory;
        #endregion


        #region Constructor
        public DotnetTool()
        {
        }
        #endregion


        #region Properties
        /// <summary>
        /// The package namespace.
        /// </summary>
        public string PackageID
        {
            get
            {
                return _packageID;
            }
            set
            {
                _packageID = value;
                NotifyPropertyChanged("PackageID");
            }
        }
        /// <summary>
        /// The version number
        /// </summary>
        public string Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
                NotifyPropertyChanged("Version");
            }
        }
        /// <summary>
        /// The command that calls the command line tool.
        /// </summary>
        public string Command
        {
            get
            {
                return _command;
            }
            set
            {
                _command = value;
                NotifyPropertyChanged("Command");
            }
        }
        /// <summary>
        /// Shows if the tool package name is global or local.
        /// </summary>
        public bool IsGlobal
        {
            get
            {
                return _isGlobal;
            }
            set
            {
                _isGlobal = value;
                NotifyPropertyChanged("IsGlobal");
                // InstallationLocation is computed from IsGlobal and InstallDirectory, so changing
                // either must also notify it or a bound view keeps showing the old text.
                NotifyPropertyChanged("InstallationLocation");
            }
        }

        /// <summary>
        /// The directory the tool is installed. 
        /// <para>Empty if <see cref="IsGlobal"/> is <see langword="true"/>.</para>
        /// </summary>
        public string InstallDirectory
        {
            get
            {
                return _installDirectory;
            }
            set
            {
                _installDirectory = value;
                NotifyPropertyChanged("InstallDirectory");
                NotifyPropertyChanged("InstallationLocation");
            }
        }

        /// <summary>
        /// Shows if the tool is installed globally or in a directory.
        /// </summary>
        public string InstallationLocation
        {
            get
            {
                // A global tool shows "Global"; otherwise the directory is shown, which is empty
                // when none was set.
                if (IsGlobal == true)
                {
                    return "Global";
                }
                return InstallDirectory;
            }
        }
        #endregion


        #region Static Methods
        public static async Task<List<DotnetTool>> LoadTools(bool loadGlobalTools, string path = "")
        {
            List<DotnetTool> tools = new List<DotnetTool>();

            // The path is passed even when listing global tools; the directory recorded on each
            // tool is the path only when loadGlobalTools is false.
            var cmd = new ListCmd
            {
                ListGlobal = loadGlobalTools,
                ToolPath = path
            };

            CommandResult commandResult = await CommandRunner.RunDotnetCommand(cmd);
            // On failure nothing is parsed and an empty list is returned.
            if (commandResult.DidSucceed)
            {
                string[] lines = commandResult.Output.Split(System.Environment.NewLine);
                bool shouldStartReadingItems = false;
                bool didReadHeader = false;
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i];
                    if (!shouldStartReadingItems)
                    {
                        if (line.StartsWith("Package"))
                        {
                            didReadHeader = true;
                        }
                        // The dashed rule starts the rows only after the "Package" header has been
                        // seen, so any earlier rule is ignored.
                        if (line.StartsWith("-------") && didReadHeader)
                        {
                            shouldStartReadingItems = true;
                        }
                    }
                    else if (!string.IsNullOrWhiteSpace(line))
                    {
                        // Columns are split on runs of two or more spaces, so a row "pkg  ver
                        // cmd" gives PackageID "pkg", Version "ver" and Command "cmd"; rows with
                        // fewer than three columns are skipped and columns past the third are
                        // ignored.
                        List<string> columns = line.Split(new[] { "  " }, System.StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                        if (columns.Count >= 3)
                        {
                            tools.Add(new DotnetTool
                            {
                                IsGlobal = loadGlobalTools,
                                InstallDirectory = loadGlobalTools == true ? "" : path,
                                PackageID = columns[0],
                                Version = columns[1],
                                Command = columns[2]
                            });
                        }
                    }
                }
            }

            // Tools are returned in the order their rows appear, not sorted.
            return tools;
        }
        #endregion
    }
}
