/*
 * Manages .NET tools in a view model: it lists installed tools (global ones plus those found in
 * each saved tool folder) in AvailableTools sorted by PackageID, and downloads a browsable
 * catalogue whose IsInstalled flags come from matching PackageID against AvailableTools. Each
 * command opens a dialog and, on confirmation, runs a dotnet CLI command through CommandRunner,
 * with ActionText and IsRunningAction set around the work. The folder list is kept in
 * ToolLocations and written back to application settings as a StringCollection after every add or
 * remove. After successful installs and uninstalls, AvailableTools and the catalogue entries are
 * both updated so the two tabs agree.
 */
#nullable enable
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TelleBex.ViewModels
{
    class ManageToolsViewModel : BaseViewModel
    {
        public ManageToolsViewModel(Interfaces.IChangeViewModel viewModelChanger) : base(viewModelChanger)
        {
            // The saved setting may be absent, so the null-conditional chain with the ?? fallback
            // yields an empty list; the folders are then sorted before they are wrapped for
            // binding.
            List<string> locs = Properties.Settings.Default.ToolLocations?.Cast<string>()?.ToList() ?? new List<string>();
            locs.Sort();
            ToolLocations = new ObservableCollection<string>(locs);
            IsRunningAction = false;
            _hasLoadedBrowsableToolsOnce = false;
            _browsableTools = new List<Models.ToolDownloadInfo>();
            _filteredBrowsableTools = new List<Models.ToolDownloadInfo>();

            _selectedTabIndex = 0;
            ActionText = "";
            SearchToolsText = "";

            // Initialize is async void, so the constructor returns before any tools are loaded,
            // and AvailableTools stays unset until the first ReloadTools finishes.
            Initialize();
        }

        private async void Initialize()
        {
            await ReloadTools();
        }

        /// <summary>
        /// Scans the global tools first and then each folder in turn, one await after another. It
        /// merges the results and replaces AvailableTools with a new sorted collection instead of
        /// changing the existing one. Catalogue IsInstalled flags are not touched here.
        /// </summary>
        private async Task ReloadTools()
        {
            this.ActionText = "Loading tools...";
            this.IsRunningAction = true;

            List<Models.DotnetTool> tools = new List<Models.DotnetTool>();
            // The first argument marks the global scan, which is given an empty location.
            tools.AddRange(await Models.DotnetTool.LoadTools(true, ""));
            foreach (string loc in ToolLocations)
            {
                tools.AddRange(await Models.DotnetTool.LoadTools(false, loc));
            }

            // Ordering by PackageID keeps one order across reloads; for example, tools scanned as
            // "b" then "a" are listed as "a", "b".
            this.AvailableTools = new ObservableCollection<Models.DotnetTool>(tools.OrderBy(x => x.PackageID));

            this.IsRunningAction = false;
        }

        private int _selectedTabIndex;
        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            // Tab index 2 starts the catalogue download the first time it is selected. The flag is
            // set as soon as the async void load has started, not when it finishes. Returning to
            // the tab later does not download again; ReloadBrowsableTools does that on request.
            set
            {
                _selectedTabIndex = value;
                NotifyPropertyChanged("SelectedTabIndex");

                // pre-load the browsable tool list first time when user selects browsable tools tab
                if (_selectedTabIndex == 2 && !_hasLoadedBrowsableToolsOnce)
                {
                    LoadBrowsableToolsList();
                    _hasLoadedBrowsableToolsOnce = true;
                }
            }
        }

        private ObservableCollection<string> _toolLocations;
        public ObservableCollection<string> ToolLocations
        {
            get { return _toolLocations; }
            private set
            {
                this._toolLocations = value;
                NotifyPropertyChanged("ToolLocations");
            }
        }

        private ObservableCollection<Models.DotnetTool> _availableTools;
        public ObservableCollection<Models.DotnetTool> AvailableTools
        {
            get { return _availableTools; }
            private set
            {
                this._availableTools = value;
                NotifyPropertyChanged("AvailableTools");
            }
        }

        private bool _isRunningAction;
        public bool IsRunningAction
        {
            get { return this._isRunningAction; }
            set
            {
                this._isRunningAction = value;
                NotifyPropertyChanged("IsRunningAction");
            }
        }

        private string _actionText;
        public string ActionText
        {
            get { return _actionText; }
            set
            {
                _actionText = value;
                NotifyPropertyChanged("ActionText");
            }
        }

        /// <summary>
        /// Holds the full catalogue sorted by Name. FilteredBrowsableTools is either this same list
        /// instance, when the search is blank, or a filtered copy of it.
        /// </summary>
        private List<Models.ToolDownloadInfo> _browsableTools;
        public List<Models.ToolDownloadInfo> BrowsableTools
        {
            get { return _browsableTools; }
            set
            {
                _browsableTools = value;
                NotifyPropertyChanged("BrowsableTools");
            }
        }

        private List<Models.ToolDownloadInfo> _filteredBrowsableTools;
        public List<Models.ToolDownloadInfo> FilteredBrowsableTools
        {
            get { return _filteredBrowsableTools; }
            set
            {
                _filteredBrowsableTools = value;
                NotifyPropertyChanged("FilteredBrowsableTools");
            }
        }

        private string _searchToolsText;
        public string SearchToolsText
        {
            get { return _searchToolsText; }
            // Each change of search text re-filters at once, so the filtered list always matches
            // the current text.
            set
            {
                _searchToolsText = value;
                NotifyPropertyChanged("SearchToolsText");
                FilterBrowsableTools();
            }
        }

        /// <summary>
        /// Each access to a command property builds a new RelayCommand instance.
        /// </summary>
        public ICommand GoBackToMainMenu
        {
            get { return new Helpers.RelayCommand(PopViewModel); }
        }

        public ICommand UpdateTool
        {
            get
            {
                return new Helpers.RelayCommand<Models.DotnetTool>(UpdateDotnetTool);
            }
        }

        public ICommand UninstallTool
        {
            get
            {
                return new Helpers.RelayCommand<Models.DotnetTool>(UninstallDotnetTool);
            }
        }

        /// <summary>
        /// Removes the tool from the list only after the CLI reports success, and clears the
        /// matching catalogue entry's IsInstalled once no copy is left, so the browse tab shows it
        /// as installable again.
        /// </summary>
        private async void UninstallDotnetTool(Models.DotnetTool tool)
        {
            string msg = $"Are you sure you want to uninstall the tool {tool.PackageID}?";
            // Only the confirm button goes ahead; any other result cancels.
            if (await Helpers.SharedAPIUtilities.ShowDialog(new Views.Dialogs.AreYouSureDialog("Warning!", msg, "OK", "Cancel")) == Enums.DialogResult.PrimaryAction)
            {
                this.ActionText = "Uninstalling tool...";
                this.IsRunningAction = true;

                // The tool's own IsGlobal and InstallDirectory are passed so the CLI removes that
                // particular install.
                var response = await Helpers.CommandRunner.RunDotnetCommand(new Models.Commands.ToolCommands.UninstallCmd()
                {
                    PackageName = tool.PackageID,
                    IsGlobalTool = tool.IsGlobal,
                    ToolPath = tool.InstallDirectory
                });
               
                if (response.DidSucceed)
                {
                    _ = AvailableTools.Remove(tool);

                    // A copy in another location keeps the catalogue entry installed.
                    Models.ToolDownloadInfo info = _browsableTools.Where(x => x.PackageID == tool.PackageID).FirstOrDefault();
                    if (info != null)
                        info.IsInstalled = AvailableTools.Any(x => x.PackageID == tool.PackageID);
                }

                this.IsRunningAction = false;
            }
        }

        /// <summary>
        /// Opens the dialog with the package name filled in. On confirmation it takes the source,
        /// config file, framework and verbosity from the dialog, but keeps the package, global flag
        /// and path of the existing tool, so the update lands where the tool already is.
        /// AvailableTools is not reloaded afterwards.
        /// </summary>
        private async void UpdateDotnetTool(Models.DotnetTool tool)
        {
            ViewModels.Dialogs.InstallUpdateToolDialogViewModel viewModel = new ViewModels.Dialogs.InstallUpdateToolDialogViewModel(true)
            {
                PackageName = tool.PackageID
            };

            if (await Helpers.SharedAPIUtilities.ShowDialog(new Views.Dialogs.InstallUpdateToolDialog(viewModel)) == Enums.DialogResult.PrimaryAction)
            {
                this.ActionText = "Updating tool...";
                this.IsRunningAction = true;

                await Helpers.CommandRunner.RunDotnetCommand(new Models.Commands.ToolCommands.UpdateCmd()
                {
                    NugetSource = viewModel.NugetSource,
                    NugetConfigFilePath = viewModel.NugetConfigFilePath,
                    TargetFramework = viewModel.TargetFramework,
                    PackageName = tool.PackageID,
                    InstallGlobally = tool.IsGlobal,
                    ToolPath = tool.InstallDirectory,
                    Verbosity = viewModel.VerbosityForCLI
                });

                this.IsRunningAction = false;
            }
        }

        public ICommand AddFolder
        {
            get { return new Helpers.RelayCommand(AddToolsFolder); }
        }

        private async void AddToolsFolder()
        {
            // An unlicensed user only sees the license dialog, and nothing is added.
            if (Helpers.LicenseManager.IsLicensed == false)
            {
                Helpers.SharedAPIUtilities.ShowLicenseDialog();
                return;
            }
            string? folderName = await Helpers.FileUtilities.SelectFolder(Helpers.SharedAPIUtilities.AppWindow, "", true, System.Environment.SpecialFolder.Personal);
            // A blank selection or a folder already in the list is skipped. Contains is an exact
            // string match, so the same folder written with a trailing separator counts as new.
            if (!string.IsNullOrWhiteSpace(folderName) && !ToolLocations.Contains(folderName))
            {
                this.ActionText = "Adding tools folder...";
                this.IsRunningAction = true;

                // The new folder is appended, so ToolLocations is only sorted again when the view
                // model is next constructed.
                this.ToolLocations.Add(folderName);
                // The settings value is rebuilt from the whole current list, so the saved folders
                // always mirror ToolLocations exactly.
                System.Collections.Specialized.StringCollection col = new System.Collections.Specialized.StringCollection();
                col.AddRange(ToolLocations.ToArray());
                Properties.Settings.Default.ToolLocations = col;
                Properties.Settings.Default.Save();

                // Only the new folder is scanned; its tools are merged with the current list and
                // the result is re-sorted by PackageID.
                var localTools = await Models.DotnetTool.LoadTools(false, folderName);
                var newTools = AvailableTools.ToList();
                newTools.AddRange(localTools);
                this.AvailableTools = new ObservableCollection<Models.DotnetTool>(newTools.OrderBy(x => x.PackageID));

                this.IsRunningAction = false;
            }
        }

        public ICommand RemoveFolder
        {
            get { return new Helpers.RelayCommand<string>(RemoveToolsFolder); }
        }
        private async void RemoveToolsFolder(string folder)
        {
            string msg = $"Are you sure you want to remove the folder {folder} and uninstall all tools it contains?";
            if (await Helpers.SharedAPIUtilities.ShowDialog(new Views.Dialogs.AreYouSureDialog("Warning!", msg, "OK", "Cancel")) == Enums.DialogResult.PrimaryAction)
            {
                this.ActionText = "Removing tools folder and uninstalling tools...";
                this.IsRunningAction = true;

                List<Models.DotnetTool> currentTools = AvailableTools.ToList();
                // This query is lazy and runs over currentTools during the loop, so currentTools
                // must not change before the loop ends, or enumeration would throw.
                var toolsToBeUninstalled = currentTools.Where(x => x.InstallDirectory == folder);

                // uninstall all tools this folder contains
                foreach (var tool in toolsToBeUninstalled)
                {
                    // Uninstalls run one at a time, each awaited before the next starts.
                    var response = await Helpers.CommandRunner.RunDotnetCommand(new Models.Commands.ToolCommands.UninstallCmd()
                    {
                        PackageName = tool.PackageID,
                        IsGlobalTool = tool.IsGlobal,
                        ToolPath = tool.InstallDirectory
                    });
                    if (response.DidSucceed)
                    {
                        Models.ToolDownloadInfo info = _browsableTools.Where(x => x.PackageID == tool.PackageID).FirstOrDefault();
                        if (info != null)
                            info.IsInstalled = currentTools.Any(x => x.PackageID == tool.PackageID && x.InstallDirectory != folder);
                    }
                }

                // remove all tools uninstalled
                currentTools.RemoveAll(x => x.InstallDirectory == folder);
                this.AvailableTools = new ObservableCollection<Models.DotnetTool>(currentTools.OrderBy(x => x.PackageID));

                // remove location from locations list
                this.ToolLocations.Remove(folder);
                System.Collections.Specialized.StringCollection col = new System.Collections.Specialized.StringCollection();
                col.AddRange(ToolLocations.ToArray());
                Properties.Settings.Default.ToolLocations = col;
                Properties.Settings.Default.Save();

                this.IsRunningAction = false;
            }
        }

        public ICommand AddTool
        {
            get { return new Helpers.RelayCommand(ShowAddToolDialog); }
        }

        /// <summary>
        /// Shared by the Add Tool command and the catalogue's install path. It returns true only
        /// when the dialog is confirmed and the CLI reports success; a cancel or a failed install
        /// returns false.
        /// </summary>
        private async Task<bool> ShowAddToolDialogForPackageID(string? packageID)
        {
            bool didInstall = false;
            ViewModels.Dialogs.InstallUpdateToolDialogViewModel viewModel = new ViewModels.Dialogs.InstallUpdateToolDialogViewModel(false);
            // A null package ID becomes an empty name, so the dialog opens with a blank package
            // field.
            viewModel.PackageName = packageID ?? "";

            if (await Helpers.SharedAPIUtilities.ShowDialog(new Views.Dialogs.InstallUpdateToolDialog(viewModel)) == Enums.DialogResult.PrimaryAction)
            {
                this.ActionText = "Installing tool...";
                this.IsRunningAction = true;

                // The install location string "Global" selects a global install; any other value
                // is taken as the tool path.
                var response = await Helpers.CommandRunner.RunDotnetCommand(new Models.Commands.ToolCommands.InstallCmd()
                {
                    NugetSource = viewModel.NugetSource,
                    NugetConfigFilePath = viewModel.NugetConfigFilePath,
                    TargetFramework = viewModel.TargetFramework,
                    PackageName = viewModel.PackageName,
                    InstallGlobally = viewModel.SelectedInstallLocation == "Global",
                    ToolPath = viewModel.SelectedInstallLocation,
                    Verbosity = viewModel.VerbosityForCLI,
                    Version = viewModel.Version
                });
                
                if (response.DidSucceed)
                {
                    // The whole list is rescanned, because the install may have gone to the global
                    // location or to any folder.
                    await ReloadTools();
                    didInstall = true;
                }

                this.IsRunningAction = false;
            }
            return didInstall;
        }

        private async void ShowAddToolDialog()
        {
            _ = await ShowAddToolDialogForPackageID("");
        }

        public ICommand RunTool
        {
            get { return new Helpers.RelayCommand(ShowRunToolDialog); }
        }

        private async void ShowRunToolDialog()
        {
            // The dialog gets a copy of the list, and its SelectedToolIndex is then used to index
            // AvailableTools, so the two must keep the same order.
            ViewModels.Dialogs.RunToolDialogViewModel viewModel = new ViewModels.Dialogs.RunToolDialogViewModel(AvailableTools.ToList());

            if (await Helpers.SharedAPIUtilities.ShowDialog(new Views.Dialogs.RunToolDialog(viewModel)) == Enums.DialogResult.PrimaryAction)
            {
                // An index out of range, such as -1 when nothing is selected, ends the command
                // without entering the busy state.
                if (viewModel.SelectedToolIndex < 0 || viewModel.SelectedToolIndex >= AvailableTools.Count)
                    return;

                this.ActionText = "Running tool...";
                this.IsRunningAction = true;

                var cmdToRun = new Models.Commands.CustomCmd()
                {
                    Arguments = viewModel.Arguments,
                    StartDirectory = !string.IsNullOrWhiteSpace(viewModel.RunInDirectory) ? viewModel.RunInDirectory : null
                };

                var tool = AvailableTools[viewModel.SelectedToolIndex];

                // A local tool is run by its full quoted path, so paths with spaces stay one
                // argument: location C:\tools with command foo gives "C:\tools\foo". A global tool
                // is run by its bare command name.
                string commandToRun = !tool.IsGlobal ? 
                    ("\"" + tool.InstallationLocation + System.IO.Path.DirectorySeparatorChar + tool.Command + "\"") : tool.Command; 
                await Helpers.CommandRunner.RunOtherCommand(cmdToRun, commandToRun);

                this.IsRunningAction = false;
            }
        }

        public ICommand ReloadBrowsableTools
        {
            get { return new Helpers.RelayCommand(LoadBrowsableToolsList); }
        }

        public ICommand SubmitToolSuggestions
        {
            get { return new Helpers.RelayCommand(OpenBrowserToToolSuggestionURL); }
        }

        public ICommand InstallUninstallBrowsableTool
        {
            get
            {
                return new Helpers.RelayCommand<Models.ToolDownloadInfo>((o) =>
                {
                    ToggleBrowsableToolInstalled(o);
                });
            }
        }

        private void FilterBrowsableTools()
        {
            // Blank or whitespace-only text shows the whole catalogue, using the same list
            // instance.
            if (string.IsNullOrWhiteSpace(_searchToolsText))
            {
                this.FilteredBrowsableTools = this.BrowsableTools;
                return;
            }
            // Matching is a case-insensitive substring test on Name, PackageID and Description.
            // For example, "FORMAT" is lowered to "format" and matches the package ID
            // dotnet-format.
            string searchText = _searchToolsText.ToLowerInvariant();
            this.FilteredBrowsableTools = this.BrowsableTools.Where(x => (
                x.Name.ToLowerInvariant().Contains(searchText) ||
                x.PackageID.ToLowerInvariant().Contains(searchText) ||
                x.Description.ToLowerInvariant().Contains(searchText))).ToList();
        }

        /// <summary>
        /// When the download fails, the previous catalogue and filtered list are kept and only the
        /// busy state is cleared.
        /// </summary>
        private async void LoadBrowsableToolsList()
        {
            this.ActionText = "Loading browsable tools...";
            this.IsRunningAction = true;

            Models.OperationResultWithData<List<Models.ToolDownloadInfo>> response = await Helpers.ToolTemplateListDownloader.GetToolList();
            if (response.DidSucceed)
            {
                // The catalogue is sorted by Name here, while installed tools are sorted by
                // PackageID.
                this.BrowsableTools = response.Data.OrderBy(x => x.Name).ToList();
                foreach (var tool in this.BrowsableTools)
                {
                    // An entry counts as installed when any listed tool has the same PackageID,
                    // wherever that tool is installed.
                    if (_availableTools.Any(x => x.PackageID == tool.PackageID))
                        tool.IsInstalled = true;
                    else
                        tool.IsInstalled = false;
                }
                // The current search text is applied again so the freshly loaded catalogue is
                // shown already filtered.
                this.FilterBrowsableTools();
            }

            this.IsRunningAction = false;
        }

        private void OpenBrowserToToolSuggestionURL()
        {
            Helpers.Utilities.OpenBrowserToURL(Helpers.Constants.SuggestToolTemplateURL);
        }

        private bool _hasLoadedBrowsableToolsOnce;
        /// <summary>
        /// Toggles a catalogue entry. An installed entry is uninstalled after the user confirms; an
        /// uninstalled one opens the install dialog with its package ID filled in.
        /// </summary>
        private async void ToggleBrowsableToolInstalled(Models.ToolDownloadInfo info)
        {
            if (info.IsInstalled)
            {
                string msg = $"Are you sure you want to uninstall the {info.Name} tool?";
                if (await Helpers.SharedAPIUtilities.CheckWithUser("Warning!", msg, "OK", "Cancel") == true)
                {
                    // Matches by PackageID alone, so when the same package is installed in several
                    // places only the first match in sorted order is uninstalled, and the
                    // catalogue entry stays installed until the last copy is.
                    Models.DotnetTool tool = _availableTools.Where(x => x.PackageID == info.PackageID).FirstOrDefault();
                    if (tool != null)
                    {
                        this.ActionText = "Uninstalling tool...";
                        this.IsRunningAction = true;

                        var response = await Helpers.CommandRunner.RunDotnetCommand(new Models.Commands.ToolCommands.UninstallCmd()
                        {
                            PackageName = tool.PackageID,
                            IsGlobalTool = tool.IsGlobal,
                            ToolPath = tool.InstallDirectory
                        });

                        if (response.DidSucceed)
                        {
                            _ = AvailableTools.Remove(tool);
                            info.IsInstalled = AvailableTools.Any(x => x.PackageID == info.PackageID);
                        }
                        this.IsRunningAction = false;
                    }
                }
            }
            else
            {
                // The flag is set only when the helper reports success; by then the helper has
                // already reloaded AvailableTools.
                if (await ShowAddToolDialogForPackageID(info.PackageID))
                {
                    info.IsInstalled = true;
                }
            }
        }

    }
}
