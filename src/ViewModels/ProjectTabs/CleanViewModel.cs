/*
 * Edits and runs the clean options of one project, profile by profile. Setting
 * SelectedProfileIndex first puts the options shown for the profile being left into
 * _settingsCache. LoadSavedCleanSettings then fills CleanOptions for the new profile from the
 * cache, from the profile's JSON file, or with the defaults, always through ShowOptions.
 * Initialize has to run before the tab is used: it shows the defaults once and selects the first
 * profile. The clean commands read CleanOptions directly. SaveCleanSettingsToDisk writes the shown
 * options to the profile's file and to the cache together, so the two agree afterwards.
 */
using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.Models.Commands;
using TelleBex.Models.SavedSettings;
using TelleBex.Models.TemplateOptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows.Input;

namespace TelleBex.ViewModels.ProjectTabs
{
    /// <summary>
    /// Clean tab for a single project, in the Build tab's pattern: edits options per profile,
    /// keeps edited settings in a cache keyed by profile UUID, and writes them to disk only when
    /// saved.
    /// </summary>
    internal class CleanViewModel : BaseProjectTabViewModel, IProjectTabItem
    {
        #region Project Data

        private DotnetProject _project;
        public DotnetProject Project
        {
            get => _project;
            set
            {
                _project = value;

                NotifyPropertyChanged(nameof(Project));
            }
        }

        #endregion

        #region Form Data

        /// <summary>
        /// Starts at -1, meaning no profile. When Initialize later sets 0, the setter sees a change
        /// and loads that profile's settings.
        /// </summary>
        private int _selectedProfileIndex;

        public CleanViewModel(DotnetProject project)
        {
            _selectedProfileIndex = -1;
            
            Project = project;
            IsRunningAction = false;

            // One entry per profile UUID. It holds the values left on screen when switching away,
            // values read from disk and values just saved. Its entries live as long as this tab
            // object does.
            _settingsCache = new Dictionary<Guid, SavedCleanSettings>();
        }
        
        private List<DotnetTemplateOption> _cleanOptions;
        /// <summary>
        /// The options on screen. They are always replaced as a whole by ShowOptions, which builds
        /// them with Utilities.GetCleanSettings from saved options or from none.
        /// </summary>
        public List<DotnetTemplateOption> CleanOptions
        {
            get => _cleanOptions;

            set
            {
                _cleanOptions = value;

                NotifyPropertyChanged(nameof(CleanOptions));
            }
        }

        public int SelectedProfileIndex
        {
            get => _selectedProfileIndex;

            set
            {
                // Read before the field is overwritten. The cache step below needs the profile
                // that is being left, not the new one.
                int previousIndex = _selectedProfileIndex;

                _selectedProfileIndex = value;

                NotifyPropertyChanged(nameof(SelectedProfileIndex));

                // Setting the same index again only raises the notifications. Nothing is cached
                // and nothing is reloaded.
                if (previousIndex != value)
                // keep the settings for each profile, so that the user can still backtrack w/o losing anything.
                {
                    // The profile left keeps its shown values, saved or not, for when it is chosen
                    // again.
                    if (previousIndex >= 0 && previousIndex < Project.Profiles.Count)
                    {
                        // Stores the options shown for the profile being left, under that
                        // profile's UUID. The UUID of the loaded settings is kept, or a new one is
                        // made when none was loaded. Example: going from index 0 to 1 caches
                        // profile 0's on-screen options, and picking 0 again later restores them
                        // from the cache.
                        _settingsCache[Project.Profiles[previousIndex].UUID] = new SavedCleanSettings { CleanOptions = CleanOptions, UUID = _currentSavedSettings?.UUID ?? Guid.NewGuid() };
                    }

                    // CurrentProfile already reads the new index here. It is null for -1 or for an
                    // index past the end, and that shows the defaults.
                    LoadSavedCleanSettings(CurrentProfile);
                }

                // CanSaveProfile depends on the index, so it is announced on every set, changed or
                // not.
                NotifyPropertyChanged(nameof(CanSaveProfile));
            }
        }

