/*
 * Manages a project's build profiles through bound commands: create, edit, delete, copy within
 * this project or to another project, and export or import them as zip archives with a .dppe
 * extension. Each command runs an async handler that usually asks the user through a dialog or
 * file picker, then changes a project's Profiles list and saves it with SaveProfiles. Each
 * profile's per-command settings are separate JSON files whose paths come from the Utilities
 * save-location functions. Copying and importing duplicate those files and give the settings
 * inside fresh UUIDs. Export names settings entries "{uuid}-{kind}.json" next to a profiles.json
 * list, and import looks entries up by that same pattern, so the two must change together.
 */
using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.Models.SavedSettings;
using TelleBex.ViewModels.Dialogs;
using TelleBex.Views.Dialogs;
using SharpCompress.Archives;
using SharpCompress.Archives.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TelleBex.ViewModels.ProjectTabs
{
    /// <summary>
    /// Profiles tab of a project view. It also reaches other projects through the project-list
    /// source when copying a profile to them.
    /// </summary>
    class ProjectProfilesViewModel : BaseProjectTabViewModel, IProjectTabItem
    {
        DotnetProject _project;
        /// <summary>
        /// Supplies the top-level projects for cross-project copies. It may be null, which the copy
        /// path treats as having no other projects.
        /// </summary>
        IGetProjectList _projectListGrabber;
        bool _isRunningAction;

        public ProjectProfilesViewModel(DotnetProject project, IGetProjectList projectListGrabber)
        {
            Project = project;
            _projectListGrabber = projectListGrabber;
        }

        /// <summary>
        /// These command properties are expression-bodied, so every read of a property builds a new
        /// RelayCommand instance.
        /// </summary>
        public ICommand AddProfile => new RelayCommand(ShowCreateProfileDialog);
        public ICommand EditProfile => new RelayCommand<ProjectProfile>((o) =>
        {
            ShowEditProfileDialog(o);
        });
        public ICommand DeleteProfile => new RelayCommand<ProjectProfile>((o) =>
        {
            ShowDeleteProfileDialog(o);
        });
        public ICommand CopyProfileToThisProject => new RelayCommand<ProjectProfile>((o) =>
        {
            CopyProfileToCurrentProject(o);
        });
        public ICommand CopyProfileToAnotherProject => new RelayCommand<ProjectProfile>((o) =>
        {
            CopyProfileToOtherProject(o);
        });
        public ICommand ExportProfile => new RelayCommand<ProjectProfile>((o) =>
        {
            ExportProfileToDisk(o);
        });
        public ICommand ImportProfiles => new RelayCommand(ImportProfilesFromDisk);
        public ICommand ExportAllProfiles => new RelayCommand(ExportAllProfilesToDisk);

        public bool HasInitialized { get; set; } = false;
        /// <summary>
        /// Raises a change notification on every set, even when the value is unchanged.
        /// </summary>
        public bool IsRunningAction 
        { 
            get
            {
                return _isRunningAction;
            }
            set
            {
                _isRunningAction = value;
                NotifyPropertyChanged("IsRunningAction");
            }
        }

        public void Initialize()
        {

        }

        public string TabName => "Profiles";

        /// <summary>
        /// Handlers that change profiles raise "Project" again after saving so that bound views
        /// re-read the project.
        /// </summary>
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

        /// <summary>
        /// The dialog is given true here and false in the edit path. Any result other than the
        /// primary action leaves the project untouched.
        /// </summary>
        private async void ShowCreateProfileDialog()
        {
            CreateEditProfileDialogViewModel viewModel = new CreateEditProfileDialogViewModel(Project);
            var result = await SharedAPIUtilities.ShowDialog(new CreateEditProfileDialog(viewModel, true));
            if (result == DialogResult.PrimaryAction)
            {
                // Add new profile
                await CreateAndAddProfile(viewModel);
            }
        }

        private async void ShowEditProfileDialog(ProjectProfile profile)
        {
            // The dialog is pre-filled from the profile. The free-text "Other" fields are only
            // carried over when the matching option is Other; otherwise they start blank.
            CreateEditProfileDialogViewModel viewModel = new CreateEditProfileDialogViewModel(Project)
            {
                ProfileName = profile.Name,
                ProfileFramework = profile.Framework,
                ProfileOtherFramework = profile.Framework == FrameworkOptions.Other ? profile.OtherFrameworkOption : "",
                ProfileRuntime = profile.Runtime,
                ProfileOtherRuntime = profile.Runtime == RuntimeOptions.Other ? profile.OtherRuntimeOption : "",
                ProfileConfiguration = profile.Configuration,
                UsesDefaultOutputDirectory = profile.UsesDefaultOutputDirectory,
                UsesOtherOutputDirectory = !profile.UsesDefaultOutputDirectory,
                OutputDirectory = profile.OutputDirectory
            };
            var result = await SharedAPIUtilities.ShowDialog(new CreateEditProfileDialog(viewModel, false));
            // Edits are written straight onto the profile object already in the list, so no add or
            // remove is needed before saving.
            if (result == DialogResult.PrimaryAction)
            {
                // Save changes to profile
                profile.Name = viewModel.ProfileName;
                profile.Configuration = viewModel.ProfileConfiguration;
                profile.Framework = viewModel.ProfileFramework;
                // Clearing the custom text whenever Other is not chosen keeps a stale custom value
                // from being stored with a built-in option.
                profile.OtherFrameworkOption = viewModel.ProfileFramework == FrameworkOptions.Other ? viewModel.ProfileOtherFramework : "";
                profile.Runtime = viewModel.ProfileRuntime;
                profile.OtherRuntimeOption = viewModel.ProfileRuntime == RuntimeOptions.Other ? viewModel.ProfileOtherRuntime : "";
                // The output directory is kept only when UsesOtherOutputDirectory is set;
                // otherwise it is stored as an empty string.
                if (viewModel.UsesOtherOutputDirectory)
                {
                    profile.OutputDirectory = viewModel.OutputDirectory;
                }
                else
                {
                    profile.OutputDirectory = "";
                }
                profile.UsesDefaultOutputDirectory = viewModel.UsesDefaultOutputDirectory;

                await _project.SaveProfiles();
            }
        }

        /// <summary>
        /// The name is trimmed before the check, so "  Release  " is stored as "Release". A null or
        /// all-whitespace name adds nothing and skips the save without any message.
        /// </summary>
        private async Task CreateAndAddProfile(CreateEditProfileDialogViewModel viewModel)
        {
            viewModel.ProfileName = viewModel.ProfileName?.Trim();
            if (!string.IsNullOrWhiteSpace(viewModel.ProfileName))
            {
                // Create the profile
                _project.Profiles.Add(new ProjectProfile
                {
                    Name = viewModel.ProfileName,
                    Configuration = viewModel.ProfileConfiguration,
                    Framework = viewModel.ProfileFramework,
                    OtherFrameworkOption = viewModel.ProfileFramework == FrameworkOptions.Other ? viewModel.ProfileOtherFramework : "",
                    Runtime = viewModel.ProfileRuntime,
                    OtherRuntimeOption = viewModel.ProfileRuntime == RuntimeOptions.Other ? viewModel.ProfileOtherRuntime : "",
                    UsesDefaultOutputDirectory = viewModel.UsesDefaultOutputDirectory,
                    OutputDirectory = viewModel.UsesOtherOutputDirectory ? viewModel.OutputDirectory : ""
                });

                await _project.SaveProfiles();
            }
        }

        /// <summary>
        /// Removal is by object reference after confirmation, and the list is then saved so the
        /// deletion persists.
        /// </summary>
        private async void ShowDeleteProfileDialog(ProjectProfile profile)
        {
            var result = await SharedAPIUtilities.ShowDialog(new AreYouSureDialog("Warning!", "Are you sure you want to delete this profile? It will be gone forever!", "Yes", "Cancel"));
            if (result == DialogResult.PrimaryAction)
            {
                // Delete this profile
                _project.Profiles.Remove(profile);

                await _project.SaveProfiles();
            }
        }

        /// <summary>
        /// Duplicates the profile inside the same project under a name typed by the user. The new
        /// profile copies every option field, and the settings files are duplicated after it joins
        /// the list.
        /// </summary>
        private async void CopyProfileToCurrentProject(ProjectProfile profile)
        {
            InputDialog dialog = new InputDialog("Copy Profile", string.Format("Type a name for the new profile."), "Copy Profile", "Cancel", "Profile Name");
            var result = await SharedAPIUtilities.ShowDialog(dialog);
            if (result == DialogResult.PrimaryAction)
            {
                // Copy profile
                string profileName = dialog.GetInput()?.Trim() ?? "";
                var newProfile = new ProjectProfile
                {
                    Name = profileName,
                    Configuration = profile.Configuration,
                    Framework = profile.Framework,
                    OtherFrameworkOption = profile.OtherFrameworkOption,
                    Runtime = profile.Runtime,
                    OtherRuntimeOption = profile.OtherRuntimeOption,
                    UsesDefaultOutputDirectory = profile.UsesDefaultOutputDirectory,
                    OutputDirectory = profile.OutputDirectory
                };
                Project.Profiles.Add(newProfile);

                // The list is sorted before saving, so the stored order is the sorted one.
                Project.SortProfiles();

                // Settings paths are computed from the new profile object, so the settings files
                // are duplicated beside the original's files rather than over them.
                await CopySavedProfileSettings(profile, newProfile);

                await Project.SaveProfiles();

                // Force the project info box to update
                NotifyPropertyChanged("Project");
            }
        }

        /// <summary>
        /// Copies the six kinds of saved settings one after another. Any kind with no file for the
        /// source profile is skipped.
        /// </summary>
        private async Task CopySavedProfileSettings(ProjectProfile initialProfile, ProjectProfile copyToProfile)
        {
            await CopySettings<SavedBuildSettings>(initialProfile, copyToProfile, Utilities.GetBuildSettingsSaveLocation);
            await CopySettings<SavedCleanSettings>(initialProfile, copyToProfile, Utilities.GetCleanSettingsSaveLocation);
            await CopySettings<SavedRestoreSettings>(initialProfile, copyToProfile, Utilities.GetRestoreSettingsSaveLocation);
            await CopySettings<SavedPublishSettings>(initialProfile, copyToProfile, Utilities.GetPublishSettingsSaveLocation);
            await CopySettings<SavedRunSettings>(initialProfile, copyToProfile, Utilities.GetRunSettingsSaveLocation);
            await CopySettings<SavedMacOSPackingSettings>(initialProfile, copyToProfile, Utilities.GetMacOSPackingSettingsSaveLocation);
        }

        /// <summary>
        /// Copies one settings file from the source profile's path to the target's path, then
        /// reopens the copy to replace its UUID. File.Copy without an overwrite flag throws if the
        /// target file already exists.
        /// </summary>
        private async Task CopySettings<T>(ProjectProfile initialProfile, ProjectProfile copyToProfile, Func<ProjectProfile, string> getSaveLocation)
        {
            string settingsLocation = getSaveLocation(initialProfile);
            string copyLocation = getSaveLocation(copyToProfile);

            if (File.Exists(settingsLocation))
            {
                File.Copy(settingsLocation, copyLocation);

                using (FileStream fs = File.Open(copyLocation, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    // Deserializing moves the stream position to the end of the file.
                    T savedSettings = await JsonSerializer.DeserializeAsync<T>(fs, Utilities.GetDotnetOptionSerializerOptions());

                    // Update profile UUID
                    if (savedSettings is IUuidHolder settingsWithUUID)
                    {
                        // Only settings types implementing IUuidHolder get a new identifier; other
                        // types are rewritten unchanged.
                        settingsWithUUID.UUID = Guid.NewGuid();
                    }

                    // Write the changed UUID setting
                    fs.SetLength(0);
                    await JsonSerializer.SerializeAsync(fs, savedSettings, Utilities.GetDotnetOptionSerializerOptions());
                }
            }
        }

        /// <summary>
        /// Collects candidate target projects, asks the user for a target and a name, then adds a
        /// copy of the profile there along with its settings files.
        /// </summary>
        private async void CopyProfileToOtherProject(ProjectProfile profile)
        {
            // Get projects
            List<DotnetProject> projects = new List<DotnetProject>();

            List<DotnetProject> currentProjects = _projectListGrabber?.GetProjectList();
            if (currentProjects != null)
            {
                // Only the top-level projects and their direct subprojects are gathered, so
                // projects nested deeper are not offered.
                projects.AddRange(currentProjects);
                foreach (var subproject in currentProjects)
                {
                    projects.AddRange(subproject.Subprojects);
                }
            }

            // The current project is excluded by UUID, and solutions are dropped because profiles
            // are copied only to projects.
            projects = projects?.Where(x => x.UUID != _project.UUID && !x.IsSolution).ToList();
            // This also covers a null grabber or a null list, since both leave the collected list
            // empty.
            if (projects.Count == 0)
            {
                await SharedAPIUtilities.ShowErrorMessage("Error!", "No other projects available for copying profiles.", "OK");
                return;
            }

            // Select the profile name and the project to copy to
            ChooseProjectAndSetNameDialogViewModel viewModel = new ChooseProjectAndSetNameDialogViewModel(projects)
            {
                ProfileName = profile.Name
            };
            var result = await SharedAPIUtilities.ShowDialog(new ChooseProjectAndSetNameDialog(viewModel));
            if (result == DialogResult.PrimaryAction)
            {
                DotnetProject selectedProjectForCopy = viewModel.SelectedProject;
                string profileName = viewModel.ProfileName;

                var newProfile = new ProjectProfile
                {
                    Name = profileName,
                    Configuration = profile.Configuration,
                    Framework = profile.Framework,
                    OtherFrameworkOption = profile.OtherFrameworkOption,
                    Runtime = profile.Runtime,
                    OtherRuntimeOption = profile.OtherRuntimeOption,
                    UsesDefaultOutputDirectory = profile.UsesDefaultOutputDirectory,
                    OutputDirectory = profile.OutputDirectory
                };
                // The target's profiles are loaded first, so the add, the sort and the save below
                // all work on its current list.
                await selectedProjectForCopy.LoadProfiles();
                selectedProjectForCopy.Profiles.Add(newProfile);

                selectedProjectForCopy.SortProfiles();

                // Settings files are duplicated using the paths of the new profile object, which
                // now belongs to the target project.
                await CopySavedProfileSettings(profile, newProfile);

                await selectedProjectForCopy.SaveProfiles();

                NotifyPropertyChanged("Project");
            }
        }

        /// <summary>
        /// Opens a picker for a .dppe file, starting on the desktop. It returns the first selected
        /// path, or null when the user picks nothing.
        /// </summary>
        private async Task<string> GetProfileExportSaveLocation()
        {
            var saveFile = await FileUtilities.SelectFileWithTypes(SharedAPIUtilities.AppWindow, new List<FileExtensionWithName>
            {
                new FileExtensionWithName("dppe", "TelleBex Export Files")
            }, Environment.GetFolderPath(Environment.SpecialFolder.Desktop), false, "Choose Export File Location", true);
            if (saveFile.DidSelectFiles)
            {
                return saveFile.SelectedFiles[0];
            }

            return null;
        }

        /// <summary>
        /// Export requires a license; without one, only the license dialog is shown.
        /// </summary>
        private async void ExportProfileToDisk(ProjectProfile profile)
        {
            if (!LicenseManager.IsLicensed)
            {
                SharedAPIUtilities.ShowLicenseDialog();
                return;
            }

            string exportLocation = await GetProfileExportSaveLocation();
            if (!string.IsNullOrWhiteSpace(exportLocation))
            {
                using (var archive = ZipArchive.Create())
                {
                    // Write the settings to the archive
                    AddSettingsFilesToArchive(archive, profile);

                    // The single profile is wrapped in a list so that profiles.json has the same
                    // shape as a full export, which import reads as a List of ProjectProfile.
                    var profileListToExport = new List<ProjectProfile> { profile };
                    string profileString = JsonSerializer.Serialize(profileListToExport);

                    // The entry's stream is read when SaveTo runs, so the save has to stay inside
                    // this using block.
                    using (var stream = Utilities.GenerateStreamFromString(profileString))
                    {
                        archive.AddEntry("profiles.json", stream);

                        // Write out the archive
                        await Task.Run(() =>
                        {
                            archive.SaveTo(exportLocation, SharpCompress.Common.CompressionType.Deflate);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Same archive layout as the single export, but every profile's settings files and the
        /// whole list go into one file. An empty profile list yields an archive holding only an
        /// empty JSON list.
        /// </summary>
        private async void ExportAllProfilesToDisk()
        {
            if (!LicenseManager.IsLicensed)
            {
                SharedAPIUtilities.ShowLicenseDialog();
                return;
            }

            string exportLocation = await GetProfileExportSaveLocation();
            if (!string.IsNullOrWhiteSpace(exportLocation))
            {
                using (var archive = ZipArchive.Create())
                {
                    // Write the settings to the archive
                    foreach (var profile in Project.Profiles)
                    {
                        AddSettingsFilesToArchive(archive, profile);
                    }

                    string profileString = JsonSerializer.Serialize(Project.Profiles);

                    using (var stream = Utilities.GenerateStreamFromString(profileString))
                    {
                        archive.AddEntry("profiles.json", stream);

                        // Write out the archive
                        await Task.Run(() =>
                        {
                            archive.SaveTo(exportLocation, SharpCompress.Common.CompressionType.Deflate);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Adds each existing settings file under the name "{profile UUID}-{kind}.json". The kinds
        /// are build, clean, restore, publish, run and macOS, and these exact suffixes are what
        /// WriteSettings searches for on import. Kinds with no file on disk are left out of the
        /// archive.
        /// </summary>
        private void AddSettingsFilesToArchive(ZipArchive archive, ProjectProfile profile)
        {
            // Write the build settings
            string buildSettingsSaveLocation = Utilities.GetBuildSettingsSaveLocation(profile);
            if (File.Exists(buildSettingsSaveLocation))
            {
                archive.AddEntry($"{profile.UUID}-build.json", new FileInfo(buildSettingsSaveLocation));
            }

            // Write the clean settings
            string cleanSettingsSaveLocation = Utilities.GetCleanSettingsSaveLocation(profile);
            if (File.Exists(cleanSettingsSaveLocation))
            {
                archive.AddEntry($"{profile.UUID}-clean.json", new FileInfo(cleanSettingsSaveLocation));
            }

            // Write the restore settings
            string restoreSettingsSaveLocation = Utilities.GetRestoreSettingsSaveLocation(profile);
            if (File.Exists(restoreSettingsSaveLocation))
            {
                archive.AddEntry($"{profile.UUID}-restore.json", new FileInfo(restoreSettingsSaveLocation));
            }

            // Write the publish settings
            string publishSettingsSaveLocation = Utilities.GetPublishSettingsSaveLocation(profile);
            if (File.Exists(publishSettingsSaveLocation))
            {
                archive.AddEntry($"{profile.UUID}-publish.json", new FileInfo(publishSettingsSaveLocation));
            }

            // Write the run settings
            string runSettingsSaveLocation = Utilities.GetRunSettingsSaveLocation(profile);
            if (File.Exists(runSettingsSaveLocation))
            {
                archive.AddEntry($"{profile.UUID}-run.json", new FileInfo(runSettingsSaveLocation));
            }

            // Write the MacOS packing settings
            string macOSPackingSettingsSaveLocation = Utilities.GetMacOSPackingSettingsSaveLocation(profile);
            if (File.Exists(macOSPackingSettingsSaveLocation))
            {
                archive.AddEntry($"{profile.UUID}-macOS.json", new FileInfo(macOSPackingSettingsSaveLocation));
            }
        }

        /// <summary>
        /// Imports every selected archive in turn. A failing file does not stop the rest; its
        /// message is collected instead.
        /// </summary>
        private async void ImportProfilesFromDisk()
        {
            if (!LicenseManager.IsLicensed)
            {
                SharedAPIUtilities.ShowLicenseDialog();
                return;
            }

            var openFile = await FileUtilities.SelectFileWithTypes(SharedAPIUtilities.AppWindow, new List<FileExtensionWithName>
            {
                new FileExtensionWithName("dppe", "TelleBex Export Files")
            }, Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + Path.DirectorySeparatorChar, true, "", false);

            if (openFile != null && openFile.DidSelectFiles)
            {
                string errors = "";
                foreach (var item in openFile.SelectedFiles)
                {
                    try
                    {
                        // Profiles added before an exception in the same archive stay in the list
                        // and are saved below with the rest.
                        await ImportProfileExportFile(item);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        // Messages are joined by newlines, so two failed files produce a two-line
                        // error text.
                        if (errors != "")
                        {
                            errors += "\n";
                        }
                        errors += $"Unable to import profile at {item}: {ex.Message}";
                    }
                }

                // The list is saved once, after all files are processed, even when some of them
                // failed.
                await Project.SaveProfiles();

                // Show any errors if applicable
                if (errors != "")
                {
                    await SharedAPIUtilities.ShowErrorMessage("Error!", errors, "OK");
                }
            }
        }

        /// <summary>
        /// Reads profiles.json from one archive and adds each listed profile with its settings. An
        /// archive without that entry imports nothing and reports no error.
        /// </summary>
        private async Task ImportProfileExportFile(string path)
        {
            using (var archive = ZipArchive.Open(new FileInfo(path)))
            {
                var entries = archive.Entries;

                // Get the profile export list
                ZipArchiveEntry profileEntry = entries.Where(x => x.Key == "profiles.json").FirstOrDefault();
                if (profileEntry != null)
                {
                    using (var profileStream = profileEntry.OpenEntryStream())
                    {
                        // A literal null in profiles.json makes the list null, so the Count check
                        // throws, and the caller reports it as a failed import.
                        List<ProjectProfile> profiles = await JsonSerializer.DeserializeAsync<List<ProjectProfile>>(profileStream, Utilities.GetDotnetOptionSerializerOptions());

                        if (profiles.Count > 0)
                        {
                            // Add setting files for each profile
                            foreach (var profile in profiles)
                            {
                                // The exported UUID is kept as text because the settings entries
                                // in the archive are named with it. The profile then gets a fresh
                                // UUID before its settings paths are computed.
                                string profileUUID = profile.UUID.ToString();
                                profile.UUID = Guid.NewGuid();

                                // Check if profile already has name, and append time if so
                                if (Project.Profiles.Where(x => x.Name.ToLower().Trim() == profile.Name.ToLower().Trim()).FirstOrDefault() != null)
                                {
                                    // On a clash, the local time is appended in sortable "s" form
                                    // (year-month-day, T, hour:minute:second) inside parentheses.
                                    profile.Name += $" ({DateTime.Now.ToString("s")})";
                                }

                                // The imported profile is appended without sorting, and it is in
                                // the list before any of its settings files are written.
                                Project.Profiles.Add(profile);

                                // Build settings
                                await WriteSettings<SavedBuildSettings>(entries, profile, profileUUID, "build", Utilities.GetBuildSettingsSaveLocation);
                                // Clean settings
                                await WriteSettings<SavedCleanSettings>(entries, profile, profileUUID, "clean", Utilities.GetCleanSettingsSaveLocation);
                                // Restore settings
                                await WriteSettings<SavedRestoreSettings>(entries, profile, profileUUID, "restore", Utilities.GetRestoreSettingsSaveLocation);
                                // Publish settings
                                await WriteSettings<SavedPublishSettings>(entries, profile, profileUUID, "publish", Utilities.GetPublishSettingsSaveLocation);
                                // Run settings
                                await WriteSettings<SavedRunSettings>(entries, profile, profileUUID, "run", Utilities.GetRunSettingsSaveLocation);
                                // macOS Packing settings
                                await WriteSettings<SavedMacOSPackingSettings>(entries, profile, profileUUID, "macOS", Utilities.GetMacOSPackingSettingsSaveLocation);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks up "{old UUID}-{kind}.json", so a profile exported with UUID X has its publish
        /// settings read from "X-publish.json". A missing entry is skipped, while a found one gets
        /// a new settings UUID if it has one and is written to the new profile's path.
        /// </summary>
        private async Task WriteSettings<T>(ICollection<ZipArchiveEntry> entries, ProjectProfile profile, string profileUUID, string fileNamePart, Func<ProjectProfile, string> getSaveLocation)
        {
            ZipArchiveEntry settingsEntry = entries.Where(x => x.Key == $"{profileUUID}-{fileNamePart}.json").FirstOrDefault();
            if (settingsEntry != null)
            {
                using (var stream = settingsEntry.OpenEntryStream())
                {
                    T savedSettings = await JsonSerializer.DeserializeAsync<T>(stream, Utilities.GetDotnetOptionSerializerOptions());

                    // Update profile UUID
                    if (savedSettings is IUuidHolder settingsWithUUID)
                    {
                        settingsWithUUID.UUID = Guid.NewGuid();
                    }

                    // Write the updated settings out to file
                    string settingsLocation = getSaveLocation(profile);
                    // File.Create truncates any existing file at that path, so stale content is
                    // replaced rather than merged.
                    using (FileStream fs = File.Create(settingsLocation))
                    {
                        await JsonSerializer.SerializeAsync(fs, savedSettings, Utilities.GetDotnetOptionSerializerOptions());
                    }
                }
            }
        }
    }
}
