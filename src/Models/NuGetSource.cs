using TelleBex.Helpers;
using TelleBex.Models.Commands.NuGetCommands;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TelleBex.Models
{
    /// <summary>
    /// A package source read from the detailed "nuget list source" output.
    /// </summary>
    class NuGetSource : ChangeNotifier
    {
        #region Member Variables
        private int _number;
        private string _name;
        private string _source;
        private bool _isEnabled;
        #endregion


        #region Constructor
        public NuGetSource()
        {
            Name = "";
            Source = "";
        }
        #endregion


        #region Properties
        /// <summary>
        /// The source's 1-based number in the listing.
        /// </summary>
        public int Number
        {
            get
            {
                return _number;
            }
            set
            {
                _number = value;
                NotifyPropertyChanged("Number");
            }
        }
        /// <summary>
        /// The source's name (its key in nuget.config).
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }
        /// <summary>
        /// The source's URL or folder.
        /// </summary>
        public string Source
        {
            get
            {
                return _source;
            }
            set
            {
                _source = value;
                NotifyPropertyChanged("Source");
            }
        }
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                NotifyPropertyChanged("IsEnabled");
            }
        }
        #endregion


        #region Static Methods
        /// <summary>
        /// Lists the sources seen from workingDirectory (so a nuget.config there or above counts),
        /// or those of configFilePath when one is given; a failed command returns an empty list.
        /// </summary>
        public static async Task<List<NuGetSource>> LoadNugetSources(string workingDirectory, string configFilePath = "")
        {
            List<NuGetSource> sources = new List<NuGetSource>();

            var cmd = new ListSourcesCmd
            {
                StartDirectory = workingDirectory,
                ConfigFilePath = configFilePath
            };

            CommandResult commandResult = await CommandRunner.RunDotnetCommand(cmd);
            if (commandResult.DidSucceed)
            {
                string[] lines = commandResult.Output.Split(System.Environment.NewLine);
                NuGetSource current = null;
                for (int i = 0; i < lines.Length; i++)
                {
                    // ex:   1.  nuget.org [Enabled]
                    //           https://api.nuget.org/v3/index.json
                    string line = lines[i].Trim();
                    int dot = line.IndexOf('.');
                    int status = line.LastIndexOf(" [");
                    if (dot > 0 && status > dot && line.EndsWith("]") && int.TryParse(line.Substring(0, dot), out int number))
                    {
                        current = new NuGetSource
                        {
                            Number = number,
                            Name = line.Substring(dot + 1, status - dot - 1).Trim(),
                            IsEnabled = line.EndsWith("[Enabled]")
                        };
                        sources.Add(current);
                    }
                    // The first non-empty line after an entry is its URL or folder.
                    else if (current != null && current.Source == "" && !string.IsNullOrWhiteSpace(line))
                    {
                        current.Source = line;
                    }
                }
            }

            return sources;
        }
        #endregion
    }
}
