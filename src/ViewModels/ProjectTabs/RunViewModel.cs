/*
 * Backs the Run tab of a project. It lets the user pick a profile, edit run options and extra
 * application arguments, run the project with the dotnet command runner, and save these settings
 * to disk for each profile. Selecting a different profile index loads that profile's saved
 * settings, first from an in-memory cache keyed by profile UUID and otherwise from its settings
 * file. Without saved settings it shows defaults. Initialize must run before use: it fills default
 * options on the first call and selects the first profile when none is selected. IsRunningAction
 * blocks saving while a run is in progress.
 */
using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.Models.Commands;
using TelleBex.Models.SavedSettings;
using TelleBex.Models.TemplateOptions;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TelleBex.ViewModels.ProjectTabs
{ 
    internal class RunViewModel : BaseProjectTabViewModel, IProjectTabItem
    {
        private DotnetProject _project;

        private int _selectedProfileIndex;
        private List<DotnetTemplateOption> _runOptions;
        private string _applicationArguments;
        private bool _isRunningAction;

        /// Stores the current saved settings so that we can overwrite the same file
        private SavedRunSettings _currentSavedSettings;

        /// Caches the settings by Guid
        private Dictionary<System.Guid, SavedRunSettings> _settingsCache;

        public RunViewModel(DotnetProject project)
        {
            // -1 means no profile is selected. Initialize later moves it to 0 when the project has
            // profiles.
            _selectedProfileIndex = -1;

            Project = project;
            IsRunningAction = false;

            _settingsCache = new Dictionary<System.Guid, SavedRunSettings>();
        }

        public List<DotnetTemplateOption> RunOptions
        {
            get { return _runOptions; }
            set 
            { 
                _runOptions = value;
                NotifyPropertyChanged("RunOptions");
            }
        }

        public int SelectedProfileIndex
        {
            get { return _selectedProfileIndex; }
            set 
            {
                // The old value is kept so that setting the same index again does not reload the
                // settings.
                int oldIndex = _selectedProfileIndex;
                _selectedProfileIndex = value;
                NotifyPropertyChanged("SelectedProfileIndex");

                // Load the saved run settings for this profile
                if (oldIndex != value)
                {
                    // LoadSavedRunSettings is async void, so the form may fill in after this
                    // setter has returned.
                    LoadSavedRunSettings(CurrentProfile);
                }

                NotifyPropertyChanged("CanSaveProfile");
            }
        }

        public string ApplicationArguments
        {
            get { return _applicationArguments; }
            set 
            { 
                _applicationArguments = value;
                NotifyPropertyChanged("ApplicationArguments");
            }
        }

        private ProjectProfile CurrentProfile
        {
            get 
            {
                // An index outside the range of the project's profiles gives null. For example,
                // index 2 with two profiles gives null.
                if (SelectedProfileIndex >= 0 && SelectedProfileIndex < Project.Profiles.Count)
                {
                    return Project.Profiles[SelectedProfileIndex];
                }

                return null;
            }
        }

        public bool CanSaveProfile
        {
            get
            {
                // Saving also needs a selection and no run in progress. The IsRunningAction setter
                // notifies this value for that reason.
                return SelectedProfileIndex >= 0 && !IsRunningAction;
            }
        }

        public ICommand PerformRun
        {
            get
            {
                return new RelayCommand(ExecuteRunAction);
            }
        }

        public ICommand SaveRunSettings
        {
            get 
            { 
                return new RelayCommand(SaveRunSettingsToDisk); 
            }
        }

        public bool HasInitialized
        {
            get;
            set;
        }

        public bool IsRunningAction
        {
            get { return _isRunningAction; }
            set 
            { 
                _isRunningAction = value;
                NotifyPropertyChanged("IsRunningAction");
                NotifyPropertyChanged("CanSaveProfile");
            }
        }

        public void Initialize()
        {
            // The defaults are filled only on the first call. Later calls just check the selection
            // again.
            if (!HasInitialized)
            {
                HasInitialized = true;
                ShowOptions(null);
            }

            // Selecting index 0 goes through the setter, which loads the saved settings for that
            // profile.
            if (SelectedProfileIndex == -1 && Project.Profiles.Count > 0)
            {
                SelectedProfileIndex = 0;
            }
        }

        public string TabName
        {
            get { return "Run"; }
        }

        public DotnetProject Project
        {
            get
            {
                return _project;
            }
            set
            {
                _project = value;
                NotifyPropertyChanged("Project");
            }
        }

        public void Cleanup()
        {
        }

        private async void ExecuteRunAction()
        {
            // While the run is awaited, CanSaveProfile is false. The flag clears when the command
            // task completes.
            IsRunningAction = true;
            await CommandRunner.RunDotnetCommand(new RunCmd
            {
                Profile = CurrentProfile,
                Options = RunOptions,
                AdditionalApplicationArguments = ApplicationArguments,
                FilePath = Project.FilePath
            });
            IsRunningAction = false;
        }

        /// Saves the Run settings to disk along with the arguments.
        /// This will overwrite the file on disk if one exists.
        private async void SaveRunSettingsToDisk()
        {
            // Does nothing when no profile is selected or the index is out of range.
            if (CurrentProfile != null)
            {
                string fileLocation = Utilities.GetRunSettingsSaveLocation(CurrentProfile);
                var settings = new SavedRunSettings() { RunOptions = RunOptions, ApplicationArguments = ApplicationArguments };

                // Keeps the UUID of the settings already loaded, so rewriting the file does not
                // change it.
                if (_currentSavedSettings != null)
                {
                    settings.UUID = _currentSavedSettings.UUID;
                }

                _currentSavedSettings = settings;
                // The cache is updated as well, so switching back to this profile reuses these
                // values without reading the file.
                _settingsCache[CurrentProfile.UUID] = settings;

                // File.Create truncates an existing file, so the new JSON fully replaces the old
                // content.
                using (var fs = File.Create(fileLocation))
                {
                    await JsonSerializer.SerializeAsync(fs, settings, Utilities.GetDotnetOptionSerializerOptions());
                }
            }
        }

        private async void LoadSavedRunSettings(ProjectProfile profile)
        {
            bool isLoadingSaved = false;

            if (profile != null)
            {
                // Check the cache first
                if (_settingsCache.ContainsKey(profile.UUID))
                {
                    // A cache hit completes synchronously, so the profile is still the current one
                    // and the form can be filled at once.
                    _currentSavedSettings = _settingsCache[profile.UUID];
                    ApplicationArguments = _settingsCache[profile.UUID].ApplicationArguments;
                    ShowOptions(_settingsCache[profile.UUID]);
                    isLoadingSaved = true;
                }
                else
                {
                    // Only read when this profile's settings are not cached.
                    string fileLocation = Utilities.GetRunSettingsSaveLocation(profile);

                    if (File.Exists(fileLocation))
                    {
                        using (var fs = File.OpenRead(fileLocation))
                        {
                            // The await lets the user change the selected profile before the read
                            // completes. The check below handles that case.
                            var savedConfigs = await JsonSerializer.DeserializeAsync<SavedRunSettings>(fs, Utilities.GetDotnetOptionSerializerOptions());

                            // A profile chosen while the file was read keeps the form; these
                            // values wait in the cache.
                            if (profile.UUID != CurrentProfile?.UUID)
                            {
                                _settingsCache[profile.UUID] = savedConfigs;
                                return;
                            }
                            // The loaded values are shown and cached, so later selections of this
                            // profile skip the disk.
                            _currentSavedSettings = savedConfigs;
                            ApplicationArguments = _currentSavedSettings.ApplicationArguments;
                            _settingsCache[profile.UUID] = _currentSavedSettings;
                            ShowOptions(_currentSavedSettings);
                            isLoadingSaved = true;
                        }
                    }
                }
            }

            // Reached when no profile is selected, or when no file exists for the profile. The
            // form then goes back to default options with empty arguments and no current saved
            // settings.
            if (!isLoadingSaved)
            {
                ShowOptions(null);
                _currentSavedSettings = null;
                ApplicationArguments = "";
            }
        }

        private void ShowOptions(SavedRunSettings settings)
        {
            // A null settings object passes null to Utilities.GetRunSettings. That is how the
            // default option list is requested.
            List<DotnetTemplateOption> options = settings?.RunOptions;
            RunOptions = Utilities.GetRunSettings(options);
        }
    }
}
