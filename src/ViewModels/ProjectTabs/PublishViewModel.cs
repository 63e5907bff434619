/*
 * Edits and runs dotnet publish for one project, one profile at a time. Choosing a profile through
 * SelectedProfileIndex first stores the form of the profile being left in an in-memory cache keyed
 * by profile UUID. It then refills the form from that cache, from the profile's settings file, or
 * from a fresh option list, in that order. Saving writes the form to the selected profile's file
 * and to the cache. A single publish reads only the form, while the all-profiles run uses the form
 * for the selected profile and each other profile's file. Initialize fills the form on its first
 * call and selects the first profile when none is chosen.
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
    /// Publish tab for a single project, in the Build tab's pattern: edits options per profile,
    /// keeps edited settings in a cache keyed by profile UUID, and writes them to disk only when
    /// saved.
    /// </summary>
    internal class PublishViewModel : BaseProjectTabViewModel, IProjectTabItem
    {
        #region Project Data

        private DotnetProject _project;
        /// <summary>
        /// Profiles of this project are what SelectedProfileIndex indexes; its FilePath is the
        /// target of every publish command.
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

        #endregion

        #region Form Data

        /// <summary>
        /// -1 means no profile is chosen; any value outside 0 to Profiles.Count - 1 makes
        /// CurrentProfile null.
        /// </summary>
        private int _selectedProfileIndex;

        public PublishViewModel(DotnetProject project)
        {
            // Set on the field, not the property, so construction starts no snapshot and no
            // settings load.
            _selectedProfileIndex = -1;
            
            Project = project;
            IsRunningAction = false;

            _settingsCache = new Dictionary<Guid, SavedPublishSettings>();
        }
        
        /// <summary>
        /// A snapshot or save stores a reference to this list object, not a copy of it.
        /// </summary>
        private List<DotnetTemplateOption> _publishOptions;
        public List<DotnetTemplateOption> PublishOptions
        {
            get => _publishOptions;

            set
            {
                _publishOptions = value;

                NotifyPropertyChanged(nameof(PublishOptions));
            }
        }

        public int SelectedProfileIndex
        {
            get => _selectedProfileIndex;

            set
            {
                // For example, moving from 0 to 1 stores profile 0's form under its UUID, then
                // loads profile 1; setting 1 again skips both steps but still refreshes
                // CanSaveProfile.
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
                        // Reuses the UUID of the settings last loaded or saved for the profile
                        // being left, so a later save of that profile keeps it; a profile with
                        // none gets a new Guid.
                        _settingsCache[Project.Profiles[previousIndex].UUID] = new SavedPublishSettings { PublishOptions = PublishOptions, MSBuildOptions = ExtraMSBuildOptions, UUID = _currentSavedSettings?.UUID ?? Guid.NewGuid() };
                    }

                    // Not awaited: a cache hit fills the form before the setter returns, while a
                    // file read finishes later.
                    LoadSavedPublishSettings(CurrentProfile);
                }

                NotifyPropertyChanged(nameof(CanSaveProfile));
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
        /// With two profiles, an index of 2 gives null, and so does -1.
        /// </summary>
        private ProjectProfile CurrentProfile => (SelectedProfileIndex >= 0 && SelectedProfileIndex < Project.Profiles.Count) ? Project.Profiles[SelectedProfileIndex] : null;
        /// <summary>
        /// Also depends on IsRunningAction, which is why that setter raises this property too.
        /// </summary>
        public bool CanSaveProfile => SelectedProfileIndex >= 0 && !IsRunningAction;

        /// <summary>
        /// Each read of these properties builds a new command object.
        /// </summary>
        public ICommand PerformPublish => new RelayCommand(ExecutePublishAction);
        public ICommand PerformAllProfilePublish => new RelayCommand(PublishAllProfiles);
        public ICommand SavePublishSettings => new RelayCommand(SavePublishSettingsToDisk);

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

                NotifyPropertyChanged(nameof(CanSaveProfile));
            }
        }

        /// <summary>
        /// Later calls only select profile 0 when the index is still -1 and the project now has
        /// profiles.
        /// </summary>
        public void Initialize()
        {
            if (!HasInitialized)
            {
                HasInitialized = true;

                // Fills the form before any profile is selected, so a project with no profiles
                // still shows options.
                ShowOptions(null);
            }

            if (SelectedProfileIndex == -1 && Project.Profiles.Count > 0)
            {
                // Goes through the setter, which loads that profile's cached or saved settings.
                SelectedProfileIndex = 0;
            }
        }

        public string TabName => "Publish";
        public void Cleanup()
        {
        }

        /// <summary>
        /// Runs with the selected profile, or none when the index is -1 or past the end of the
        /// list; it uses the on-screen values, saved or not.
        /// </summary>
        private async void ExecutePublishAction()
        {
            // Held until the awaited command returns, which keeps CanSaveProfile false during the
            // run.
            IsRunningAction = true;

            await CommandRunner.RunDotnetCommand(
                new PublishCmd()
                {
                    Profile = CurrentProfile,
                    Options = PublishOptions,
                    MSBuildParams = ExtraMSBuildOptions,
                    FilePath = Project.FilePath,
                });

            IsRunningAction = false;
        }

        /// <summary>
        /// The selected profile publishes with the unsaved on-screen values; every other profile uses
        /// its file on disk or the defaults, never the in-memory cache. With no profiles it falls
        /// back to a single publish.
        /// </summary>
        private async void PublishAllProfiles()
        {
            if (Project.Profiles.Count > 0)
            {
                IsRunningAction = true;
                                
                // Profiles publish in list order, and each is awaited before the next one starts.
                foreach (ProjectProfile profile in Project.Profiles)
                {
                    CommandRunner.CommandDisplayer?.ShowCommandOutput($"Publishing {profile.Name}", ConsoleOutputType.Message);

                    string publishSettingsPath = Utilities.GetPublishSettingsSaveLocation(profile);
                    string msBuildParams = "";

                    List<DotnetTemplateOption> options = Utilities.GetPublishSettings();

                    // Matched by UUID rather than index; with no selection, CurrentProfile is null
                    // and no profile matches.
                    if (profile.UUID == CurrentProfile?.UUID)
                    {
                        msBuildParams = ExtraMSBuildOptions;
                        options = PublishOptions;
                    }
                    else
                    {
                        // A missing file, or one that deserializes to null, leaves the fresh
                        // options and an empty parameter string.
                        if (File.Exists(publishSettingsPath))
                        {
                            using (var fs = File.OpenRead(publishSettingsPath))
                            {
                                var publishSettingsInfo = await JsonSerializer.DeserializeAsync<SavedPublishSettings>(fs, Utilities.GetDotnetOptionSerializerOptions());

                                if (publishSettingsInfo != null)
                                {
                                    msBuildParams = publishSettingsInfo.MSBuildOptions;
                                    options = Utilities.GetPublishSettings(publishSettingsInfo.PublishOptions);
                                }
                            }
                        }
                    }

                    await CommandRunner.RunDotnetCommand(
                        new PublishCmd()
                        {
                            Profile = profile,
                            Options = options,
                            MSBuildParams = msBuildParams,
                            FilePath = Project.FilePath,
                        });
                }

                IsRunningAction = false;
            }
            else
            {
                // Without profiles, this publishes once with a null profile and the form's values.
                ExecutePublishAction();
            }
        }

        /// <summary>
        /// Does nothing when no profile is selected.
        /// </summary>
        private async void SavePublishSettingsToDisk()
        {
            if (CurrentProfile != null)
            {
                string fileName = Utilities.GetPublishSettingsSaveLocation(CurrentProfile);

                SavedPublishSettings settingsSave = new SavedPublishSettings()
                {
                    PublishOptions = PublishOptions,
                    MSBuildOptions = ExtraMSBuildOptions,
                };

                // Keeps the UUID of the settings loaded for this profile; otherwise UUID keeps
                // whatever a new SavedPublishSettings starts with.
                if (_currentSavedSettings != null)
                {
                    settingsSave.UUID = _currentSavedSettings.UUID;
                }

                _currentSavedSettings = settingsSave;
                // The cache and the current settings change before the file is written, so
                // switching away and back shows the saved values even while the write is pending.
                _settingsCache[CurrentProfile.UUID] = settingsSave;

                // File.Create replaces any existing settings file for this profile.
                using (FileStream fs = File.Create(fileName))
                {
                    await JsonSerializer.SerializeAsync(fs, settingsSave, Utilities.GetDotnetOptionSerializerOptions());
                }
            }
        }

        /// <summary>
        /// The entry last loaded, cached or saved for the selected profile, or null when none was
        /// found; its UUID is carried into snapshots and saves.
        /// </summary>
        private SavedPublishSettings _currentSavedSettings;
        /// <summary>
        /// Filled by snapshots, loads and saves; it lives only in memory for this view model and is
        /// read before the file on disk.
        /// </summary>
        private Dictionary<Guid, SavedPublishSettings> _settingsCache;

        /// <summary>
        /// Tries the cache, then the profile's settings file; otherwise it resets the form, except
        /// when the selection moved on during the file read.
        /// </summary>
        private async void LoadSavedPublishSettings(ProjectProfile profile)
        {
            bool foundFile = false;

            if (profile != null)
            {
                // A cache hit is handled before any await, so it completes inside the
                // SelectedProfileIndex setter.
                if (_settingsCache.ContainsKey(profile.UUID))
                {
                    _currentSavedSettings = _settingsCache[profile.UUID];

                    ExtraMSBuildOptions = _settingsCache[profile.UUID].MSBuildOptions;

                    ShowOptions(_settingsCache[profile.UUID]);

                    foundFile = true;
                }
                else
                {
                    string fileToCheck = Utilities.GetPublishSettingsSaveLocation(profile);

                    if (File.Exists(fileToCheck))
                    {
                        using (FileStream fs = File.OpenRead(fileToCheck))
                        {
                            SavedPublishSettings settings = await JsonSerializer.DeserializeAsync<SavedPublishSettings>(fs, Utilities.GetDotnetOptionSerializerOptions());

                            // A profile chosen while the file was read keeps the form; these
                            // values wait in the cache.
                            if (profile.UUID != CurrentProfile?.UUID)
                            {
                                _settingsCache[profile.UUID] = settings;
                                return;
                            }

                            _currentSavedSettings = settings;
                            ExtraMSBuildOptions = _currentSavedSettings.MSBuildOptions;

                            _settingsCache[profile.UUID] = _currentSavedSettings;

                            ShowOptions(_currentSavedSettings);

                            foundFile = true;
                        }
                    }
                }
            }
            
            // Reached for a null profile or when no settings were found: fresh options, no current
            // settings and empty MSBuild parameters.
            if (!foundFile)
            {
                ShowOptions(null);

                _currentSavedSettings = null;

                ExtraMSBuildOptions = "";
            }
        }

        /// <summary>
        /// Builds PublishOptions from Utilities.GetPublishSettings, passing null when no settings
        /// are given, as Initialize does.
        /// </summary>
        private void ShowOptions(SavedPublishSettings settings = null)
        {
            List<DotnetTemplateOption> options = settings?.PublishOptions;

            PublishOptions = Utilities.GetPublishSettings(options);
        }
    }
}
