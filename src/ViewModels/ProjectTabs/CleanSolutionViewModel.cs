/*
 * View model for a solution-level clean tab. It keeps one ProjectWithSelectedProfile entry per
 * subproject of Project, which Initialize adds once that subproject's profiles have loaded. It can
 * clean one entry with its chosen profile, one entry with each of its profiles in turn, or every
 * entry in list order. All three paths go through RunClean, which starts from default clean
 * options, swaps in the profile's saved clean settings file when one exists, and sends a CleanCmd
 * to CommandRunner. Each path sets IsCleaning and IsRunningAction before its awaited cleans and
 * clears them after the last one.
 */
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.Models.Commands;
using TelleBex.Models.SavedSettings;
using TelleBex.Models.TemplateOptions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TelleBex.ViewModels.ProjectTabs
{
    class CleanSolutionViewModel : BaseProjectTabViewModel, IProjectTabItem
    {
        private DotnetProject _project;        

        private bool _isCleaning;

        public CleanSolutionViewModel(DotnetProject project)
        {
            Project = project;

            SubprojectsWithProfiles = new ObservableCollection<ProjectWithSelectedProfile>();
        }

        public bool IsCleaning
        {
            get => _isCleaning;
            set
            {
                _isCleaning = value;
                NotifyPropertyChanged(nameof(IsCleaning));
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
        public ICommand CleanProject => new RelayCommand<ProjectWithSelectedProfile>(CleanProjectWithSelectedProfile);
        public ICommand CleanAllProjectProfiles => new RelayCommand<ProjectWithSelectedProfile>(CleanProjectWithAllProfiles);
        public ICommand CleanAllProjectsWithSelectedProfiles => new RelayCommand(CleanAllProjects);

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
        /// The first call awaits LoadProfiles for each subproject in turn before listing it.
        /// Because the method is async void, it returns at the first await, and a second call can
        /// start while this loop is still running.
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
                    // [Debug, Release] and no selection gets Debug; a project with no profiles
                    // keeps a null selection.
                    if (projectInfo.SelectedProfile == null && projectInfo.Project.Profiles.Any())
                    {
                        projectInfo.SelectedProfile = projectInfo.Project.Profiles.First();
                    }
                }
            }
        }

        public string TabName => "Clean";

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
        /// SelectedProfile may be null, in which case RunClean uses the default options.
        /// </summary>
        private async void CleanProjectWithSelectedProfile(ProjectWithSelectedProfile projectInfo)
        {
            IsCleaning = true;
            IsRunningAction = true;

            await RunClean(projectInfo.Project, projectInfo.SelectedProfile);

            IsCleaning = false;

            IsRunningAction = false;
        }

        /// <summary>
        /// Only the option list comes from the saved file; unlike builds, a clean has no MSBuild
        /// parameters or dotnet msbuild switch.
        /// </summary>
        private async Task RunClean(DotnetProject project, ProjectProfile profile)
        {
            string cleanSettingsPath = (profile != null) ? Utilities.GetCleanSettingsSaveLocation(profile) : null;

            List<DotnetTemplateOption> options = Utilities.GetCleanSettings();

            // A null profile gives a null path, so no file is read.
            if (!string.IsNullOrWhiteSpace(cleanSettingsPath) && System.IO.File.Exists(cleanSettingsPath))
            {
                using (var fs = System.IO.File.OpenRead(cleanSettingsPath))
                {
                    var cleanSettingsInfo = await System.Text.Json.JsonSerializer.DeserializeAsync<Models.SavedSettings.SavedCleanSettings>(fs, Utilities.GetDotnetOptionSerializerOptions());

                    // A file holding JSON null deserializes to null, which passes null saved
                    // options to GetCleanSettings.
                    options = Utilities.GetCleanSettings(cleanSettingsInfo?.CleanOptions);
                }
            }

            // ConfigureAwait(false) only affects the rest of RunClean, which has nothing after
            // this call. The callers' own awaits still resume on their context before they clear
            // the flags.
            await CommandRunner.RunDotnetCommand(
                    new CleanCmd()
                    {
                        Profile = profile,
                        Options = options,
                        FilePath = project.FilePath,
                    }).ConfigureAwait(false);
        }

        /// <summary>
        /// Cleans run one after another, in profile list order. A project without profiles still
        /// gets one clean, with a null profile and default options.
        /// </summary>
        private async void CleanProjectWithAllProfiles(ProjectWithSelectedProfile projectInfo)
        {
            IsCleaning = true;
            IsRunningAction = true;

            if (projectInfo.Project.Profiles.Count > 0)
            {
                foreach (ProjectProfile profile in projectInfo.Project.Profiles)
                {
                    await RunClean(projectInfo.Project, profile);
                }
            }
            else
            {
                await RunClean(projectInfo.Project, null);
            }

            IsCleaning = false;
            IsRunningAction = false;
        }

        /// <summary>
        /// Each entry is cleaned with its own selection, in list order, one after another. Entries
        /// whose selection is null use the default options.
        /// </summary>
        private async void CleanAllProjects()
        {
            IsCleaning = true;
            IsRunningAction = true;

            foreach (ProjectWithSelectedProfile projectInfo in _subprojectsWithProfiles)
            {
                await RunClean(projectInfo.Project, projectInfo.SelectedProfile);
            }

            IsCleaning = false;
            IsRunningAction = false;
        }
    }
}