        /// <summary>
        /// Null for -1, and also for an index that is no longer valid after the profile list has
        /// shrunk.
        /// </summary>
        private ProjectProfile CurrentProfile => (SelectedProfileIndex >= 0 && SelectedProfileIndex < Project.Profiles.Count) ? Project.Profiles[SelectedProfileIndex] : null;
        /// <summary>
        /// Saving needs a selected profile and no command running.
        /// </summary>
        public bool CanSaveProfile => SelectedProfileIndex >= 0 && !IsRunningAction;

        public ICommand PerformClean => new RelayCommand(ExecuteCleanAction);
        public ICommand PerformAllProfileClean => new RelayCommand(CleanAllProfiles);
        public ICommand SaveCleanSettings => new RelayCommand(SaveCleanSettingsToDisk);

        #endregion

        /// <summary>
        /// Set on the first Initialize call so that the defaults are shown only once.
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

                NotifyPropertyChanged(nameof(CanSaveProfile));
            }
        }

        /// <summary>
        /// Can be called each time the tab is shown. The defaults appear only on the first call,
        /// and a profile is chosen only while none is selected.
        /// </summary>
        public void Initialize()
        {
            if (!HasInitialized)
            {
                HasInitialized = true;

                ShowOptions(null);
            }

            if (SelectedProfileIndex == -1 && Project.Profiles.Count > 0)
            {
                SelectedProfileIndex = 0;
            }
        }

        public string TabName => "Clean";
        public void Cleanup()
        {
        }

        /// <summary>
        /// Runs with the selected profile, or none when the index is -1 or past the end of the
        /// list; it uses the on-screen values, saved or not.
        /// </summary>
        private async void ExecuteCleanAction()
        {
            // Disables saving for the length of the command.
            IsRunningAction = true;

            await CommandRunner.RunDotnetCommand(
                new CleanCmd()
                {
                    Profile = CurrentProfile,
                    Options = CleanOptions,
                    FilePath = Project.FilePath,
                });

            IsRunningAction = false;
        }

        /// <summary>
        /// The selected profile cleans with the unsaved on-screen values; every other profile uses
        /// its file on disk or the defaults, never the in-memory cache. With no profiles it falls
        /// back to a single clean.
        /// </summary>
        private async void CleanAllProfiles()
        {
            // With no profiles, the else branch runs a single clean with a null profile.
            if (Project.Profiles.Count > 0)
            {
                IsRunningAction = true;
                                
                foreach (ProjectProfile profile in Project.Profiles)
                {
                    CommandRunner.CommandDisplayer?.ShowCommandOutput($"Cleaning {profile.Name}", ConsoleOutputType.Message);

                    // Path of this profile's saved settings file, which is read only when this
                    // profile is not the selected one.
                    string cleanSettingsPath = Utilities.GetCleanSettingsSaveLocation(profile);

                    // The defaults. They stay in use when the file is missing or its JSON reads as
                    // null.
                    List<DotnetTemplateOption> options = Utilities.GetCleanSettings();

                    // Compared by UUID. With no profile selected the comparison is against null,
                    // so every profile reads from disk.
                    if (profile.UUID == CurrentProfile?.UUID)
                    {
                        options = CleanOptions;
                    }
                    else
                    {
                        if (File.Exists(cleanSettingsPath))
                        {
                            using (var fs = File.OpenRead(cleanSettingsPath))
                            {
                                // Read for each profile in turn; the settings file is closed
                                // before the clean command starts.
                                var cleanSettingsInfo = await JsonSerializer.DeserializeAsync<SavedCleanSettings>(fs, Utilities.GetDotnetOptionSerializerOptions());

                                if (cleanSettingsInfo != null)
                                {
                                    options = Utilities.GetCleanSettings(cleanSettingsInfo.CleanOptions);
                                }
                            }
                        }
                    }

                    // Awaited before the next profile starts, so the cleans run one at a time in
                    // list order.
                    await CommandRunner.RunDotnetCommand(
                        new CleanCmd()
                        {
                            Profile = profile,
                            Options = options,
                            FilePath = Project.FilePath,
                        });
                }

                IsRunningAction = false;
            }
            else
            {
                // With no profiles, this runs a clean with a null profile and the on-screen
                // options.
                ExecuteCleanAction();
            }
        }

        private async void SaveCleanSettingsToDisk()
        {
            // Without a selected profile nothing is written.
            if (CurrentProfile != null)
            {
                string fileName = Utilities.GetCleanSettingsSaveLocation(CurrentProfile);

                SavedCleanSettings settingsSave = new SavedCleanSettings()
                {
                    CleanOptions = CleanOptions,
                };

                // Keeps the UUID of the settings that were loaded or saved last. A first save
                // leaves UUID as SavedCleanSettings sets it.
                if (_currentSavedSettings != null)
                {
                    settingsSave.UUID = _currentSavedSettings.UUID;
                }

                // The cache is updated before the file is written, so switching profiles during
                // the write still brings these values back.
                _currentSavedSettings = settingsSave;
                _settingsCache[CurrentProfile.UUID] = settingsSave;

                // File.Create replaces any earlier file at this path.
                using (FileStream fs = File.Create(fileName))
                {
                    await JsonSerializer.SerializeAsync(fs, settingsSave, Utilities.GetDotnetOptionSerializerOptions());
                }
            }
        }

        private SavedCleanSettings _currentSavedSettings;
        private Dictionary<Guid, SavedCleanSettings> _settingsCache;

        /// <summary>
        /// Looks in the cache first, then in the profile's file, and falls back to the defaults.
        /// The file read is asynchronous, so the user can switch profiles before it ends.
        /// </summary>
        private async void LoadSavedCleanSettings(ProjectProfile profile)
        {
            bool foundFile = false;

            if (profile != null)
            {
                // A cache hit skips the disk, so unsaved values left on screen win over the file.
                if (_settingsCache.ContainsKey(profile.UUID))
                {
                    _currentSavedSettings = _settingsCache[profile.UUID];

                    ShowOptions(_settingsCache[profile.UUID]);

                    foundFile = true;
                }
                else
                {
                    string fileToCheck = Utilities.GetCleanSettingsSaveLocation(profile);

                    if (File.Exists(fileToCheck))
                    {
                        using (FileStream fs = File.OpenRead(fileToCheck))
                        {
                            // A file whose JSON reads as null gives null settings here, and
                            // ShowOptions then shows the defaults.
                            SavedCleanSettings settings = await JsonSerializer.DeserializeAsync<SavedCleanSettings>(fs, Utilities.GetDotnetOptionSerializerOptions());

                            // A profile chosen while the file was read keeps the form; these
                            // values wait in the cache.
                            if (profile.UUID != CurrentProfile?.UUID)
                            {
                                _settingsCache[profile.UUID] = settings;
                                // Returning leaves the form and _currentSavedSettings to the load
                                // started by the newer selection.
                                return;
                            }

                            _currentSavedSettings = settings;

                            _settingsCache[profile.UUID] = _currentSavedSettings;

                            ShowOptions(_currentSavedSettings);

                            foundFile = true;
                        }
                    }
                }
            }
            
            // Reached with no profile, or with no cache entry and no file. The defaults are shown
            // and no saved settings are kept, so the next save starts with a new settings object.
            if (!foundFile)
            {
                ShowOptions(null);

                _currentSavedSettings = null;
            }
        }

        private void ShowOptions(SavedCleanSettings settings = null)
        {
            List<DotnetTemplateOption> options = settings?.CleanOptions;

            // With null options GetCleanSettings gives the defaults.
            CleanOptions = Utilities.GetCleanSettings(options);
        }
    }
}
