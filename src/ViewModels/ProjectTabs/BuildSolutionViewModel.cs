/*
 * View model for a solution-level build tab. It keeps one ProjectWithSelectedProfile entry per
 * subproject of Project, which Initialize adds once that subproject's profiles have loaded. It can
 * build one entry with its chosen profile, one entry with each of its profiles in turn, or every
 * entry in list order. All three paths go through RunBuild, which starts from default settings,
 * swaps in the profile's saved build settings file when one exists, and sends a BuildCmd to
 * CommandRunner. Each path sets IsBuilding and IsRunningAction before its awaited builds and
 * clears them after the last one.
 */
using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.Models.Commands;
using TelleBex.Models.TemplateOptions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TelleBex.ViewModels.ProjectTabs
{
    class BuildSolutionViewModel : BaseProjectTabViewModel, IProjectTabItem
    {
        private DotnetProject _project;

        private bool _isBuilding;

        public BuildSolutionViewModel(DotnetProject project)
        {
            Project = project;

            SubprojectsWithProfiles = new ObservableCollection<ProjectWithSelectedProfile>();
        }

        public bool IsBuilding
        {
            get => _isBuilding;
            set
            {
                _isBuilding = value;
                NotifyPropertyChanged(nameof(IsBuilding));
            }
        }

        private ObservableCollection<ProjectWithSelectedProfile> _subprojectsWithProfiles;
        public ObservableCollection<ProjectWithSelectedProfile> SubprojectsWithProfiles
        {
            get => _subprojectsWithProfiles;
            set
            {
                _subprojectsWithProfiles = value;
                NotifyPropertyChanged(nameof(SubprojectsWithProfiles));
            }
        }

        /// <summary>
        /// Each read of these properties creates a new RelayCommand. The per-row commands receive
        /// the row's ProjectWithSelectedProfile as their parameter.
        /// </summary>
        public ICommand BuildProject => new RelayCommand<ProjectWithSelectedProfile>(BuildProjectWithSelectedProfile);
        public ICommand BuildAllProjectProfiles => new RelayCommand<ProjectWithSelectedProfile>(BuildProjectWithAllProfiles);
        public ICommand BuildAllProjectsWithSelectedProfiles => new RelayCommand(BuildAllProjects);

        /// <summary>
        /// Picks the Initialize branch: the first call lists every subproject, and later calls only
        /// add new ones and fill in empty selections.
        /// </summary>
        public bool HasInitialized { get; set; }

        private bool _isRunningAction;
        public bool IsRunningAction
        {
            get => _isRunningAction;
            set
            {
                _isRunningAction = value;
                NotifyPropertyChanged(nameof(IsRunningAction));
            }
        }

        /// <summary>
        /// The first call awaits LoadProfiles for each subproject in turn before listing it, so
        /// entries appear one by one. Because the method is async void, it returns at the first
        /// await, and a second call can start while this loop is still running.
        /// </summary>
        public async void Initialize()
        {
            if (!HasInitialized)
            {
                HasInitialized = true;

                foreach (DotnetProject subproject in _project.Subprojects)
                {
                    await subproject.LoadProfiles();

                    // A second call may have listed it while its profiles loaded.
                    if (!SubprojectsWithProfiles.Any(x => x.Project.UUID == subproject.UUID))
                        SubprojectsWithProfiles.Add(new ProjectWithSelectedProfile(subproject));
                }
            }
            else
            {
                // Later calls match subprojects to entries by UUID, so an entry's existing
                // selection survives a refresh.
                foreach (DotnetProject subproject in _project.Subprojects)
                {
                    ProjectWithSelectedProfile projectInfo = SubprojectsWithProfiles.Where(x => x.Project.UUID == subproject.UUID).FirstOrDefault();

                    if (projectInfo == null)
                    {
                        // this will be a new project
                        await subproject.LoadProfiles();

                        projectInfo = new ProjectWithSelectedProfile(subproject);

                        if (!SubprojectsWithProfiles.Any(x => x.Project.UUID == subproject.UUID))
                            SubprojectsWithProfiles.Add(projectInfo);
                    }

                    // Only later calls do this. Example: an entry for a project with profiles
                    // [Debug, Release] and no selection gets Debug; a project with no profiles is
                    // left with a null selection.
                    if (projectInfo.SelectedProfile == null && projectInfo.Project.Profiles.Any())
                    {
                        projectInfo.SelectedProfile = projectInfo.Project.Profiles.First();
                    }
                }
            }
        }

        public string TabName => "Build";

        public DotnetProject Project
        {
            get => _project;
            set
            {
                _project = value;
                NotifyPropertyChanged(nameof(Project));
            }
        }

        public void Cleanup()
        {
        }

        /// <summary>
        /// SelectedProfile may be null, in which case RunBuild uses the default settings.
        /// </summary>
        private async void BuildProjectWithSelectedProfile(ProjectWithSelectedProfile projectInfo)
        {
            IsBuilding = true;
            IsRunningAction = true;

            await RunBuild(projectInfo.Project, projectInfo.SelectedProfile);

            IsBuilding = false;

            IsRunningAction = false;
        }

        /// <summary>
        /// RunBuild starts from Utilities.GetBuildSettings() defaults, empty MSBuild parameters and
        /// UseDotnetMSBuild off. It replaces all three only when the profile is non-null and its
        /// settings file exists.
        /// </summary>
        private async Task RunBuild(DotnetProject project, ProjectProfile profile)
        {
            string buildSettingsPath = (profile != null) ? Utilities.GetBuildSettingsSaveLocation(profile) : null;
            string msBuildParams = "";
            bool useDotnetMSBuild = false;

            List<DotnetTemplateOption> options = Utilities.GetBuildSettings();

            // A null profile gives a null path, so no file is read.
            if (!string.IsNullOrWhiteSpace(buildSettingsPath) && System.IO.File.Exists(buildSettingsPath))
            {
                using (var fs = System.IO.File.OpenRead(buildSettingsPath))
                {
                    var buildSettingsInfo = await System.Text.Json.JsonSerializer.DeserializeAsync<Models.SavedSettings.SavedBuildSettings>(fs, Utilities.GetDotnetOptionSerializerOptions());

                    // A file holding JSON null deserializes to null, which leaves "" and false
                    // here and passes null saved options to GetBuildSettings.
                    msBuildParams = buildSettingsInfo?.MSBuildOptions ?? "";
                    useDotnetMSBuild = buildSettingsInfo?.UseDotnetMSBuild ?? false;
                    options = Utilities.GetBuildSettings(buildSettingsInfo?.BuildOptions);
                }
            }

            // ConfigureAwait(false) only affects the rest of RunBuild, which has nothing after
            // this call. The callers' own awaits still resume on their context before they set the
            // flags.
            await CommandRunner.RunDotnetCommand(
                    new BuildCmd()
                    {
                        Profile = profile,
                        Options = options,
                        MSBuildParams = msBuildParams,
                        FilePath = project.FilePath,
                        UseDotnetMSBuild = useDotnetMSBuild
                    }).ConfigureAwait(false);
        }

        /// <summary>
        /// Builds run one after another, in profile list order. A project without profiles still
        /// gets one build, with a null profile and default settings.
        /// </summary>
        private async void BuildProjectWithAllProfiles(ProjectWithSelectedProfile projectInfo)
        {
            IsBuilding = true;
            IsRunningAction = true;
                        
            if (projectInfo.Project.Profiles.Count > 0)
            {
                foreach (ProjectProfile profile in projectInfo.Project.Profiles)
                {
                    await RunBuild(projectInfo.Project, profile);
                }
            }
            else
            {
                await RunBuild(projectInfo.Project, null);
            }

            IsBuilding = false;
            IsRunningAction = false;
        }

        /// <summary>
        /// Each entry is built with its own selection, in list order, one after another. Entries
        /// whose selection is null build with the default settings.
        /// </summary>
        private async void BuildAllProjects()
        {
            IsBuilding = true;
            IsRunningAction = true;

            foreach (ProjectWithSelectedProfile projectInfo in _subprojectsWithProfiles)
            {
                await RunBuild(projectInfo.Project, projectInfo.SelectedProfile);
            }

            IsBuilding = false;
            IsRunningAction = false;
        }
    }
}
