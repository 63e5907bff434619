/*
 * Fills a dialog for picking another project and one of its profiles to run. Initialize must be
 * awaited before the lists are used: it loads profiles for every subproject and keeps those that
 * have any. Setting SelectedProject rebuilds Profiles without the profile being edited. Setting
 * Profiles then selects its first entry, so one assignment flows all the way down to
 * SelectedProfile.
 */
using TelleBex.Interfaces;
using TelleBex.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace TelleBex.ViewModels.Dialogs {
    internal class ChooseProjectAndProfileDialogViewModel : Helpers.ChangeNotifier {
        IGetProjectList _projectListGrabber;

        public ChooseProjectAndProfileDialogViewModel(IGetProjectList projectListGrabber, ProjectProfile currentProfile) {
            CurrentProfile = currentProfile;
            _projectListGrabber = projectListGrabber;
        }
        /// <summary>
        /// Profiles load one subproject at a time, each awaited before the next. A null grabber or
        /// a null list leaves Projects empty rather than null. Top-level entries are only walked
        /// through and are never added themselves.
        /// </summary>
        public async Task Initialize() {
            var projects = new List<DotnetProject>();
            var inputProjects = _projectListGrabber?.GetProjectList();
            if (inputProjects != null) {
                foreach (var project in inputProjects) {
                    foreach (var subProject in project.Subprojects) {
                        await subProject.LoadProfiles();
                        if (subProject.Profiles.Count > 0) {
                            projects.Add(subProject);
                        }
                    }
                }
            }
            Projects = projects;
            // Assigning through the property starts the cascade; with no projects it assigns null,
            // which gives an empty Profiles and a null SelectedProfile.
            SelectedProject = projects.FirstOrDefault();
        }
        #region Properties
        List<DotnetProject> _projects;
        /// <summary>
        /// A list of the user's available projects
        /// </summary>
        public List<DotnetProject> Projects {
            get { return _projects; }
            private set {
                _projects = value;
                NotifyPropertyChanged(nameof(Projects));
            }
        }
        DotnetProject _selectedProject;
        /// <summary>
        /// The selected project to run a profile for.
        /// </summary>
        public DotnetProject SelectedProject {
            get { return _selectedProject; }
            set {
                _selectedProject = value;
                NotifyPropertyChanged(nameof(SelectedProject));
                // Drops the profile whose UUID matches CurrentProfile. For example, a project with
                // profiles A and B while A is being edited yields [B] and then selects B. A
                // project whose only profile is A yields an empty list, even though Initialize
                // kept it.
                var profilesForSelectedProjects = _selectedProject?.Profiles.Where(x => x.UUID != CurrentProfile?.UUID)?.ToList() ?? new List<ProjectProfile>();
                Profiles = new ObservableCollection<ProjectProfile>(profilesForSelectedProjects);
            }
        }

        ObservableCollection<ProjectProfile> _profiles;
        /// <summary>
        /// A list of available profiles for the selected project.
        /// </summary>
        public ObservableCollection<ProjectProfile> Profiles {
            get { return _profiles; }
            private set {
                _profiles = value;
                NotifyPropertyChanged(nameof(Profiles));
                SelectedProfile = _profiles.FirstOrDefault();
            }
        }

        ProjectProfile _selectedProfile;
        public ProjectProfile SelectedProfile {
            get { return _selectedProfile; }
            set {
                _selectedProfile = value;
                NotifyPropertyChanged(nameof(SelectedProfile));
            }
        }

        /// <summary>
        /// Only read when SelectedProject is set, so changing it afterwards does not rebuild
        /// Profiles; the constructor assigns it before any project is selected.
        /// </summary>
        ProjectProfile _currentProfile;
        /// <summary>
        /// The project profile currently being edited.
        /// In order to run another profile, they must choose another.
        /// </summary>
        public ProjectProfile CurrentProfile {
            get { return _currentProfile; }
            set {
                _currentProfile = value;
                NotifyPropertyChanged(nameof(CurrentProfile));
            }
        }
        #endregion
    }
}
