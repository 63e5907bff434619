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
    /// <summary>
    /// Publish tab for a solution: same layout as the solution build tab, with publish settings;
    /// publishes run one after another, never in parallel.
    /// </summary>
    class PublishSolutionViewModel : BaseProjectTabViewModel, IProjectTabItem
    {
        private DotnetProject _project;

        private bool _isPublishing;

        public PublishSolutionViewModel(DotnetProject project)
        {
            Project = project;

            SubprojectsWithProfiles = new ObservableCollection<ProjectWithSelectedProfile>();
        }

        public bool IsPublishing
        {
            get => _isPublishing;
            set
            {
                _isPublishing = value;
                NotifyPropertyChanged(nameof(IsPublishing));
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

        public ICommand PublishProject => new RelayCommand<ProjectWithSelectedProfile>(PublishProjectWithSelectedProfile);
        public ICommand PublishAllProjectProfiles => new RelayCommand<ProjectWithSelectedProfile>(PublishProjectWithAllProfiles);
        public ICommand PublishAllProjectsWithSelectedProfiles => new RelayCommand(PublishAllProjects);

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
        /// First call loads profiles for every subproject; later calls only add subprojects not yet
        /// listed, matched by UUID, so existing rows keep their chosen profile.
        /// </summary>
        public async void Initialize()
        {
            if (!HasInitialized)
            {
                HasInitialized = true;

                foreach (DotnetProject subproject in _project.Subprojects)
                {
                    // Profiles must be loaded before the row is created, so the row sees the
                    // project's profile list.
                    await subproject.LoadProfiles();

                    // A second call may have listed it while its profiles loaded.
                    if (!SubprojectsWithProfiles.Any(x => x.Project.UUID == subproject.UUID))
                        SubprojectsWithProfiles.Add(new ProjectWithSelectedProfile(subproject));
                }
            }
            else
            {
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

                    // Rows created before their profiles existed, or created with no profile, get
                    // the first profile once one is available; a project with no profiles keeps a
                    // null selection.
                    if (projectInfo.SelectedProfile == null && projectInfo.Project.Profiles.Any())
                    {
                        projectInfo.SelectedProfile = projectInfo.Project.Profiles.First();
                    }
                }
            }
        }

        public string TabName => "Publish";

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
        /// async void because it is a command handler; the flags are reset only if the publish
        /// returns normally, so an exception leaves both flags set.
        /// </summary>
        private async void PublishProjectWithSelectedProfile(ProjectWithSelectedProfile projectInfo)
        {
            IsPublishing = true;
            IsRunningAction = true;

            await RunPublish(projectInfo.Project, projectInfo.SelectedProfile);

            IsPublishing = false;

            IsRunningAction = false;
        }

        /// <summary>
        /// Publishes one project with one profile, using that profile's saved settings file when it
        /// exists and the defaults otherwise. A null profile always uses the defaults and passes a
        /// null profile to the command.
        /// </summary>
        private async Task RunPublish(DotnetProject project, ProjectProfile profile)
        {
            string publishSettingsPath = (profile != null) ? Utilities.GetPublishSettingsSaveLocation(profile) : null;
            string msBuildParams = "";

            List<DotnetTemplateOption> options = Utilities.GetPublishSettings();

            if (!string.IsNullOrWhiteSpace(publishSettingsPath) && System.IO.File.Exists(publishSettingsPath))
            {
                using (var fs = System.IO.File.OpenRead(publishSettingsPath))
                {
                    var publishSettingsInfo = await System.Text.Json.JsonSerializer.DeserializeAsync<Models.SavedSettings.SavedPublishSettings>(fs, Utilities.GetDotnetOptionSerializerOptions());

                    // A file that deserializes to null falls back to an empty parameter string and
                    // the default options.
                    msBuildParams = publishSettingsInfo?.MSBuildOptions ?? "";
                    options = Utilities.GetPublishSettings(publishSettingsInfo?.PublishOptions);
                }
            }

            // ConfigureAwait(false) lets the code after this await run off the UI thread; callers
            // set the bound flags after awaiting this method.
            await CommandRunner.RunDotnetCommand(
                    new PublishCmd()
                    {
                        Profile = profile,
                        Options = options,
                        MSBuildParams = msBuildParams,
                        FilePath = project.FilePath
                    }).ConfigureAwait(false);
        }

        /// <summary>
        /// A project with no profiles is still published once, with a null profile and default
        /// settings.
        /// </summary>
        private async void PublishProjectWithAllProfiles(ProjectWithSelectedProfile projectInfo)
        {
            IsPublishing = true;
            IsRunningAction = true;
                        
            if (projectInfo.Project.Profiles.Count > 0)
            {
                foreach (ProjectProfile profile in projectInfo.Project.Profiles)
                {
                    await RunPublish(projectInfo.Project, profile);
                }
            }
            else
            {
                await RunPublish(projectInfo.Project, null);
            }

            IsPublishing = false;
            IsRunningAction = false;
        }

        /// <summary>
        /// Uses each row's selected profile, so a row whose profile is null publishes with defaults.
        /// </summary>
        private async void PublishAllProjects()
        {
            IsPublishing = true;
            IsRunningAction = true;

            foreach (ProjectWithSelectedProfile projectInfo in _subprojectsWithProfiles)
            {
                await RunPublish(projectInfo.Project, projectInfo.SelectedProfile);
            }

            IsPublishing = false;
            IsRunningAction = false;
        }
    }
}
