/*
 * View model for a single project's build tab. It holds a form of build options, extra MSBuild
 * parameters and a dotnet msbuild switch for the profile at SelectedProfileIndex. Changing the
 * index stores the form of the profile being left in a cache keyed by profile UUID. It then loads
 * the new profile's values from that cache, else from its saved settings file, else from defaults.
 * Commands build with the form as shown, build every profile, or write the form to the current
 * profile's settings file. Initialize fills the options on its first call and selects the first
 * profile when none is chosen.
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
    internal class BuildViewModel : BaseProjectTabViewModel, IProjectTabItem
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
        /// -1 means no profile is chosen, so CurrentProfile is null.
        /// </summary>
        private int _selectedProfileIndex;

        public BuildViewModel(DotnetProject project)
        {
            _selectedProfileIndex = -1;
            
            Project = project;
            IsRunningAction = false;

            // Holds per-profile form values, unsaved edits included, for as long as this view
            // model lives. Entries are written on profile switches, saves and file loads.
            _settingsCache = new Dictionary<Guid, SavedBuildSettings>();
        }
        
        private List<DotnetTemplateOption> _buildOptions;
        public List<DotnetTemplateOption> BuildOptions
        {
            get => _buildOptions;

            set
            {
                _buildOptions = value;

                NotifyPropertyChanged(nameof(BuildOptions));
            }
        }

        public int SelectedProfileIndex
        {
            get => _selectedProfileIndex;

            set
            {
                // The previous index is read before assigning so that the form still showing that
                // profile's values can be cached under it. Setting the same index again notifies
                // but neither caches nor reloads.
                int previousIndex = _selectedProfileIndex;

                _selectedProfileIndex = value;

                NotifyPropertyChanged(nameof(SelectedProfileIndex));

                if (previousIndex != value)
                // keep the settings for each profile, so that the user can still backtrack w/o losing anything.
                {
                    // The profile left keeps its shown values, saved or not, for when it is chosen
                    // again.
                    if (previousIndex >= 0 && previousIndex < Project.Profiles.Count)
                    {
                        // The cached entry holds the current BuildOptions list object itself. Its
                        // UUID comes from the settings last loaded or saved, or from a new Guid
                        // when there are none.
                        _settingsCache[Project.Profiles[previousIndex].UUID] = new SavedBuildSettings { BuildOptions = BuildOptions, MSBuildOptions = ExtraMSBuildOptions, UseDotnetMSBuild = UseDotnetMSBuild, UUID = _currentSavedSettings?.UUID ?? Guid.NewGuid() };
                    }

                    // LoadSavedBuildSettings is async void, so when a file has to be read, the
                    // form updates after this setter has returned.
                    LoadSavedBuildSettings(CurrentProfile);
                }

                // CanSaveProfile depends on the index, so it is raised on every set.
                NotifyPropertyChanged(nameof(CanSaveProfile));
            }
        }

        private bool _useDotnetMSBuild;
        public bool UseDotnetMSBuild
        {
            get => _useDotnetMSBuild;

            set
            {
                _useDotnetMSBuild = value;

                NotifyPropertyChanged(nameof(UseDotnetMSBuild));
            }
        }

        private string _extraMSBuildOptions;
        public string ExtraMSBuildOptions 
        {
            get => _extraMSBuildOptions;
            set {
                _extraMSBuildOptions = value;

                NotifyPropertyChanged(nameof(ExtraMSBuildOptions));
            }
        }

        /// <summary>
        /// Null for -1 or any out-of-range index. Example: index 2 with two profiles gives null.
        /// </summary>
        private ProjectProfile CurrentProfile => (SelectedProfileIndex >= 0 && SelectedProfileIndex < Project.Profiles.Count) ? Project.Profiles[SelectedProfileIndex] : null;
        /// <summary>
        /// Saving needs a chosen index and no running action. Both setters raise this property's
        /// change notice.
        /// </summary>
        public bool CanSaveProfile => SelectedProfileIndex >= 0 && !IsRunningAction;

        /// <summary>
        /// Each read of these properties creates a new RelayCommand.
        /// </summary>
        public ICommand PerformBuild => new RelayCommand(ExecuteBuildAction);
        public ICommand PerformAllProfileBuild => new RelayCommand(BuildAllProfiles);
        public ICommand SaveBuildSettings => new RelayCommand(SaveBuildSettingsToDisk);

        #endregion

        public bool HasInitialized { get; set; }

        private bool _isRunningAction;
        public bool IsRunningAction
        { 
            get => _isRunningAction;
            set
            {
                _isRunningAction = value;
                NotifyPropertyChanged(nameof(IsRunningAction));

                // CanSaveProfile depends on this flag, so its change notice follows.
                NotifyPropertyChanged(nameof(CanSaveProfile));
            }
        }

        /// <summary>
        /// The first call shows the default options. Every call then selects index 0 when nothing
        /// is chosen and profiles exist. Example: with profiles [Debug, Release], defaults appear
        /// first, then the setter loads Debug's cached or saved values over them.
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

        public string TabName => "Build";
        public void Cleanup()
        {
        }

        /// <summary>
        /// Runs with the selected profile, or none when the index is -1 or past the end of the
        /// list; it uses the on-screen values, saved or not.
        /// </summary>
        private async void ExecuteBuildAction()
        {
            IsRunningAction = true;

            await CommandRunner.RunDotnetCommand(
                new BuildCmd()
                {
                    Profile = CurrentProfile,
                    Options = BuildOptions,
                    MSBuildParams = ExtraMSBuildOptions,
                    FilePath = Project.FilePath,

                    UseDotnetMSBuild = UseDotnetMSBuild
                });

            IsRunningAction = false;
        }

        /// <summary>
        /// Profiles are built one after another, in list order, each announced through
        /// CommandDisplayer when one is set. The current profile uses the on-screen values. The
        /// others use their settings file or the defaults; _settingsCache is not consulted for
        /// them.
        /// </summary>
        private async void BuildAllProfiles()
        {
            if (Project.Profiles.Count > 0)
            {
                IsRunningAction = true;
                                
                foreach (ProjectProfile profile in Project.Profiles)
                {
                    CommandRunner.CommandDisplayer?.ShowCommandOutput($"Building {profile.Name}", ConsoleOutputType.Message);

                    string buildSettingsPath = Utilities.GetBuildSettingsSaveLocation(profile);
                    string msBuildParams = "";
                    bool useDotnetMSBuild = false;

                    List<DotnetTemplateOption> options = Utilities.GetBuildSettings();

                    // The match is by UUID, so the current profile's unsaved edits are the ones
                    // built for it.
                    if (profile.UUID == CurrentProfile?.UUID)
                    {
                        msBuildParams = ExtraMSBuildOptions;
                        options = BuildOptions;
                        useDotnetMSBuild = UseDotnetMSBuild;
                    }
                    else
                    {
                        if (File.Exists(buildSettingsPath))
                        {
                            using (var fs = File.OpenRead(buildSettingsPath))
                            {
                                var buildSettingsInfo = await JsonSerializer.DeserializeAsync<SavedBuildSettings>(fs, Utilities.GetDotnetOptionSerializerOptions());

                                // A file holding JSON null leaves the defaults set above.
                                if (buildSettingsInfo != null)
                                {
                                    msBuildParams = buildSettingsInfo.MSBuildOptions;
                                    options = Utilities.GetBuildSettings(buildSettingsInfo.BuildOptions);
                                    useDotnetMSBuild = buildSettingsInfo.UseDotnetMSBuild;
                                }
                            }
                        }
                    }

                    await CommandRunner.RunDotnetCommand(
                        new BuildCmd()
                        {
                            Profile = profile,
                            Options = options,
                            MSBuildParams = msBuildParams,
                            FilePath = Project.FilePath,

                            UseDotnetMSBuild = useDotnetMSBuild
                        });
                }

                IsRunningAction = false;
            }
            else
            {
                // With no profiles, this falls back to one build with a null profile. That method
                // sets and clears IsRunningAction itself.
                ExecuteBuildAction();
            }
        }

        /// <summary>
        /// Does nothing when no profile is chosen. It keeps the UUID of the settings last loaded or
        /// saved. It updates _currentSavedSettings and the cache before the write, so switching
        /// profiles during the write still brings these values back. File.Create replaces any
        /// existing file.
        /// </summary>
        private async void SaveBuildSettingsToDisk()
        {
            if (CurrentProfile != null)
            {
                string fileName = Utilities.GetBuildSettingsSaveLocation(CurrentProfile);

                SavedBuildSettings settingsSave = new SavedBuildSettings()
                {
                    BuildOptions = BuildOptions,
                    MSBuildOptions = ExtraMSBuildOptions,
                    UseDotnetMSBuild = UseDotnetMSBuild,
                };

                if (_currentSavedSettings != null)
                {
                    settingsSave.UUID = _currentSavedSettings.UUID;
                }

                _currentSavedSettings = settingsSave;
                _settingsCache[CurrentProfile.UUID] = settingsSave;

                using (FileStream fs = File.Create(fileName))
                {
                    await JsonSerializer.SerializeAsync(fs, settingsSave, Utilities.GetDotnetOptionSerializerOptions());
                }
            }
        }

        /// <summary>
        /// The settings last loaded or saved for the current profile, or null while defaults are
        /// shown. Its UUID is reused by the cache and by saves.
        /// </summary>
        private SavedBuildSettings _currentSavedSettings;
        private Dictionary<Guid, SavedBuildSettings> _settingsCache;

        /// <summary>
        /// Lookup order is the cache first, then the profile's settings file, then defaults. A null
        /// profile goes straight to defaults.
        /// </summary>
        private async void LoadSavedBuildSettings(ProjectProfile profile)
        {
            bool foundFile = false;

            if (profile != null)
            {
                // Checking the cache first lets a profile chosen again show its unsaved edits
                // instead of the file contents.
                if (_settingsCache.ContainsKey(profile.UUID))
                {
                    _currentSavedSettings = _settingsCache[profile.UUID];

                    ExtraMSBuildOptions = _settingsCache[profile.UUID].MSBuildOptions;
                    UseDotnetMSBuild = _settingsCache[profile.UUID].UseDotnetMSBuild;

                    ShowOptions(_settingsCache[profile.UUID]);

                    foundFile = true;
                }
                else
                {
                    string fileToCheck = Utilities.GetBuildSettingsSaveLocation(profile);

                    if (File.Exists(fileToCheck))
                    {
                        using (FileStream fs = File.OpenRead(fileToCheck))
                        {
                            SavedBuildSettings settings = await JsonSerializer.DeserializeAsync<SavedBuildSettings>(fs, Utilities.GetDotnetOptionSerializerOptions());

                            // A profile chosen while the file was read keeps the form; these
                            // values wait in the cache.
                            if (profile.UUID != CurrentProfile?.UUID)
                            {
                                _settingsCache[profile.UUID] = settings;
                                return;
                            }

                            _currentSavedSettings = settings;
                            ExtraMSBuildOptions = _currentSavedSettings.MSBuildOptions;
                            UseDotnetMSBuild = _currentSavedSettings.UseDotnetMSBuild;

                            _settingsCache[profile.UUID] = _currentSavedSettings;

                            ShowOptions(_currentSavedSettings);

                            foundFile = true;
                        }
                    }
                }
            }
            
            // Reached for a null profile, a missing file, or a profile with no cache entry and no
            // file. The form then shows the GetBuildSettings defaults, empty parameters and the
            // switch off.
            if (!foundFile)
            {
                ShowOptions(null);

                _currentSavedSettings = null;

                ExtraMSBuildOptions = "";
                UseDotnetMSBuild = false;
            }
        }

        /// <summary>
        /// Passing null, or settings without options, yields the default option list. BuildOptions
        /// is replaced, which raises its change notice.
        /// </summary>
        private void ShowOptions(SavedBuildSettings settings = null)
        {
            List<DotnetTemplateOption> options = settings?.BuildOptions;

            BuildOptions = Utilities.GetBuildSettings(options);
        }
    }
}
