using TelleBex.Helpers;
using TelleBex.Helpers.Extensions;
using TelleBex.Models.Commands.ProjectPackageCommands;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TelleBex.Models
{
    /// <summary>
    /// A NuGet package referenced by a project, with its requested, resolved and optional latest
    /// version.
    /// </summary>
    class ProjectPackage : ChangeNotifier
    {
        #region Member Variables
        private string _name;
        private string _requestedVersion;
        private string _resolvedVersion;
        private string _latestVersion;
        #endregion


        #region Constructor
        /// <summary>
        /// Default constructor. Empties all strings.
        /// </summary>
        public ProjectPackage()
        {
            Name = "";
            RequestedVersion = "";
            ResolvedVersion = "";
            LatestVersion = NO_LATEST_VERSION_AVAILABLE;
        }
        #endregion


        #region Constants
        /// <summary>
        /// Placeholder used when no latest version is available.
        /// </summary>
        public const string NO_LATEST_VERSION_AVAILABLE = "--";
        #endregion

        #region Properties
        /// <summary>
        /// The nuget package name.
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
        /// The version listed in the csproj file.
        /// </summary>
        public string RequestedVersion
        {
            get
            {
                return _requestedVersion;
            }
            set
            {
                _requestedVersion = value;
                NotifyPropertyChanged("RequestedVersion");
            }
        }
        /// <summary>
        /// The version currently being used.
        /// </summary>
        public string ResolvedVersion
        {
            get
            {
                return _resolvedVersion;
            }
            set
            {
                _resolvedVersion = value;
                NotifyPropertyChanged("ResolvedVersion");
                // CanUpdate compares resolved and latest versions, so changing either raises its
                // change.
                NotifyPropertyChanged("CanUpdate");
            }
        }
        /// <summary>
        /// The version available that's the latest on the nuget server.
        /// </summary>
        public string LatestVersion
        {
            get
            {
                return _latestVersion;
            }
            set
            {
                _latestVersion = value;
                NotifyPropertyChanged("LatestVersion");
                NotifyPropertyChanged("CanUpdate");
            }
        }

        #endregion


        #region Helper Properties
        /// <summary>
        /// Helper property that shows if the package can be updated.
        /// </summary>
        public bool CanUpdate
        {
            get
            {
                // Versions are compared as plain strings, so any difference counts as an update.
                return _latestVersion != NO_LATEST_VERSION_AVAILABLE && this.LatestVersion != this.ResolvedVersion;
            }
        }
        #endregion


        #region Static Methods
        /// <summary>
        /// Loads all the project packages in use in the provided project.
        /// </summary>
        /// <param name="projectSolutionPath">The path of the csproj file to load.</param>
        /// <param name="checkOutdated">A value indicating if the packages should be queried for a newer version.</param>
        /// <returns>A <see cref="List{T}"/> of <see cref="ProjectPackage"/></returns>
        public static async Task<List<ProjectPackage>> LoadProjectPackages(string projectSolutionPath, bool checkOutdated, bool includePrerelease = false, bool isInteractive = false)
        {
            List<ProjectPackage> packages = new List<ProjectPackage>();

            var cmd = new ListPackagesCmd
            {
                StartDirectory = "",
                ProjectSolutionPath = projectSolutionPath,
                GetOutdatedPackageInfo = checkOutdated,
                IsInteractive = isInteractive,
                IncludePrerelease = includePrerelease
            };

            CommandResult result = await CommandRunner.RunDotnetCommand(cmd);
            if (result.Code == 0)
            {
                string[] lines = result.Output.Split(System.Environment.NewLine);
                bool shouldStartReadingItems = false;
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i].Trim();
                    if (!shouldStartReadingItems)
                    {
                        // Only the first matching header starts the rows; after it, each line that
                        // starts with ">" is a package. Framework lines, later headers and notes
                        // are skipped.
                        if (line.StartsWith("Top-level Package"))
                        {
                            shouldStartReadingItems = true;
                        }
                    }
                    else if (line.StartsWith(">"))
                    {
                        List<string> dataParts = Utilities.SplitStringAndRemoveEmptyElements(line, "  ");
                        // ex:      > ASP.NETCore.Identity.MongoDbCore   2.0.0.466        2.0.0.513
                        // ex2:     > CS-Script                          3.30.0           3.31.0
                        string name = "";
                        string requestedVersion = "";
                        string resolvedVersion = "";
                        string latestVersion = NO_LATEST_VERSION_AVAILABLE;
                        // Rows with fewer than three columns still add a package, with an empty
                        // name and versions.
                        if (dataParts.Count >= 3)
                        {
                            name = dataParts[0].Replace(">", "").Trim();
                            requestedVersion = dataParts[1].Trim();
                            resolvedVersion = dataParts[2].Trim();
                        }
                        // Only a four-column row has a latest version; otherwise the placeholder
                        // stays.
                        if (dataParts.Count == 4)
                        {
                            latestVersion = dataParts[3].Trim();
                        }
                        var projectPackage = new ProjectPackage
                        {
                            Name = name,
                            RequestedVersion = requestedVersion,
                            ResolvedVersion = resolvedVersion,
                            LatestVersion = latestVersion
                        };
                        packages.Add(projectPackage);
                    }
                }
            }
            return packages.OrderBy(x => x.Name).ToList();
        }
        #endregion
    }
}
