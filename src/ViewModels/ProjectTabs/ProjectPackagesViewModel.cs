using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.Models.Commands;
using TelleBex.Models.Commands.ProjectPackageCommands;
using TelleBex.ViewModels.Dialogs;
using TelleBex.Views.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;
using System.Xml.XPath;

namespace TelleBex.ViewModels.ProjectTabs
{
    /// <summary>
    /// View model for project packages
    /// </summary>
    class ProjectPackagesViewModel : BaseProjectTabViewModel, IProjectTabItem
    {
        private DotnetProject _project;                 // The project this view model pertains to...
        private bool _isRunningAction;                  // has a running action?
        private bool _isLoadingPackages;                // is loading packages?
        private bool _isShowingOutdated;                // is showing outdated packages?
        private ObservableCollection<ProjectPackage> _projectPackages; // project packages

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="project"></param>
        public ProjectPackagesViewModel(DotnetProject project)
        {
            Project = project;

            _isShowingOutdated = false;
            _projectPackages = new ObservableCollection<ProjectPackage>();
        }

        /// <summary>
        /// Is loading packages?
        /// </summary>
        public bool IsLoadingPackages
        {
            get { return _isLoadingPackages; }
            set {
                _isLoadingPackages = value;
                NotifyPropertyChanged(nameof(IsLoadingPackages));
            }
        }

        /// <summary>
        /// Project Packages collection
        /// </summary>
        public ObservableCollection<ProjectPackage> ProjectPackages
        {
            get { return _projectPackages; }
            set
            {
                _projectPackages = value;
                NotifyPropertyChanged(nameof(ProjectPackages));
            }
        }

        /// <summary>
        /// Command that loads outdated packages
        /// </summary>
        public ICommand LoadOutdatedPackages
        {
            get => new RelayCommand(LoadOutdatedPackagesForUser);
        }

        /// <summary>
        /// Command that reloads all packages
        /// </summary>
        public ICommand ReloadPackages
        {
            get => new RelayCommand(ReloadInfo);
        }

        /// <summary>
        /// Command that Adds a package to the project
        /// </summary>
        public ICommand AddPackage
        {
            get => new RelayCommand(AddProjectPackage);
        }

        /// <summary>
        /// Command that updates a package to the project
        /// </summary>
        public ICommand UpdatePackage
        {
            get => new RelayCommand<ProjectPackage>((o) =>
            {
                UpdateProjectPackage(o);
            });
        }

        /// <summary>
        /// Command that removes a package from a project
        /// </summary>
        public ICommand RemovePackage
        {
            get => new RelayCommand<ProjectPackage>((o) =>
            {
                RemoveProjectPackage(o);
            });
        }

        public bool HasInitialized { get; set; }

        /// <summary>
        /// Does this project tab have a running action
        /// </summary>
        public bool IsRunningAction
        {
            get => _isRunningAction;
            set
            {
                _isRunningAction = value;
                NotifyPropertyChanged(nameof(IsRunningAction));

                //also notify of this negated value
                NotifyPropertyChanged(nameof(IsNotRunningAction));
            }
        }

        /// <summary>
        /// Negated version of IsRunningAction
        /// </summary>
        public bool IsNotRunningAction
        {
            get => !_isRunningAction;
        }

        /// <summary>
        /// Initializes the view model
        /// </summary>
        public async void Initialize()
        {
            if (!HasInitialized)
            {
                // Set before the load, so selecting the tab again while loading starts no second
                // load.
                HasInitialized = true;

                await ReloadPackageInfo();
            }
        }

        /// <summary>
        /// Gets the tab name
        /// </summary>
        public string TabName
        {
            get => "Packages";
        }

        /// <summary>
        /// The project this tab refers to
        /// </summary>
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
            //no events to cleanup
        }

        //reloads the package info into the view
        private async Task ReloadPackageInfo()
        {
            IsRunningAction = true;
            IsLoadingPackages = true;

            // The list is cleared before the await, so the view is empty while packages load. Any
            // outdated-version view is dropped.
            ProjectPackages.Clear();

            //load project packages into the view, intentionally
            //unload any outdated package info
            var packages = await ProjectPackage.LoadProjectPackages(Project.FilePath, false);
            foreach (var item in packages)
            {
                ProjectPackages.Add(item);
            }


            IsLoadingPackages = false;
            IsRunningAction = false;
            // This resets the flag, because the freshly loaded list no longer carries
            // latest-version information.
            _isShowingOutdated = false;
        }

        //reloads all package info
        private async void ReloadInfo()
        {
            await ReloadPackageInfo();
        }

