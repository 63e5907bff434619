/*
 * A form model for a dialog where the user picks one project from a list and types a profile name.
 * The list is fixed at construction because its setter is private. The selection starts on the
 * first project.
 */
using TelleBex.Helpers;
using TelleBex.Models;
using System.Collections.Generic;
using System.Linq;

namespace TelleBex.ViewModels.Dialogs
{
    internal class ChooseProjectAndSetNameDialogViewModel : ChangeNotifier
    {
        private List<DotnetProject> _projects;
        private DotnetProject _selectedProject;
        private string _profileName;

        public ChooseProjectAndSetNameDialogViewModel(List<DotnetProject> projects)
        {
            Projects = projects;
            // With an empty list, FirstOrDefault gives null, so no project is selected. A null
            // list makes FirstOrDefault throw.
            SelectedProject = projects.FirstOrDefault();
            ProfileName = "";
        }

        public List<DotnetProject> Projects
        {
            get
            {
                return _projects;
            }
            private set
            {
                _projects = value;
                NotifyPropertyChanged("Projects");
            }
        }

        public DotnetProject SelectedProject
        {
            get
            {
                return _selectedProject;
            }
            set
            {
                _selectedProject = value;
                NotifyPropertyChanged("SelectedProject");
            }
        }

        public string ProfileName
        {
            get { return _profileName; }
            set 
            { 
                _profileName = value;
                NotifyPropertyChanged("ProfileName");
            }
        }
    }
}
