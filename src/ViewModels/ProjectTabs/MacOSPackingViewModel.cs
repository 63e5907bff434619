/*
 * Builds a macOS .app bundle for one project from form values that are kept per profile. Choosing
 * a profile through SelectedProfileIndex loads its settings from _settingsCache or from its JSON
 * file, and ShowSettings copies them into the properties. SaveMacOSPackingSettingsToDisk writes
 * the properties back to the file and to the cache. ExecutePackingAction runs PackApp, which
 * publishes into a shared folder, copies the output into Contents/MacOS, sorts files into
 * Frameworks and Resources, and writes Info.plist. It then signs, notarizes and staples when
 * asked, and makes a zip or DMG. Each failing step returns an error string, and
 * ExecutePackingAction shows it.
 */
using Claunia.PropertyList;
using SharpCompress.Archives;
using SharpCompress.Archives.Zip;
using SharpCompress.Common;
using TelleBex.Enums;
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.Models.Commands;
using TelleBex.Models.SavedSettings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TelleBex.ViewModels.ProjectTabs
{
    /// <summary>
    /// macOS Packing tab for a single project, in the Build tab's pattern: edits the app bundle
    /// settings per profile, keeps edited settings in a cache keyed by profile UUID, and writes them
    /// to disk only when saved. Packing publishes the project, builds the .app bundle from the
    /// published files and, when asked, signs, notarizes and wraps it.
    /// </summary>
    internal class MacOSPackingViewModel : BaseProjectTabViewModel, IProjectTabItem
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
        /// Starts at -1, so Initialize's first selection counts as a change and loads settings.
        /// </summary>
        private int _selectedProfileIndex;

        public MacOSPackingViewModel(DotnetProject project)
        {
            _selectedProfileIndex = -1;

            Project = project;
            IsRunningAction = false;

            _settingsCache = new Dictionary<Guid, SavedMacOSPackingSettings>();
        }

        public int SelectedProfileIndex
        {
            get => _selectedProfileIndex;

            set
            {
                int previousIndex = _selectedProfileIndex;

                _selectedProfileIndex = value;

                NotifyPropertyChanged(nameof(SelectedProfileIndex));

                // Loads the newly chosen profile's settings. The values shown for the profile
                // being left are not put into _settingsCache here, so that profile later gets back
                // only what the cache or its file holds.
                if (previousIndex != value)
                // keep the settings for each profile, so that the user can still backtrack w/o losing anything.
                {
                    LoadSavedMacOSPackingSettings(CurrentProfile);
                }

                NotifyPropertyChanged(nameof(CanSaveProfile));
            }
        }

        private string _outputName;
        /// <summary>
        /// The bundle is written as &lt;OutputFolder&gt;/&lt;OutputName&gt;.app.
        /// </summary>
        public string OutputName
        {
            get => _outputName;
            set
            {
                _outputName = value;

                NotifyPropertyChanged(nameof(OutputName));
            }
        }

        private string _outputFolder;
        /// <summary>
        /// Also the root that zip entry names are made relative to, and the folder that receives
        /// the zip and the DMG.
        /// </summary>
        public string OutputFolder
        {
            get => _outputFolder;
            set
            {
                _outputFolder = value;

                NotifyPropertyChanged(nameof(OutputFolder));
            }
        }

        private string _executableName;
        /// <summary>
        /// The published program in Contents/MacOS that macOS starts (CFBundleExecutable).
        /// </summary>
        public string ExecutableName
        {
            get => _executableName;
            set
            {
                _executableName = value;

                NotifyPropertyChanged(nameof(ExecutableName));
            }
        }

        private string _bundleName;
        /// <summary>
        /// Written as CFBundleName, and left out of Info.plist when blank. The defaults take the
        /// project name.
        /// </summary>
        public string BundleName
        {
            get => _bundleName;
            set
            {
                _bundleName = value;

                NotifyPropertyChanged(nameof(BundleName));
            }
        }

        private string _bundleDisplayName;
        /// <summary>
        /// Written as CFBundleDisplayName, and left out when blank.
        /// </summary>
        public string BundleDisplayName
        {
            get => _bundleDisplayName;
            set
            {
                _bundleDisplayName = value;

                NotifyPropertyChanged(nameof(BundleDisplayName));
            }
        }

        private string _bundleIconPath;
        /// <summary>
        /// Relative to the project file, as the picker stores it; an absolute path also works.
        /// </summary>
        public string BundleIconPath
        {
            get => _bundleIconPath;
            set
            {
                _bundleIconPath = value;

                NotifyPropertyChanged(nameof(BundleIconPath));
            }
        }

        private string _bundleIdentifier;
        /// <summary>
        /// Written as CFBundleIdentifier. It is also the primary bundle ID that altool is given on
        /// upload.
        /// </summary>
        public string BundleIdentifier
        {
            get => _bundleIdentifier;
            set
            {
                _bundleIdentifier = value;

                NotifyPropertyChanged(nameof(BundleIdentifier));
            }
        }

        private string _bundleVersion;
        /// <summary>
        /// Written as CFBundleVersion, and left out when blank.
        /// </summary>
        public string BundleVersion
        {
            get => _bundleVersion;
            set
            {
                _bundleVersion = value;

                NotifyPropertyChanged(nameof(BundleVersion));
            }
        }

        private string _bundleShortVersionString;
        /// <summary>
        /// Written as CFBundleShortVersionString, and left out when blank.
        /// </summary>
        public string BundleShortVersionString
        {
            get => _bundleShortVersionString;
            set
            {
                _bundleShortVersionString = value;

                NotifyPropertyChanged(nameof(BundleShortVersionString));
            }
        }

        private bool _isHighResolutionCapable;
        /// <summary>
        /// Always written as NSHighResolutionCapable, whether true or false.
        /// </summary>
        public bool IsHighResolutionCapable
        {
            get => _isHighResolutionCapable;
            set
            {
                _isHighResolutionCapable = value;

                NotifyPropertyChanged(nameof(IsHighResolutionCapable));
            }
        }

        private ObservableCollection<InfoPlistKeyValuePair> _otherBundleValues;
        /// <summary>
        /// Extra Info.plist entries, written after the bundle keys, so one with the same key wins.
        /// </summary>
        public ObservableCollection<InfoPlistKeyValuePair> OtherBundleValues
        {
            get => _otherBundleValues;
            set
            {
                _otherBundleValues = value;

                NotifyPropertyChanged(nameof(OtherBundleValues));
            }
        }

        private ObservableCollection<AdditionalMacAppFile> _filesToCopyIntoAppBundle;
        public ObservableCollection<AdditionalMacAppFile> FilesToCopyIntoAppBundle
        {
            get => _filesToCopyIntoAppBundle;
            set
            {
                _filesToCopyIntoAppBundle = value;

                NotifyPropertyChanged(nameof(FilesToCopyIntoAppBundle));
            }
        }

        private string _extensionsToMoveIntoFrameworksFolder;
        /// <summary>
        /// Comma-separated, with or without the dot, for example "dylib, .so".
        /// </summary>
        public string ExtensionsToMoveIntoFrameworksFolder
        {
            get => _extensionsToMoveIntoFrameworksFolder;
            set
            {
                _extensionsToMoveIntoFrameworksFolder = value;

                NotifyPropertyChanged(nameof(ExtensionsToMoveIntoFrameworksFolder));
            }
        }

        private string _extensionsToMoveIntoResourcesFolder;
        /// <summary>
        /// Same format as the Frameworks list. It is applied after that list, so a file matching
        /// both ends up in Frameworks.
        /// </summary>
        public string ExtensionsToMoveIntoResourcesFolder
        {
            get => _extensionsToMoveIntoResourcesFolder;
            set
            {
                _extensionsToMoveIntoResourcesFolder = value;

                NotifyPropertyChanged(nameof(ExtensionsToMoveIntoResourcesFolder));
            }
        }

        private bool _codeSignSoftware;
        /// <summary>
        /// Turns on the codesign step, which signs the copied files marked for signing and then the
        /// whole bundle.
        /// </summary>
        public bool CodeSignSoftware
        {
            get => _codeSignSoftware;
            set
            {
                _codeSignSoftware = value;

                NotifyPropertyChanged(nameof(CodeSignSoftware));
            }
        }

        private string _codeSigningIdentity;
        /// <summary>
        /// Passed to codesign --sign in quotes.
        /// </summary>
        public string CodeSigningIdentity
        {
            get => _codeSigningIdentity;
            set
            {
                _codeSigningIdentity = value;

                NotifyPropertyChanged(nameof(CodeSigningIdentity));
            }
        }

        private List<CheckboxInput> _entitlementOptions;
        /// <summary>
        /// One checkbox per entitlement; Flag holds its key in the entitlements plist.
        /// </summary>
        public List<CheckboxInput> EntitlementOptions
        {
            get => _entitlementOptions;
            set
            {
                _entitlementOptions = value;

                NotifyPropertyChanged(nameof(EntitlementOptions));
            }
        }

        private bool _notarizeSoftware;
        /// <summary>
        /// Turns on upload, status checks and stapling. This needs the sign-in values that match
        /// NotarizationUseNotaryTool.
        /// </summary>
        public bool NotarizeSoftware
        {
            get => _notarizeSoftware;
            set
            {
                _notarizeSoftware = value;

                NotifyPropertyChanged(nameof(NotarizeSoftware));
            }
        }

        private bool _notarizationUseNotaryTool;
        /// <summary>
        /// notarytool signs in with a keychain profile; altool with the username, password and
        /// provider.
        /// </summary>
        public bool NotarizationUseNotaryTool
        {
            get => _notarizationUseNotaryTool;
            set
            {
                _notarizationUseNotaryTool = value;

                NotifyPropertyChanged(nameof(NotarizationUseNotaryTool));
            }
        }

        private string _notarizationKeychainProfileName;
        /// <summary>
        /// Used only with notarytool, as --keychain-profile.
        /// </summary>
        public string NotarizationKeychainProfileName
        {
            get => _notarizationKeychainProfileName;
            set
            {
                _notarizationKeychainProfileName = value;

                NotifyPropertyChanged(nameof(NotarizationKeychainProfileName));
            }
        }

        private string _notarizeUsername;
        /// <summary>
        /// Used only with altool, together with the password and provider.
        /// </summary>
        public string NotarizeUsername
        {
            get => _notarizeUsername;
            set
            {
                _notarizeUsername = value;

                NotifyPropertyChanged(nameof(NotarizeUsername));
            }
        }

        private string _notarizePassword;
        /// <summary>
        /// Used only with altool. PasswordHidingCmd masks it on the console.
        /// </summary>
        public string NotarizePassword
        {
            get => _notarizePassword;
            set
            {
                _notarizePassword = value;

                NotifyPropertyChanged(nameof(NotarizePassword));
            }
        }

        private string _notarizeAscProvider;
        /// <summary>
        /// Used only with altool, as --asc-provider.
        /// </summary>
        public string NotarizeAscProvider
        {
            get => _notarizeAscProvider;
            set
            {
                _notarizeAscProvider = value;

                NotifyPropertyChanged(nameof(NotarizeAscProvider));
            }
        }

        private int _selectedAppContainerTypeIndex;
        /// <summary>
        /// An AppContainerOption value: 0 none, 1 zip, 2 DMG, in the order of
        /// AvailableAppContainerTypes.
        /// </summary>
        public int SelectedAppContainerTypeIndex
        {
            get => _selectedAppContainerTypeIndex;
            set
            {
                _selectedAppContainerTypeIndex = value;

                NotifyPropertyChanged(nameof(SelectedAppContainerTypeIndex));
            }
        }

        /// <summary>
        /// A new list on each read, in the order the index refers to.
        /// </summary>
        public List<string> AvailableAppContainerTypes => new List<string> { "None", "Zip", "DMG" };

        private string _customDMGOutputOption;
        /// <summary>
        /// Extra options for "hdiutil create", for example "-format UDBZ".
        /// </summary>
        public string CustomDMGOutputOption
        {
            get => _customDMGOutputOption;
            set
            {
                _customDMGOutputOption = value;

                NotifyPropertyChanged(nameof(CustomDMGOutputOption));
            }
        }

        /// <summary>
        /// Null for -1 or for an index past the end. PackApp then publishes with no profile values.
        /// </summary>
        private ProjectProfile CurrentProfile => (SelectedProfileIndex >= 0 && SelectedProfileIndex < Project.Profiles.Count) ? Project.Profiles[SelectedProfileIndex] : null;
        /// <summary>
        /// Saving needs a selected profile and no packing running.
        /// </summary>
        public bool CanSaveProfile => SelectedProfileIndex >= 0 && !IsRunningAction;

        public ICommand PerformPacking => new RelayCommand(ExecutePackingAction);
        public ICommand SaveMacOSPackingSettings => new RelayCommand(SaveMacOSPackingSettingsToDisk);
        public ICommand ChooseOutputFolder => new RelayCommand(ChooseOutputFolderAction);
        public ICommand ChooseIconFile => new RelayCommand(ChooseIconFileAction);
        /// <summary>
        /// Adds an Info.plist entry with the default values of InfoPlistKeyValuePair, for the user
        /// to fill in.
        /// </summary>
        public ICommand AddInfoPlistValue => new RelayCommand(() => OtherBundleValues.Add(new InfoPlistKeyValuePair()));
        public ICommand RemoveInfoPlistValue => new RelayCommand<InfoPlistKeyValuePair>((o) => OtherBundleValues.Remove(o));
        public ICommand AddFilesToCopy => new RelayCommand(AddFilesToCopyAction);
        /// <summary>
        /// Removes the entry only from the on-screen list; the saved file changes only on save.
        /// </summary>
        public ICommand RemoveFileToCopy => new RelayCommand<AdditionalMacAppFile>((o) => FilesToCopyIntoAppBundle.Remove(o));

        #endregion

        /// <summary>
        /// Set on the first Initialize call so the defaults are shown only once.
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

        private string _packingError;
        /// <summary>
        /// Why the last packing stopped; empty when it finished or is running.
        /// </summary>
        public string PackingError
        {
            get => _packingError;
            set
            {
                _packingError = value;
                NotifyPropertyChanged(nameof(PackingError));
                NotifyPropertyChanged(nameof(HasPackingError));
            }
        }

        /// <summary>
        /// Lets the view show the error only when PackingError holds text.
        /// </summary>
        public bool HasPackingError => !string.IsNullOrEmpty(PackingError);

        /// <summary>
        /// Time between notarization status checks while Apple is still working on the upload.
        /// </summary>
        internal static TimeSpan NotarizationStatusCheckInterval { get; set; } = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Can be called each time the tab is shown. A profile is chosen only while none is
        /// selected.
        /// </summary>
        public void Initialize()
        {
            if (!HasInitialized)
            {
                HasInitialized = true;

                // Shows the default settings before any profile is loaded.
                ShowSettings(null);
            }

            if (SelectedProfileIndex == -1 && Project.Profiles.Count > 0)
            {
                SelectedProfileIndex = 0;
            }
        }

        public string TabName => "macOS Packing";
        public void Cleanup()
        {
        }

        #region Pickers

        private async void ChooseOutputFolderAction()
        {
            // The picker opens at the current output folder. A cancelled or blank choice keeps it.
            string folder = await FileUtilities.SelectFolder(SharedAPIUtilities.AppWindow, OutputFolder);
            if (!string.IsNullOrWhiteSpace(folder))
            {
                OutputFolder = folder;
            }
        }

        private async void ChooseIconFileAction()
        {
            string icon = await FileUtilities.SelectIconFile(SharedAPIUtilities.AppWindow);
            if (!string.IsNullOrWhiteSpace(icon))
            {
                // Stored relative to the project file. PackApp combines it with the project folder
                // again.
                BundleIconPath = Utilities.MakeRelativePath(Project.FilePath, icon);
            }
        }

        private async void AddFilesToCopyAction()
        {
            // The project's folder with a trailing separator, where the picker opens.
            string directoryToOpen = Path.GetDirectoryName(Project.FilePath) + Path.DirectorySeparatorChar;
            var result = await FileUtilities.SelectFileWithTypes(SharedAPIUtilities.AppWindow, null, directoryToOpen, true);
            // A cancelled picker adds nothing.
            if (result != null && result.DidSelectFiles)
            {
                foreach (string file in result.SelectedFiles)
                {
                    // Stored relative to the project file, as the other tabs store chosen files.
                    FilesToCopyIntoAppBundle.Add(new AdditionalMacAppFile() { RelativeFilePathToProject = Utilities.MakeRelativePath(Project.FilePath, file) });
                }
            }
        }

        #endregion

        #region Packing

        /// <summary>
        /// Uses the on-screen values, saved or not. A failed step stops the packing; why is shown
        /// on the console and kept in PackingError.
        /// </summary>
        private async void ExecutePackingAction()
        {
            IsRunningAction = true;
            // Cleared at the start, so an error from an earlier run doesn't stay shown during this
            // one.
            PackingError = "";

            string error;
            try
            {
                // PackApp returns the first failing step's message, or null when every step
                // worked.
                error = await PackApp();
            }
            catch (Exception ex)
            {
                // File system failures (a missing folder, a file in use) stop the packing like a
                // failed step.
                error = ex.Message;
            }

            if (error != null)
            {
                PackingError = error;
                CommandRunner.CommandDisplayer?.ShowCommandOutput($"macOS packing stopped: {error}", ConsoleOutputType.Error);
            }
            else
            {
                // Names the finished bundle, for example /out/App.app.
                CommandRunner.CommandDisplayer?.ShowCommandOutput($"macOS packing finished: {Path.Combine(OutputFolder, OutputName + ".app")}", ConsoleOutputType.Message);
            }

            // Runs in both cases, so saving is enabled again after success or failure.
            IsRunningAction = false;
        }

        /// <summary>
        /// Returns null when every step worked, otherwise why it stopped.
        /// </summary>
        private async Task<string> PackApp()
        {
            // These three build the bundle's path and its CFBundleExecutable. Without them nothing
            // is published.
            if (string.IsNullOrWhiteSpace(OutputName) || string.IsNullOrWhiteSpace(OutputFolder) || string.IsNullOrWhiteSpace(ExecutableName))
            {
                return "The output name, output folder and executable name are needed.";
            }

            // Relative icon paths and relative copy paths are resolved against this folder.
            string projectFolder = Path.GetDirectoryName(Project.FilePath);
            // Example: OutputFolder /out and OutputName App give /out/App.app, with Contents,
            // Contents/MacOS, Contents/Resources and Contents/Frameworks under it.
            string appPath = Path.Combine(OutputFolder, OutputName + ".app");
            string contentsFolder = Path.Combine(appPath, "Contents");
            string macOSFolder = Path.Combine(contentsFolder, "MacOS");
            string resourcesFolder = Path.Combine(contentsFolder, "Resources");
            string frameworksFolder = Path.Combine(contentsFolder, "Frameworks");

            // The publish folder is emptied first, so files from an earlier packing don't end up in
            // this bundle.
            Directory.Delete(Utilities.MacOSPackingPublishSaveLocation, true);
            // The same location is used for every project and profile. The entitlements plist is
            // written here as well.
            string publishFolder = Utilities.MacOSPackingPublishSaveLocation;
            // May be null. The publish then uses a null configuration and the None framework and
            // runtime.
            ProjectProfile profile = CurrentProfile;

            CommandRunner.CommandDisplayer?.ShowCommandOutput($"Publishing {Project.Name} for macOS packing", ConsoleOutputType.Message);
            CommandResult publishResult = await CommandRunner.RunDotnetCommand(
                new PublishCmd()
                {
                    // A copy of the profile whose output is the publish folder, whatever output
                    // folder the profile itself names.
                    Profile = new ProjectProfile()
                    {
                        Configuration = profile?.Configuration,
                        Framework = profile?.Framework ?? FrameworkOptions.None,
                        OtherFrameworkOption = profile?.OtherFrameworkOption,
                        Runtime = profile?.Runtime ?? RuntimeOptions.None,
                        OtherRuntimeOption = profile?.OtherRuntimeOption,
                        UsesDefaultOutputDirectory = false,
                        OutputDirectory = publishFolder,
                    },
                    FilePath = Project.FilePath,
                }).ConfigureAwait(false);

            // A failed publish stops before the bundle is touched, so an earlier bundle stays in
            // place.
            if (!publishResult.DidSucceed)
            {
                return $"Publishing failed with exit code {publishResult.Code}.";
            }

            CommandRunner.CommandDisplayer?.ShowCommandOutput($"Building {appPath}", ConsoleOutputType.Message);
            // An earlier bundle is removed, so it keeps no files that this publish didn't produce.
            if (Directory.Exists(appPath))
            {
                Directory.Delete(appPath, true);
            }

            // Creating these two also creates Contents. MacOS is created by the copy loop below.
            Directory.CreateDirectory(resourcesFolder);
            Directory.CreateDirectory(frameworksFolder);
            // Subfolders are kept: publish/sub/a.dll becomes Contents/MacOS/sub/a.dll. The copy
            // doesn't overwrite, and the bundle was emptied first, so no target exists yet.
            foreach (string file in Directory.GetFiles(publishFolder, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(macOSFolder, Path.GetRelativePath(publishFolder, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }

            // Checked after copying, against the file at the top of Contents/MacOS.
            if (!File.Exists(Path.Combine(macOSFolder, ExecutableName)))
            {
                return $"The published files hold no executable named {ExecutableName}.";
            }

            // Runs before the Resources move, so a file whose extension is in both lists goes to
            // Frameworks. Only files directly in MacOS are moved.
            MoveFilesWithExtensions(macOSFolder, frameworksFolder, ExtensionsToMoveIntoFrameworksFolder);
            MoveFilesWithExtensions(macOSFolder, resourcesFolder, ExtensionsToMoveIntoResourcesFolder);

            string iconFileName = null;
            if (!string.IsNullOrWhiteSpace(BundleIconPath))
            {
                // A relative path is joined to the project folder. An absolute one replaces it
                // when combined.
                string iconPath = Path.GetFullPath(Path.Combine(projectFolder, BundleIconPath));
                if (!File.Exists(iconPath))
                {
                    return $"The icon {iconPath} doesn't exist.";
                }

                // Info.plist names the icon by this file name, inside Resources.
                iconFileName = Path.GetFileName(iconPath);
                File.Copy(iconPath, Path.Combine(resourcesFolder, iconFileName));
            }

            // Only the copies marked CodeSignFileOnCopy go in here. The bundle path is added when
            // signing starts.
            List<string> filesToSign = new List<string>();
            foreach (AdditionalMacAppFile file in FilesToCopyIntoAppBundle)
            {
                // Checked one by one. The first missing file stops the packing, after the earlier
                // ones have been copied.
                string source = Path.GetFullPath(Path.Combine(projectFolder, file.RelativeFilePathToProject));
                if (!File.Exists(source))
                {
                    return $"The file {source} to copy into the app doesn't exist.";
                }

                // Example: AppFolder Resources, SubPathInAppFile img and logo.png give
                // Contents/Resources/img/logo.png. The enum's name is the folder name.
                string targetFolder = Path.Combine(contentsFolder, file.AppFolder.ToString(), file.SubPathInAppFile);
                string target = Path.Combine(targetFolder, Path.GetFileName(source));
                Directory.CreateDirectory(targetFolder);
                File.Copy(source, target, true);

                if (file.CodeSignFileOnCopy)
                {
                    filesToSign.Add(target);
                }
            }

            // Written after every file is in place, so the icon file name is known.
            string infoPlistError = WriteInfoPlist(Path.Combine(contentsFolder, "Info.plist"), iconFileName);
            if (infoPlistError != null)
            {
                return infoPlistError;
            }

            if (CodeSignSoftware)
            {
                // Kept outside the bundle, so it isn't signed or packed with it.
                string entitlementsPath = Path.Combine(publishFolder, "entitlements.plist");
                NSDictionary entitlements = new NSDictionary();
                // Only checked options are written, each as its key set to true.
                foreach (CheckboxInput option in EntitlementOptions.Where(x => x.Value))
                {
                    entitlements[option.Flag] = new NSNumber(true);
                }
                PropertyListParser.SaveAsXml(entitlements, new FileInfo(entitlementsPath));

                // The copied files are signed before the bundle that holds them.
                filesToSign.Add(appPath);
                // Each path is signed with the same identity and entitlements. The first failure
                // stops, so later paths stay unsigned.
                foreach (string path in filesToSign)
                {
                    CommandResult signResult = await CommandRunner.RunOtherCommand(
                        new CustomCmd()
                        {
                            Arguments = $"--force --deep --timestamp --options runtime --entitlements \"{entitlementsPath}\" --sign \"{CodeSigningIdentity}\" \"{path}\"",
                        }, "codesign").ConfigureAwait(false);

                    if (!signResult.DidSucceed)
                    {
                        return $"Signing {path} failed: {signResult.Errors}";
                    }
                }
            }

            // Used both for the upload sent for notarization and for the zip container.
            string zipPath = Path.Combine(OutputFolder, OutputName + ".zip");
            if (NotarizeSoftware)
            {
                // Apple takes a zip of the bundle; the ticket is then stapled to the bundle itself,
                // so any container is made afterwards and carries it.
                CreateZip(appPath, zipPath);

                string notarizationError = await Notarize(zipPath).ConfigureAwait(false);
                if (notarizationError != null)
                {
                    return notarizationError;
                }

                // The upload zip is deleted, so the container step zips the stapled bundle afresh.
                File.Delete(zipPath);

                // A failed staple stops before any container is made.
                CommandResult stapleResult = await CommandRunner.RunOtherCommand(new CustomCmd() { Arguments = $"stapler staple \"{appPath}\"" }, "xcrun").ConfigureAwait(false);
                if (!stapleResult.DidSucceed)
                {
                    return $"Stapling failed: {stapleResult.Errors}";
                }
            }

            // 0 None matches no case, so only the bundle is left.
            switch ((AppContainerOption)SelectedAppContainerTypeIndex)
            {
                case AppContainerOption.Zip:
                    CreateZip(appPath, zipPath);
                    break;

                case AppContainerOption.DMG:
                    // CustomDMGOutputOption goes in unquoted, so it can carry several options. -ov
                    // replaces an existing DMG of the same name.
                    CommandResult dmgResult = await CommandRunner.RunOtherCommand(
                        new CustomCmd()
                        {
                            Arguments = $"create -volname \"{OutputName}\" -srcfolder \"{appPath}\" -ov {CustomDMGOutputOption} \"{Path.Combine(OutputFolder, OutputName + ".dmg")}\"",
                        }, "hdiutil").ConfigureAwait(false);

                    if (!dmgResult.DidSucceed)
                    {
                        return $"Making the disk image failed: {dmgResult.Errors}";
                    }
                    break;
            }

            // Null tells ExecutePackingAction that every step worked.
            return null;
        }

        /// <summary>
        /// Moves the files directly in fromFolder whose names end with one of the comma-separated
        /// extensions; the dot is optional and case is ignored.
        /// </summary>
        private static void MoveFilesWithExtensions(string fromFolder, string toFolder, string extensions)
        {
            // Null gives an empty list, and nothing moves. Example: "dylib,.so" gives .dylib and
            // .so.
            List<string> endings = Utilities.SplitStringAndRemoveEmptyElements(extensions ?? "", ',').Select(x => "." + x.TrimStart('.')).ToList();

            // Files in subfolders are not looked at.
            foreach (string file in Directory.GetFiles(fromFolder))
            {
                if (endings.Any(x => file.EndsWith(x, StringComparison.OrdinalIgnoreCase)))
                {
                    // Keeps the file name and moves the file out of MacOS.
                    File.Move(file, Path.Combine(toFolder, Path.GetFileName(file)));
                }
            }
        }

        /// <summary>
        /// Blank bundle values are left out. Returns why it failed, or null.
        /// </summary>
        private string WriteInfoPlist(string path, string iconFileName)
        {
            // Written from scratch each time, from the on-screen values.
            NSDictionary plist = new NSDictionary();
            // The keys are written in this order. A blank value skips its key; with no icon, for
            // example, CFBundleIconFile is left out.
            foreach ((string key, string value) in new[]
            {
                ("CFBundleName", BundleName),
                ("CFBundleDisplayName", BundleDisplayName),
                ("CFBundleIdentifier", BundleIdentifier),
                ("CFBundleVersion", BundleVersion),
                ("CFBundleShortVersionString", BundleShortVersionString),
                ("CFBundleExecutable", ExecutableName),
                ("CFBundleIconFile", iconFileName),
                ("CFBundlePackageType", "APPL"),
            })
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    plist[key] = new NSString(value);
                }
            }
            // Written even when false, unlike the text keys.
            plist["NSHighResolutionCapable"] = new NSNumber(IsHighResolutionCapable);

            // Set after the fixed keys, so an entry reusing a key replaces it. Among the entries
            // the last one with a key wins.
            foreach (InfoPlistKeyValuePair pair in OtherBundleValues)
            {
                switch (pair.Type)
                {
                    case InfoPlistKeyValueType.Boolean:
                        plist[pair.Key] = new NSNumber(pair.IsChecked);
                        break;

                    case InfoPlistKeyValueType.Integer:
                        // "42" is written as a number. "4.2" stops here with a message, before
                        // anything is written.
                        if (!long.TryParse(pair.Value, out long number))
                        {
                            return $"The Info.plist value of {pair.Key} isn't a whole number: {pair.Value}";
                        }
                        plist[pair.Key] = new NSNumber(number);
                        break;

                    default:
                        // Every other type is written as text. A null value becomes an empty
                        // string.
                        plist[pair.Key] = new NSString(pair.Value ?? "");
                        break;
                }
            }

            // Saved as an XML plist.
            PropertyListParser.SaveAsXml(plist, new FileInfo(path));
            return null;
        }

        /// <summary>
        /// The zip holds the .app folder itself, named from the output folder.
        /// </summary>
        private void CreateZip(string appPath, string zipPath)
        {
            // Each file under the bundle becomes an entry, so folders are not added as entries of
            // their own.
            using (var archive = ZipArchive.Create())
            {
                foreach (string file in Directory.GetFiles(appPath, "*", SearchOption.AllDirectories))
                {
                    // /out/App.app/Contents/Info.plist relative to /out gives
                    // App.app/Contents/Info.plist. Zip entry names use forward slashes.
                    archive.AddEntry(Path.GetRelativePath(OutputFolder, file).Replace(Path.DirectorySeparatorChar, '/'), new FileInfo(file));
                }

                // Any file at zipPath is replaced.
                archive.SaveTo(zipPath, CompressionType.Deflate);
            }
        }

        /// <summary>
        /// Uploads the zip, asks for its status until Apple is no longer working on it, and shows
        /// the issues from its log. Returns why it failed, or null on success.
        /// </summary>
        private async Task<string> Notarize(string zipPath)
        {
            // Both the submit call and the status calls use these same sign-in options.
            string signIn = NotarizationUseNotaryTool ?
                $"--keychain-profile \"{NotarizationKeychainProfileName}\"" :
                $"--username \"{NotarizeUsername}\" --password \"{NotarizePassword}\" --asc-provider \"{NotarizeAscProvider}\"";

            (NSDictionary reply, string error) = await RunXcrun(NotarizationUseNotaryTool ?
                $"notarytool submit \"{zipPath}\" {signIn} --output-format plist" :
                $"altool --notarize-app --primary-bundle-id \"{BundleIdentifier}\" --file \"{zipPath}\" {signIn} --output-format xml").ConfigureAwait(false);
            // Covers a failed xcrun run and errors in its reply.
            if (error != null)
            {
                return error;
            }

            // The ID taken from the upload reply is used by every status call.
            string requestUUID = PlistHandler.GetRequestUUIDAfterInitialUpload(reply);
            if (requestUUID == null)
            {
                return "Notarization gave no request ID.";
            }

            string status;
            do
            {
                // Waits before each check, so with the 30 second default the first status check
                // comes about 30 seconds after the upload.
                await Task.Delay(NotarizationStatusCheckInterval).ConfigureAwait(false);

                (reply, error) = await RunXcrun(NotarizationUseNotaryTool ?
                    $"notarytool info {requestUUID} {signIn} --output-format plist" :
                    $"altool --notarization-info {requestUUID} {signIn} --output-format xml").ConfigureAwait(false);
                if (error != null)
                {
                    return error;
                }

                // The loop goes on as long as PlistHandler reads this status as in progress. A
                // failed status call stops it with that call's error.
                status = PlistHandler.GetNotarizationStatus(reply);
            }
            while (PlistHandler.IsInProgressStatus(status));

            // The log URL comes from the last status reply. A null log shows no issues.
            NotarizationLogFileData log = await PlistHandler.GetLogFileData(PlistHandler.GetLogFileURL(reply)).ConfigureAwait(false);
            foreach (NotarizationIssue issue in log?.Issues ?? new List<NotarizationIssue>())
            {
                CommandRunner.CommandDisplayer?.ShowCommandOutput($"Notarization {issue.Severity}: {issue.Path}: {issue.Message}", ConsoleOutputType.Message);
            }

            // The log's summary is added to a status that isn't success.
            if (!PlistHandler.IsSuccessStatus(status))
            {
                return $"Notarization ended with status {status}. {log?.StatusSummary}";
            }

            return null;
        }

        /// <summary>
        /// Runs xcrun and reads its plist reply; the error is the reply's product errors, or
        /// xcrun's error output when it failed without any.
        /// </summary>
        private async Task<(NSDictionary, string)> RunXcrun(string arguments)
        {
            // The password is given for masking even with notarytool; when it is empty, nothing is
            // masked.
            CommandResult result = await CommandRunner.RunOtherCommand(new PasswordHidingCmd() { Arguments = arguments, Password = NotarizePassword }, "xcrun").ConfigureAwait(false);

            // Parsed before the checks, since a failed run can still write a plist that holds the
            // errors.
            NSDictionary reply = PlistHandler.ParsePlist(result.Output);
            // A failure with no output leaves only xcrun's error stream to report.
            if (!result.DidSucceed && string.IsNullOrWhiteSpace(result.Output))
            {
                return (null, $"xcrun failed: {result.Errors}");
            }
            // Errors in the reply come first, even when xcrun exited with success.
            if (PlistHandler.HasErrors(reply))
            {
                return (null, string.Join(Environment.NewLine, PlistHandler.GetErrors(reply)));
            }
            // Reached with no errors in the reply, but the output was no plist or xcrun failed
            // anyway.
            if (reply == null || !result.DidSucceed)
            {
                return (null, $"xcrun failed: {result.Errors}");
            }

            return (reply, null);
        }

        /// <summary>
        /// Shows its arguments with the notarization password masked, so it doesn't reach the
        /// console.
        /// </summary>
        private class PasswordHidingCmd : CustomCmd
        {
            public string Password { get; set; }

            public override string BuildCommandForDisplay()
            {
                // Every place the password appears in the shown text is replaced. Only this shown
                // form is masked.
                return string.IsNullOrEmpty(Password) ? BuildCommand() : BuildCommand().Replace(Password, "********");
            }
        }

        #endregion

        private async void SaveMacOSPackingSettingsToDisk()
        {
            if (CurrentProfile != null)
            {
                // Path of the settings file for the selected profile. Without a profile nothing is
                // saved.
                string fileName = Utilities.GetMacOSPackingSettingsSaveLocation(CurrentProfile);

                SavedMacOSPackingSettings settingsSave = new SavedMacOSPackingSettings()
                {
                    OutputName = OutputName,
                    OutputFolder = OutputFolder,
                    ExecutableName = ExecutableName,
                    BundleName = BundleName,
                    BundleDisplayName = BundleDisplayName,
                    BundleIconPath = BundleIconPath,
                    BundleIdentifier = BundleIdentifier,
                    BundleVersion = BundleVersion,
                    BundleShortVersionString = BundleShortVersionString,
                    IsHighResolutionCapable = IsHighResolutionCapable,
                    OtherBundleValues = OtherBundleValues.ToList(),
                    FilesToCopyIntoAppBundle = FilesToCopyIntoAppBundle.ToList(),
                    CodeSignSoftware = CodeSignSoftware,
                    CodeSigningIdentity = CodeSigningIdentity,
                    NotarizeSoftware = NotarizeSoftware,
                    NotarizeUsername = NotarizeUsername,
                    NotarizePassword = NotarizePassword,
                    NotarizeAscProvider = NotarizeAscProvider,
                    EntitlementOptions = EntitlementOptions,
                    SelectedAppContainerTypeIndex = SelectedAppContainerTypeIndex,
                    CustomDMGOutputOption = CustomDMGOutputOption,
                    NotarizationKeychainProfileName = NotarizationKeychainProfileName,
                    NotarizationUseNotaryTool = NotarizationUseNotaryTool,
                    ExtensionsToMoveIntoFrameworksFolder = ExtensionsToMoveIntoFrameworksFolder,
                    ExtensionsToMoveIntoResourcesFolder = ExtensionsToMoveIntoResourcesFolder,
                };

                // Keeps the UUID of the settings that were loaded or saved last.
                if (_currentSavedSettings != null)
                {
                    settingsSave.UUID = _currentSavedSettings.UUID;
                }

                // The cache is updated before the write, so switching profiles during it still
                // brings these values back.
                _currentSavedSettings = settingsSave;
                _settingsCache[CurrentProfile.UUID] = settingsSave;

                // Replaces any earlier file at this path.
                using (FileStream fs = File.Create(fileName))
                {
                    await JsonSerializer.SerializeAsync(fs, settingsSave, Utilities.GetDotnetOptionSerializerOptions());
                }
            }
        }

        private SavedMacOSPackingSettings _currentSavedSettings;
        private Dictionary<Guid, SavedMacOSPackingSettings> _settingsCache;

        /// <summary>
        /// Looks in the cache first, then in the profile's file, and otherwise shows the defaults.
        /// The file read is asynchronous, so the selection can change before it ends.
        /// </summary>
        private async void LoadSavedMacOSPackingSettings(ProjectProfile profile)
        {
            bool foundFile = false;

            if (profile != null)
            {
                if (_settingsCache.ContainsKey(profile.UUID))
                {
                    _currentSavedSettings = _settingsCache[profile.UUID];

                    ShowSettings(_currentSavedSettings);

                    foundFile = true;
                }
                else
                {
                    string fileToCheck = Utilities.GetMacOSPackingSettingsSaveLocation(profile);

                    if (File.Exists(fileToCheck))
                    {
                        using (FileStream fs = File.OpenRead(fileToCheck))
                        {
                            // A file whose JSON reads as null gives null settings, and
                            // ShowSettings then shows the defaults.
                            var settings = await JsonSerializer.DeserializeAsync<SavedMacOSPackingSettings>(fs, Utilities.GetDotnetOptionSerializerOptions());

                            // A profile chosen while the file was read keeps the form; these
                            // values wait in the cache.
                            if (profile.UUID != CurrentProfile?.UUID)
                            {
                                _settingsCache[profile.UUID] = settings;
                                // Leaves the form and _currentSavedSettings to the load started by
                                // the newer selection.
                                return;
                            }

                            _currentSavedSettings = settings;

                            _settingsCache[profile.UUID] = _currentSavedSettings;

                            ShowSettings(_currentSavedSettings);

                            foundFile = true;
                        }
                    }
                }
            }

            // Reached with no profile, or with no cache entry and no file. The next save then
            // starts with a new settings object.
            if (!foundFile)
            {
                ShowSettings(null);

                _currentSavedSettings = null;
            }
        }

        /// <summary>
        /// Null settings give the defaults: the names come from the project, and notarization uses
        /// notarytool.
        /// </summary>
        private void ShowSettings(SavedMacOSPackingSettings settings)
        {
            // These default values are never written unless the user saves them.
            settings ??= new SavedMacOSPackingSettings()
            {
                OutputName = Project.Name,
                ExecutableName = Project.Name,
                BundleName = Project.Name,
                NotarizationUseNotaryTool = true,
            };

            OutputName = settings.OutputName;
            OutputFolder = settings.OutputFolder;
            ExecutableName = settings.ExecutableName;
            BundleName = settings.BundleName;
            BundleDisplayName = settings.BundleDisplayName;
            BundleIconPath = settings.BundleIconPath;
            BundleIdentifier = settings.BundleIdentifier;
            BundleVersion = settings.BundleVersion;
            BundleShortVersionString = settings.BundleShortVersionString;
            IsHighResolutionCapable = settings.IsHighResolutionCapable;
            // New collections are made, so adding or removing entries on screen doesn't change the
            // cached list. The entries themselves are the same objects.
            OtherBundleValues = new ObservableCollection<InfoPlistKeyValuePair>(settings.OtherBundleValues ?? new List<InfoPlistKeyValuePair>());
            FilesToCopyIntoAppBundle = new ObservableCollection<AdditionalMacAppFile>(settings.FilesToCopyIntoAppBundle ?? new List<AdditionalMacAppFile>());
            ExtensionsToMoveIntoFrameworksFolder = settings.ExtensionsToMoveIntoFrameworksFolder;
            ExtensionsToMoveIntoResourcesFolder = settings.ExtensionsToMoveIntoResourcesFolder;
            CodeSignSoftware = settings.CodeSignSoftware;
            CodeSigningIdentity = settings.CodeSigningIdentity;
            // Rebuilt from the enum, so entitlements missing from the saved list still get a
            // checkbox.
            EntitlementOptions = GetEntitlementOptions(settings.EntitlementOptions);
            NotarizeSoftware = settings.NotarizeSoftware;
            NotarizationUseNotaryTool = settings.NotarizationUseNotaryTool;
            NotarizationKeychainProfileName = settings.NotarizationKeychainProfileName;
            NotarizeUsername = settings.NotarizeUsername;
            NotarizePassword = settings.NotarizePassword;
            NotarizeAscProvider = settings.NotarizeAscProvider;
            SelectedAppContainerTypeIndex = settings.SelectedAppContainerTypeIndex;
            CustomDMGOutputOption = settings.CustomDMGOutputOption;
        }

        /// <summary>
        /// One checkbox per entitlement (None is no entitlement), matched to the saved ones by
        /// InputEnumNumber; entitlements not saved take their default. .NET's runtime needs the
        /// first ones under the hardened runtime, so those start checked.
        /// </summary>
        private static List<CheckboxInput> GetEntitlementOptions(List<CheckboxInput> savedOptions)
        {
            // The options come in the enum's order, without None.
            List<CheckboxInput> options = new List<CheckboxInput>();

            foreach (MacOSEntitlementOptions option in Enum.GetValues<MacOSEntitlementOptions>().Where(x => x != MacOSEntitlementOptions.None))
            {
                (string name, string key, bool defaultValue) = option switch
                {
                    MacOSEntitlementOptions.AllowExecutionOfJITCode => ("Allow execution of JIT-compiled code", "com.apple.security.cs.allow-jit", true),
                    MacOSEntitlementOptions.AllowUnsignedExecutableMemory => ("Allow unsigned executable memory", "com.apple.security.cs.allow-unsigned-executable-memory", true),
                    MacOSEntitlementOptions.AllowDYLDEnvironmentVariables => ("Allow DYLD environment variables", "com.apple.security.cs.allow-dyld-environment-variables", true),
                    MacOSEntitlementOptions.DisableLibraryValidation => ("Disable library validation", "com.apple.security.cs.disable-library-validation", true),
                    MacOSEntitlementOptions.DisableExecutableMemoryProtection => ("Disable executable memory protection", "com.apple.security.cs.disable-executable-page-protection", false),
                    MacOSEntitlementOptions.DebuggingToolCanAttachToOtherProcessesPorts => ("Debugging tool (attach to other processes)", "com.apple.security.cs.debugger", false),
                    MacOSEntitlementOptions.AudioInputAllowed => ("Audio input", "com.apple.security.device.audio-input", false),
                    MacOSEntitlementOptions.CameraAllowed => ("Camera", "com.apple.security.device.camera", false),
                    MacOSEntitlementOptions.LocationServicesAllowed => ("Location services", "com.apple.security.personal-information.location", false),
                    MacOSEntitlementOptions.AddressBookAllowed => ("Address book", "com.apple.security.personal-information.addressbook", false),
                    MacOSEntitlementOptions.CalendarsAllowed => ("Calendars", "com.apple.security.personal-information.calendars", false),
                    MacOSEntitlementOptions.PhotosLibraryAccessAllowed => ("Photos library", "com.apple.security.personal-information.photos-library", false),
                    MacOSEntitlementOptions.AppleEventsAllowed => ("Apple Events", "com.apple.security.automation.apple-events", false),
                    // An entitlement added to the enum needs its name and key here.
                    _ => throw new ArgumentOutOfRangeException(nameof(option)),
                };

                // Matched by enum number, not by position, so saved states follow their
                // entitlement even when the list order changes.
                CheckboxInput saved = savedOptions?.FirstOrDefault(x => x.InputEnumNumber == (int)option);
                // A saved checkbox keeps its state; a missing one takes the default. allow-jit,
                // for example, starts checked.
                options.Add(new CheckboxInput(name)
                {
                    Flag = key,
                    InputEnumNumber = (int)option,
                    DefaultValue = defaultValue,
                    Value = saved?.Value ?? defaultValue,
                });
            }

            // Holds one checkbox for each enum value other than None.
            return options;
        }
    }
}