        //reloads all packages but also loads up the latest version information
        //for a package
        private async Task LoadOutdatedPackageInfo()
        {
            IsRunningAction = true;
            IsLoadingPackages = true;

            foreach (var item in _projectPackages)
            {
                // NO_LATEST_VERSION_AVAILABLE marks packages not yet matched, so the pass below can
                // detect packages missing from the outdated results.
                item.LatestVersion = ProjectPackage.NO_LATEST_VERSION_AVAILABLE;
            }

            //load outdated packages
            var packages = await ProjectPackage.LoadProjectPackages(Project.FilePath, checkOutdated: true);
            foreach (var item in packages)
            {
                // Matching is by name only. If several entries share a name, only the first one
                // receives the latest version.
                var matchingInstalledPackage = _projectPackages.Where(x => x.Name == item.Name).FirstOrDefault();
                if (matchingInstalledPackage != null)
                {
                    matchingInstalledPackage.LatestVersion = item.LatestVersion;
                }
            }

            foreach (var item in _projectPackages)
            {
                if(item.LatestVersion == ProjectPackage.NO_LATEST_VERSION_AVAILABLE)
                {
                    // A package missing from the outdated list is treated as current, so its
                    // latest version shows the resolved version.
                    item.LatestVersion = item.ResolvedVersion;
                }
            }

            IsLoadingPackages = false;
            IsRunningAction = false;
            _isShowingOutdated = true;
        }

        //command that loads outdated packages
        private async void LoadOutdatedPackagesForUser()
        {
            await LoadOutdatedPackageInfo();
        }

        //adds or updates a project package + reloads any loaded package info
        private async Task AddOrUpdateProjectPackage(bool isUpdate, string packageName = "", string version = "")
        {
            //show the dialog
            var viewModel = new AddUpdateProjectPackageDialogViewModel(isUpdate);
            viewModel.PackageName = packageName;
            viewModel.Version = version;

            var result = await SharedAPIUtilities.ShowDialog(new AddUpdateProjectPackageDialog(viewModel));

            if (result == Enums.DialogResult.PrimaryAction)
            {
                // The flag is raised only after the dialog is accepted, so a cancelled dialog
                // never marks the tab busy.
                IsRunningAction = true;

                //run the add package command
                var addPackageResponse = await CommandRunner.RunDotnetCommand(new AddUpdatePackageCmd()
                {
                    ProjectPath = Project.FilePath,
                    PackageName = viewModel.PackageName,
                    IsInteractive = viewModel.IsInteractive,
                    DoNotRestore = !viewModel.ShouldRestore,
                    PackageDirectory = viewModel.PackageDirectory,
                    NuGetSourceURI = viewModel.NugetSourceURI,
                    Version = viewModel.Version,
                    Framework = ""
                });

                //if it succeeded, relist all packages
                if (addPackageResponse.DidSucceed)
                {
                    // The mode is captured before ReloadPackageInfo, because that method always
                    // clears _isShowingOutdated.
                    var wasShowingOutdated = _isShowingOutdated;

                    await ReloadPackageInfo();

                    if (wasShowingOutdated)
                    {
                        // The inner reloads set IsRunningAction to false as they finish, so the
                        // flag can read false before the end of this method.
                        await LoadOutdatedPackageInfo();
                    }
                }

                // A failed command leaves the list as it was and does not show an error here.
                IsRunningAction = false;
            }
        }

        //add project package
        private async void AddProjectPackage()
        {
            await AddOrUpdateProjectPackage(isUpdate: false);
        }

        //update project package
        private async void UpdateProjectPackage(ProjectPackage package)
        {
            // The update dialog is pre-filled with LatestVersion, which is null or empty until
            // outdated info has been loaded.
            await AddOrUpdateProjectPackage(isUpdate: true, package.Name, version: package.LatestVersion);
        }

        //remove project package
        private async void RemoveProjectPackage(ProjectPackage package)
        {
            var doRemovePackage = await SharedAPIUtilities.CheckWithUser("Warning!", 
                string.Format("Are you sure you want to remove the package {0}?", package.Name), "OK", "Cancel");

            //if we got the OK, remove the package
            if (doRemovePackage)
            {
                //run the remove package command
                var removePackageResponse = await CommandRunner.RunDotnetCommand(new RemovePackageCmd()
                {
                    ProjectPath = Project.FilePath,
                    PackageName = package.Name
                });

                //if it succeeded, remove the package from the list
                if (removePackageResponse.DidSucceed)
                {
                    // The row is removed locally without reloading the list, and the follow-up
                    // restore's result is ignored. IsRunningAction is never set during removal.
                    ProjectPackages.Remove(package);

                    //attempt a restore too...
                    await CommandRunner.RunDotnetCommand(new Models.Commands.RestoreCmd()
                    {
                        FilePath = Project.FilePath
                    });
                }
            }
        }
    }
}
