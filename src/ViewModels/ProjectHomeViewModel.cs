using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.Views;
using TelleBex.Views.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TelleBex.ViewModels
{
    /// <summary>
    /// View model for the project home screen
    /// </summary>
    internal class ProjectHomeViewModel : BaseViewModel, ICreatedNewProject, IGetProjectList
    {
        // The project list for the app
        private ObservableCollection<DotnetProject> _projects;
        // The selected tab
        private int _selectedTabIndex;
        // The selected item
        private DotnetProject _selectedItem;
        // The state of the tabs
        private ObservableCollection<IProjectTabItem> _tabs;

        //Constructor
        public ProjectHomeViewModel(IChangeViewModel viewModelChanger) : base(viewModelChanger) 
        {
            // Tabs is assigned before the handler is attached, and the handler is attached before
            // any Add, so HasTabs and HasNoTabs are raised for every change, including the first
            // tab.
            Tabs = new ObservableCollection<IProjectTabItem>();
            Tabs.CollectionChanged += Tabs_CollectionChanged;
            Projects = new ObservableCollection<DotnetProject>();
            
            // Initialize is async void, so loading is fire-and-forget. The constructor returns
            // before the saved list is read, and the list starts empty until LoadProjects replaces
            // it.
            Initialize();
        }

        /// <summary>
        /// HasTabs and HasNoTabs are computed from Tabs.Count and have no setters, so this handler
        /// is their only change notification.
        /// </summary>
        private void Tabs_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            NotifyPropertyChanged(nameof(HasTabs));
            NotifyPropertyChanged(nameof(HasNoTabs));
        }

        //Does the init work for the page
        private async void Initialize()
        {
            // An exception thrown here, such as malformed JSON in the save file, escapes an async
            // void method and is not caught by the constructor.
            await LoadProjects();
        }

        /// <summary>
        /// List of projects that the user sees
        /// </summary>
        public ObservableCollection<DotnetProject> Projects
        {
            get => _projects;
            set
            {
                _projects = value;
                NotifyPropertyChanged(nameof(Projects));
            }
        }

        /// <summary>
        /// Project tabs on the view
        /// </summary>
        public ObservableCollection<IProjectTabItem> Tabs
        {
            get => _tabs;
            private set => _tabs = value;
        }

        /// <summary>
        /// Gets or sets the selected tab index
        /// </summary>
        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            set
            {
                _selectedTabIndex = value;
                NotifyPropertyChanged(nameof(SelectedTabIndex));
            }
        }

        /// <summary>
        /// The selected item
        /// </summary>
        public DotnetProject SelectedItem
        {
            get => _selectedItem;
            set
            {
                //if this project is a solution, but does not exist on disk, then don't allow it to open a new view
                if(value != null && value.IsSolution && value.DoesNotExistOnDisk)
                {
                    // The selection is dropped without raising PropertyChanged, so the bound list
                    // can keep showing the clicked row while SelectedItem still holds the earlier
                    // value.
                    return;
                }

                // The old value is kept so a license refusal below can restore the previous
                // selection.
                var oldValue = _selectedItem;
                _selectedItem = value;
                NotifyPropertyChanged(nameof(SelectedItem));

                //this does a loose check to see if there's a project already open
                //that matches this and if we didn't look up based on just the project,
                //it may open up duplicate view tabs (for example, if a user creates a solution,
                //it's project will be loaded and then we don't want a tab for that project)
                var existingTab = Tabs.Where(x => x.Project != null && x.Project == value).FirstOrDefault();
                //if true, then open up a brand new tab for this project
                if (existingTab == null && value != null)
                {
                    // On the free tier, once Tabs.Count reaches MaxTabs (for example, 3 of 3), the
                    // selection reverts and no tab is added. Raising the notification again pushes
                    // the restored value back to the bound list.
                    if(!LicenseManager.IsLicensed && Tabs.Count >= LicenseManager.MaxTabs)
                    {
                        _selectedItem = oldValue;
                        NotifyPropertyChanged(nameof(SelectedItem));
                        SharedAPIUtilities.ShowLicenseDialog();
                        return;
                    }

                    // The home view model serves as the view-model changer, the created-project
                    // handler and the project-list provider for the new tab.
                    Tabs.Add(new ViewProjectViewModel(this, this, this, value));
                    
                    //select the new project's tab
                    SelectLastTab();

                    return;
                }

                //otherwise, if there was an existing tab, properly focus on it
                if(existingTab != null)
                {
                    // Focusing an existing tab does not call Initialize, because the tab already
                    // ran it when it was first added through SelectLastTab.
                    SelectedTabIndex = Tabs.IndexOf(existingTab);
                }
            }
        }

        /// <summary>
        /// Determines if there's any tabs visible
        /// </summary>
        public bool HasTabs => Tabs.Count > 0;

        /// <summary>
        /// Determines if there are no tabs visible
        /// </summary>
        public bool HasNoTabs => !HasTabs;

        /// <summary>
        /// Command that shows the view for adding a new project
        /// </summary>
        public ICommand AddNewProject
        {
            get => new RelayCommand(ShowCreateProject);
        }

        /// <summary>
        /// Shows the add new solution view
        /// </summary>
        public ICommand AddNewSolution
        {
            get => new RelayCommand(ShowCreateSolution);
        }

        /// <summary>
        /// Shows the add existing project prompt
        /// </summary>
        public ICommand AddExistingProject
        {
            get => new RelayCommand(ShowAddExistingProject);
        }

        /// <summary>
        /// Takes the user back to the main menu view
        /// </summary>
        public ICommand GoBackToMainMenu
        {
            get => new RelayCommand(CloseProjectHome);
        }

        /// <summary>
        /// Closes a tab
        /// </summary>
        public ICommand CloseTab
        {
            get => new RelayCommand<IProjectTabItem>((o) =>
            {
                CloseTabForUser(o);
            });
        }

        /// <summary>
        /// Removes a project from the view
        /// </summary>
        public ICommand RemoveProjectFromList
        {
            get => new RelayCommand<DotnetProject>((o) =>
            {
                RemoveProject(o);
            });
        }

        /// <summary>
        /// Opens the project file's containing folder
        /// in the Windows explorer
        /// </summary>
        public ICommand OpenContainingFolder
        {
            get => new RelayCommand<DotnetProject>((o) =>
            {
                OpenFolderInExplorer(o);
            });
        }

        /// <summary>
        /// Opens up the project in the appropiate app
        /// </summary>
        public ICommand OpenProject
        {
            get => new RelayCommand<DotnetProject>((o) =>
            {
                OpenUpProject(o);
            });
        }

        /// <summary>
        /// Locates a project on disk and relinks it
        /// </summary>
        public ICommand LocateProject
        {
            get => new RelayCommand<DotnetProject>((o) =>
            {
                LocateProjectOnDisk(o);
            });
        }
        #region Actions

        //closes the project home and goes back to the main menu
        private void CloseProjectHome()
        {
            // The handler is detached before popping the view so this view model holds no
            // subscription to its own collection after it leaves the screen.
            Tabs.CollectionChanged -= Tabs_CollectionChanged;

            PopViewModel();
        }

        //selects the last tab visible
        private void SelectLastTab()
        {
            // On an empty list, Tabs.Count - 1 would be -1, so the guard keeps the index valid and
            // avoids Last() throwing.
            if(Tabs.Count > 0)
            {
                SelectedTabIndex = Tabs.Count - 1;

                // Only the newly selected tab is initialized. Tabs that are never selected never
                // load their data.
                Tabs.Last().Initialize();
            }
        }

        //Selects the first tab in the list if only 1 tab is available
        private void SelectFirstTabIfOnlyTab()
        {
            if(Tabs.Count == 1)
            {
                SelectedTabIndex = 0;
            }
        }

        //shows the create project tab
        private void ShowCreateProject()
        {
            if (!LicenseManager.IsLicensed)
            {
                // The create tab counts against both limits, because finishing it adds one tab and
                // one listed project.
                if (Tabs.Count >= LicenseManager.MaxTabs ||
                   Projects.Count >= LicenseManager.MaxTopLevelProjects)
                {
                    SharedAPIUtilities.ShowLicenseDialog();
                    return;
                }
            }

            // A null parent solution makes this a top-level create. CreatedNewProject then adds
            // the result to Projects instead of to a solution.
            Tabs.Add(new CreateProjectViewModel(this, this, null));

            SelectLastTab();
        }

        /// <summary>
        /// Shows the add new solution view
        /// </summary>
        public void ShowCreateSolution()
        {
            if (!LicenseManager.IsLicensed)
            {
                if (Tabs.Count >= LicenseManager.MaxTabs ||
                   Projects.Count >= LicenseManager.MaxTopLevelProjects)
                {
                    SharedAPIUtilities.ShowLicenseDialog();
                    return;
                }
            }

            Tabs.Add(new CreateSolutionViewModel(this, this));
            SelectLastTab();
        }

        //shows the add project menu
        public async void ShowAddExistingProject()
        {
            if (!LicenseManager.IsLicensed)
            {
                // This applies the same free-tier limits as creating a project, checked before the
                // file picker opens.
                if (Tabs.Count >= LicenseManager.MaxTabs ||
                    Projects.Count >= LicenseManager.MaxTopLevelProjects)
                {
                    SharedAPIUtilities.ShowLicenseDialog();
                    return;
                }
            }

            //show the project adding prompt
            var files = await FileUtilities.SelectProjectFilesAsync(SharedAPIUtilities.AppWindow, selectMultiple: false);
            
            //numbers of files
            var fileCount = files.Count();

            //if the user selected a file...
            if(fileCount > 0)
            {
                //get the project path and see if it hasn't already been added to the system
                var fullPath = Path.GetFullPath(files[0]);
                // Paths are compared after Path.GetFullPath, so the same file reached through a
                // relative or differently formed path still counts as a duplicate. The comparison
                // is case-sensitive.
                var alreadyExists = Projects.Where(x => Path.GetFullPath(x.FilePath) == fullPath).FirstOrDefault();

                //if it hasn't been added already, add it
                if(alreadyExists == null)
                {
                    string projectFilePath = files[0];

                    //load the project and add it to the list
                    var project = new DotnetProject(projectFilePath);

                    //get the subprojects this project has
                    await project.LoadSubprojects();

                    // The project is appended at the end without re-sorting, unlike the create and
                    // relink paths.
                    Projects.Add(project);

                    //persist the new addtion to the list
                    await SaveProjects();
                }
                else //otherwise, let them know the project was already added
                {
                    await SharedAPIUtilities.ShowErrorMessage("Project already exists!", 
                        "You've already added that project to your list of projects.", "OK");
                }
            }
        }

        //closes a tab
        private void CloseTabForUser(IProjectTabItem item)
        {
            //if the item is not running an action, we can close it
            if (!item.IsRunningAction)
            {
                // A tab with a running action is ignored silently. When it is closed, Cleanup runs
                // before removal so the tab's event subscriptions are released.
                item.Cleanup();
                
                Tabs.Remove(item);
            }
        }

        //runs after a new project gets created and saved
        public async void CreatedNewProject(DotnetProject project, IProjectTabItem tab, DotnetProject parentSolution = null)
        {
            //if it's not for a solution
            if (parentSolution == null)
            {               
                //add it to the list of known projects
                Projects.Add(project);

                //sort the projects by name and reload them
                Projects = new ObservableCollection<DotnetProject>(Projects.OrderBy(x => x.Name));

                //close the create tab
                tab.Cleanup();
                // The create tab is removed before selecting the project. This frees a slot, so
                // the tab-limit check in SelectedItem counts one fewer tab.
                Tabs.Remove(tab);

                //select the created project
                SelectedItem = project;
            }
            else
            {
                //otherwise, we're adding a project to a solution
                parentSolution.Subprojects.Add(project);

                //sort the subprojects
                parentSolution.SortSubprojects();


                //if licensed or there's still room for a tab, go ahead and select the new project
                if (LicenseManager.IsLicensed || Tabs.Count < LicenseManager.MaxTabs)
                {
                    SelectedItem = project;
                }

            }

            //persist the changes to disk
            await SaveProjects();
        }

        //determines the current list of projects
        public List<DotnetProject> GetProjectList()
        {
            // This returns a snapshot copy, so callers can enumerate it while Projects is being
            // replaced or changed.
            return _projects.ToList();
        }

        //saves all projects ot disk
        private async Task SaveProjects()
        {
            // File.Create truncates any existing file. A failure during serialization leaves a
            // partial or empty file behind.
            var storageFile = Utilities.ProjectsSaveLocation;

            using (FileStream fs = File.Create(storageFile))
            {
                // The whole top-level list, including nested subprojects, is written as JSON to
                // the single save location.
                await JsonSerializer.SerializeAsync(fs, Projects);
            }
        }

        //loads in the projects
        private async Task LoadProjects()
        {
            var savedProjects = Utilities.ProjectsSaveLocation;

            if (File.Exists(savedProjects))
            {
                using (FileStream fs = File.OpenRead(savedProjects))
                {
                    // A file containing only "null" would deserialize to null and make the loop
                    // below throw.
                    var loadedProjects = await JsonSerializer.DeserializeAsync<ObservableCollection<DotnetProject>>(fs);

                    foreach (var proj in loadedProjects)
                    {
                        foreach(var subproj in proj.Subprojects)
                        {
                            // Parent is restored here after loading, because the link from
                            // subproject to parent is not recovered from the saved JSON by this
                            // code.
                            subproj.Parent = proj;
                        }
                    }
                    
                    // Replacing the collection rather than filling it relies on the Projects
                    // setter notification to rebind the view.
                    Projects = new ObservableCollection<DotnetProject>(loadedProjects.OrderBy(x=>x.Name));
                }
            }
        }

        //removes a project entirely
        private async void RemoveProject(DotnetProject project)
        {
            //for warning
            var dialog = new AreYouSureDialog("Warning!",
                string.Format("Are you sure you want to remove the project {0}? All saved profiles and settings will be removed!", project.Name),
                "OK", "Cancel");

            //warn about removal
            var result = await SharedAPIUtilities.ShowDialog(dialog);

            // Only the primary button proceeds. Cancel or dismissing the dialog leaves everything
            // unchanged.
            if(result == Enums.DialogResult.PrimaryAction)
            {
                //create a temp list for also removing child subprojects
                List<DotnetProject> projectsToRemove = new List<DotnetProject>();

                //remove main project
                projectsToRemove.Add(project);

                //if this project is a solution and we're removing it, also remove any subproject it has
                //by combining both lists
                if (project.HasSubprojects)
                {
                    // Only direct subprojects are collected. Deeper descendants are not added to
                    // the removal list.
                    projectsToRemove.AddRange(project.Subprojects);
                }

                //if it's a top-level project, then remove it from the main project list
                if (project.IsSolution)
                {
                    // A solution is assumed to be top-level, so it is removed from Projects even
                    // if Parent is set.
                    Projects.Remove(project);
                }
                else //else, if it has a parent, remove it from it's subproject list
                if (project.Parent != null)
                {
                    // Projects are removed from their parent solution's list and are not searched
                    // for in Projects.
                    project?.Parent?.Subprojects.Remove(project);
                }
                else //otherwise, it's a top level project without a sln, so remove it
                {
                    Projects.Remove(project);
                }

                //loop the full list of projects to remove...
                for(int i = 0; i < projectsToRemove.Count; i++) {

                    //pull out this project...
                    var projectToRemove = projectsToRemove[i];
                    
                    //then find all open tabs
                    var openTabs = Tabs.Where(x => x.Project != null && x.Project.UUID == projectToRemove.UUID).ToList();

                    //loop all those tabs and cleanup their viewmodels
                    foreach (var item in openTabs)
                    {
                        // A tab is cleaned up and removed even when it reports a running action,
                        // unlike the close-tab command.
                        item.Cleanup();
                        //as well as remove it from the list of open tabs
                        Tabs.Remove(item);
                    }
                }

                //remove any profiles this project has persisted
                await Utilities.RemoveSavedSettings(project);

                //persist any changes we've made
                await SaveProjects();
            }
        }

        //opens the folder path that contains the project file
        private void OpenFolderInExplorer(DotnetProject project)
        {
            //get the files parent path
            if (!string.IsNullOrWhiteSpace(project.FilePath))
            {
                // The blank-path check comes first because Path.GetDirectoryName would return null
                // or throw for a missing path.
                var parentPath = Path.GetDirectoryName(project.FilePath);

                //if the directory exists on disk
                if (Directory.Exists(parentPath))
                {
                    //open it
                    SharedAPIUtilities.OpenFilePathInFileExplorer(parentPath);
                }
            }
        }

        //opens up the consoles project file in the OS
        private void OpenUpProject(DotnetProject project)
        {
            // A missing file is ignored without any message.
            if (!string.IsNullOrWhiteSpace(project.FilePath))
            {
                if(File.Exists(project.FilePath))
                {
                    SharedAPIUtilities.OpenFilePathInFileExplorer(project.FilePath);
                }
            }
        }

        //allows a user to locate a missing project and relink it in the tool
        private async void LocateProjectOnDisk(DotnetProject project)
        {
            //show the project adding prompt
            var files = await FileUtilities.SelectProjectFilesAsync(SharedAPIUtilities.AppWindow, selectMultiple: false);

            //numbers of files
            var fileCount = files.Count();

            //if the user selected a file...
            if (fileCount > 0)
            {
                //get the project path and see if it hasn't already been added to the system
                var fullPath = Path.GetFullPath(files[0]);
                // If any listed project has a null or empty FilePath, Path.GetFullPath throws
                // inside this lambda.
                var alreadyExists = Projects.Where(x => Path.GetFullPath(x.FilePath) == fullPath).FirstOrDefault();

                //if it hasn't been added already, add it
                if (alreadyExists == null)
                {
                    //relink it
                    project.FilePath = files[0];

                    //sort the existing child subparojects
                    project?.Parent?.SortSubprojects();

                    //sort the projects by name and reload them
                    Projects = new ObservableCollection<DotnetProject>(Projects.OrderBy(x => x.Name));

                    //persist the new addtion to the list
                    await SaveProjects();
                }
                else //otherwise, let them know the project was already added
                {
                    await SharedAPIUtilities.ShowErrorMessage("Project already exists!", 
                        "You've already added that project to your list of projects.", "OK");
                }
            }
        }
        #endregion
    }
}
