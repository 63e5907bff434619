/*
 * A form model for a dialog that creates or edits a build profile for one project. It offers
 * configurations read from the parent solution, framework and runtime choices each with a
 * free-text "other" value, and a choice between the default output folder and a custom one. The
 * custom folder is picked with a dialog and stored relative to the project file.
 * HasOutputDirectory combines the custom-folder flag with the path, so both setters notify it.
 */
using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Models;
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace TelleBex.ViewModels.Dialogs
{
    internal class CreateEditProfileDialogViewModel : ChangeNotifier
    {
        private DotnetProject _project;
        private SolutionConfigPlatforms _configurations;
        private string _profileName;
        private string _profileConfiguration;
        private FrameworkOptions _profileFramework;
        private string _profileOtherFramework;
        private RuntimeOptions _profileRuntime;
        private string _profileOtherRuntime;
        private bool _usesDefaultOutputDirectory;
        private bool _usesOtherOutputDirectory;
        private string _outputDirectory;

        public CreateEditProfileDialogViewModel(DotnetProject project)
        {
            _project = project;
            // A project with no parent solution gets an empty SolutionConfigPlatforms, so it
            // offers no solution configurations.
            Configurations = project.Parent != null ? DotnetProject.GetConfigurationsInSolution(project.Parent) : new SolutionConfigPlatforms();
            ProfileConfiguration = Configurations.DefaultConfig;

            // When the solution names no default configuration but lists some, the first one
            // listed is used. With none listed, the value stays as DefaultConfig returned it.
            if (string.IsNullOrWhiteSpace(ProfileConfiguration) && Configurations.Configs.Count > 0)
            {
                ProfileConfiguration = Configurations.Configs.First();
            }

            ProfileName = "";
            ProfileOtherFramework = "";
            ProfileOtherRuntime = "";
            // New profiles start on these enum choices and on the default output folder.
            ProfileFramework = FrameworkOptions.NetCoreApp3dot0;
            ProfileRuntime = RuntimeOptions.WinX64;
            UsesDefaultOutputDirectory = true;
            OutputDirectory = "";
        }

        public SolutionConfigPlatforms Configurations
        {
            get { return _configurations; }
            set 
            { 
                _configurations = value;
                NotifyPropertyChanged("Configurations");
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

        public string ProfileConfiguration
        {
            get { return _profileConfiguration; }
            set 
            { 
                _profileConfiguration = value;
                NotifyPropertyChanged("ProfileConfiguration");
            }
        }

        public FrameworkOptions ProfileFramework
        {
            get { return _profileFramework; }
            set 
            { 
                _profileFramework = value;
                NotifyPropertyChanged("ProfileFramework");
            }
        }

        public RuntimeOptions ProfileRuntime
        {
            get { return _profileRuntime; }
            set 
            { 
                _profileRuntime = value;
                NotifyPropertyChanged("ProfileRuntime");
            }
        }

        public string ProfileOtherFramework
        {
            get { return _profileOtherFramework; }
            set 
            { 
                _profileOtherFramework = value;
                NotifyPropertyChanged("ProfileOtherFramework");
            }
        }

        public string ProfileOtherRuntime
        {
            get { return _profileOtherRuntime; }
            set 
            { 
                _profileOtherRuntime = value;
                NotifyPropertyChanged("ProfileOtherRuntime");
            }
        }

        public bool UsesDefaultOutputDirectory
        {
            get { return _usesDefaultOutputDirectory; }
            set 
            { 
                _usesDefaultOutputDirectory = value;
                NotifyPropertyChanged("UsesDefaultOutputDirectory");
            }
        }

        public bool UsesOtherOutputDirectory
        {
            get { return _usesOtherOutputDirectory; }
            set 
            {
                _usesOtherOutputDirectory = value;
                NotifyPropertyChanged("UsesOtherOutputDirectory");
                // HasOutputDirectory reads this flag, so its binding is refreshed with it.
                NotifyPropertyChanged("HasOutputDirectory");
            }
        }

        public string OutputDirectory
        {
            get { return _outputDirectory; }
            set 
            { 
                // Null is stored as an empty string, so the text never holds null after a set.
                _outputDirectory = value ?? "";
                NotifyPropertyChanged("OutputDirectory");
                NotifyPropertyChanged("HasOutputDirectory");
            }
        }

        public bool HasOutputDirectory
        {
            get
            {
                // This needs both a non-blank path and the custom-folder flag. For example, a path
                // of "bin/x" with UsesOtherOutputDirectory false gives false.
                return !string.IsNullOrWhiteSpace(_outputDirectory) && UsesOtherOutputDirectory;
            }
        }

        public ICommand ChooseOutputDirectory
        {
            get
            {
                return new RelayCommand(ShowFolderPickerForOutputDirectory);
            }
        }

        private async void ShowFolderPickerForOutputDirectory()
        {
            // With a parent solution, the picker starts in the solution file's folder, with a
            // trailing separator added. Without one, the start path is empty.
            string basePath = _project?.Parent == null ? "" : Path.GetDirectoryName(_project.Parent.FilePath) + Path.DirectorySeparatorChar;
            // The third argument is true exactly when the project has no parent solution.
            string foundPath = await FileUtilities.SelectFolder(SharedAPIUtilities.AppWindow, basePath, _project?.Parent == null, Environment.SpecialFolder.Personal);

            // The chosen absolute folder is stored relative to the project file's path, through
            // Utilities.MakeRelativePath. Before that, the value is first set to an empty string.
            if (!string.IsNullOrWhiteSpace(foundPath))
            {
                OutputDirectory = "";
                OutputDirectory = Utilities.MakeRelativePath(_project.FilePath, foundPath);
            }
        }
    }
}
