using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.ViewModels.ProjectTabs;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace TelleBex.ViewModels
{
    /// <summary>
    /// Main view for a project or solution
    /// </summary>
    internal class ViewProjectViewModel : BaseViewModel, IProjectTabItem
    {
        private DotnetProject _project;                // The main project for this view
        private bool _isRunningAction;                 // does this project have a running action?
        private ObservableCollection<IProjectTabItem> _tabs;        // The list of tabs for this project
        private IProjectTabItem _selectedTab;   // The selected tab
        private ICreatedNewProject _createdProjectHandler;

        //Constructor
        public ViewProjectViewModel(IChangeViewModel viewModelChanger, 
            ICreatedNewProject createdProjectHandler, IGetProjectList projectListHandler, DotnetProject project)
            : base(viewModelChanger) 
        {
            //set stuff
            ViewModelChanger = viewModelChanger;

            // Project is set before the tabs are built, because every tab constructor below reads
            // _project.
            Project = project;

            _createdProjectHandler = createdProjectHandler;

            //if this project is a solution...
            if (project.IsSolution)
            {
                //set tabs that only a solution can have
                //the "create project" tab
                //run tool as a solution can actually run a generic tool if only 1 project, horray sdk
                Tabs = new ObservableCollection<IProjectTabItem>()
                {
                    new CreateProjectViewModel(this, _createdProjectHandler, _project),
                    new BuildSolutionViewModel(_project),
                    new PublishSolutionViewModel(_project),
                    new CleanSolutionViewModel(_project),
                    new RunToolViewModel(_project)
                };
            }
            else
            {
                //load normal tabs
                Tabs = new ObservableCollection<IProjectTabItem>()
                {
                    new AddItemViewModel(_project),
                    new BuildViewModel(_project),
                    new RunViewModel(_project),
                    new PublishViewModel(_project),
                    new RestoreViewModel(_project),
                    new CleanViewModel(_project),
                    new RunToolViewModel(_project),
                    new MacOSPackingViewModel(_project),
                    new ProjectProfilesViewModel(_project, projectListHandler)
                };
            }

            //subscribe to events for each tab
            foreach(var item in Tabs)
            {
                // Only tabs that derive from ChangeNotifier can report IsRunningAction changes.
                // Cleanup undoes the same subscription.
                if(item is ChangeNotifier notifier)
                {
                    notifier.PropertyChanged += ViewProjectViewModel_PropertyChanged; 
                }
            }
        }

        //runs when a property changes in one of the tabs
        private void ViewProjectViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //this is the only event we currently care about
            if(e.PropertyName == nameof(IsRunningAction))
            {
                // A child's change is forwarded as this view model's own IsRunningAction, so the
                // home screen sees activity in any inner tab.
                NotifyPropertyChanged(nameof(IsRunningAction));
            }
        }

        /// <summary>
        /// The list of tabs for this project
        /// </summary>
        public ObservableCollection<IProjectTabItem> Tabs
        {
            get => _tabs;
            set
            {
                _tabs = value;
                NotifyPropertyChanged(nameof(Tabs));
            }
        }

        /// <summary>
        /// The selected tab
        /// </summary>
        public IProjectTabItem SelectedTab
        {
            get => _selectedTab;
            set
            {
                _selectedTab = value;

                //intialize the underlying tab model
                _selectedTab?.Initialize();

                NotifyPropertyChanged(nameof(SelectedTab));
            }
        }

        public bool HasInitialized { get; set; }

        public bool IsRunningAction
        {
            get
            {
                //if our view's state isn't running an action
                if(!_isRunningAction)
                {
                    // The own flag overrides the children. When it is false, this is true if any
                    // child tab is busy, which blocks closing the outer tab.
                    return Tabs.Any(x => x.IsRunningAction);
                }

                return true;
            }
            set
            {
                _isRunningAction = value;
                NotifyPropertyChanged(nameof(IsRunningAction));
            }
        }

        //initializes the project's tabs
        public async void Initialize()
        {
            if (!HasInitialized)
            {
                // The flag is set before the await, so a second call during loading does nothing.
                HasInitialized = true;

                //set the selected tab to the first one visible
                SelectedTab = Tabs.Count > 0 ? Tabs[0] : null;

                //lets load its profiles, which auto loads its channels
                await Project.LoadProfiles();
            }
        }
        
        /// <summary>
        /// The project name, used while IProjectTabItem
        /// </summary>
        public string TabName { get => _project.Name; }

        /// <summary>
        /// The project model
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

        /// <summary>
        /// Cleans up a tab
        /// </summary>
        public void Cleanup()
        {
            foreach (var item in Tabs)
            {
                if (item is ChangeNotifier notifier)
                {
                    notifier.PropertyChanged -= ViewProjectViewModel_PropertyChanged;
                }

                // Events are detached before each child's Cleanup, so no IsRunningAction change is
                // forwarded during teardown.
                item.Cleanup();
            }
        }
    }
}
