/*
 * Drives a dialog for installing or updating a dotnet new template across three tabs: entering
 * package details directly, searching NuGet, or installing from a Git clone URL. A search result
 * chosen on the search tab copies its id and version into the first tab and switches to it. Search
 * and version loading call NuGetSearcher, and search is gated on licensing. Their busy flags,
 * together with the Git-install flag, feed IsRunningAction for IActionRunner. Many getters are
 * derived values whose notifications are raised from the setters they depend on.
 */
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.Models.Commands;
using NuGet.Versioning;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace TelleBex.ViewModels.Dialogs {
    internal class SearchForTemplateDialogViewModel : ChangeNotifier, IActionRunner {
        #region Constructor
        /// <summary>
        /// SearchForTemplateDialogViewModel provides a view model for the SearchForTemplateDialog.
        /// </summary>
        /// <param name="isUpdate">If true, this is an update. Otherwise, it is an install.</param>
        public SearchForTemplateDialogViewModel(bool isUpdate = false) {
            // IsUpdate has a private setter, so the mode chosen here stays fixed for the dialog's
            // lifetime. Its setter also refreshes IsInstall and PackageNameGridRow.
            IsUpdate = isUpdate;
            IsInstallingFromGit = false;
        }

        public IDialogHandler DialogHandler { get; set; } //allows us to care the click of the search button sort of outside the domain of this viewmodel
        #endregion

        #region Properties
        #region Basic Properties
        bool _isUpdate;
        /// <summary>
        /// Is the search dialog box for an update operation? Otherwise, install.
        /// </summary>
        public bool IsUpdate {
            get { return _isUpdate; }
            private set {
                _isUpdate = value;
                NotifyPropertyChanged(nameof(IsUpdate));
                NotifyPropertyChanged(nameof(IsInstall));
                NotifyPropertyChanged(nameof(PackageNameGridRow));
            }
        }


        /// <summary>
        /// Tab index 0 is the direct-entry tab and 2 is the Git tab; any other index, such as 1,
        /// counts as neither.
        /// </summary>
        public bool IsOnFirstTab => _selectedTabIndex == 0;
        public bool IsOnGitTab => _selectedTabIndex == 2;

        int _selectedTabIndex;
        public int SelectedTabIndex {
            get { return _selectedTabIndex; }
            set {
                _selectedTabIndex = value;
                NotifyPropertyChanged(nameof(SelectedTabIndex));
                NotifyPropertyChanged(nameof(IsOnFirstTab));
                NotifyPropertyChanged(nameof(IsOnGitTab));
                // PrimaryButtonText depends on the tab, so it is refreshed on every tab change.
                NotifyPropertyChanged(nameof(PrimaryButtonText));
            }
        }
        /// <summary>
        /// In update mode the package name moves down one grid row (1 instead of 0).
        /// </summary>
        public int PackageNameGridRow => IsUpdate ? 1 : 0;

        public string PrimaryButtonText {
            get {
                // Off the first tab the primary button has no text; on it, the label follows the
                // update or install mode.
                if (!IsOnFirstTab) {
                    return "";
                }
                if (IsUpdate) {
                    return "Update Template";
                }
                return "Install Template";
            }
        }
        /// <summary>
        /// Is this flyout operate a tool install operation?
        /// </summary>
        public bool IsInstall => !_isUpdate;
        #endregion
        #region First Tab
        string _packageName;
        /// <summary>
        /// The package to install. Equivalent to 'PACKAGE_NAME' in the guide here: https://docs.microsoft.com/en-us/dotnet/core/tools/dotnet-new-install
        /// </summary>
        public string PackageName {
            get { return _packageName; }
            set {
                _packageName = value;
                NotifyPropertyChanged(nameof(PackageName));
            }
        }

        string _nugetSource;
        /// <summary>
        /// The nuget source to install from, default is nuget.org
        /// </summary>
        public string NugetSource {
            get { return _nugetSource; }
            set {
                _nugetSource = value;
                NotifyPropertyChanged(nameof(NugetSource));
            }
        }

        string _targetFramework;
        public string TargetFramework {
            get { return _targetFramework; }
            set {
                _targetFramework = value;
                NotifyPropertyChanged(nameof(TargetFramework));
            }
        }
        #endregion
        #region Second Tab

        bool _installGlobally;
        /// <summary>
        /// Used for 2.x, install packages globally
        /// </summary>
        public bool InstallGlobally {
            get { return _installGlobally; }
            set {
                _installGlobally = value;
                NotifyPropertyChanged(nameof(InstallGlobally));
            }
        }

        string _toolPath;
        /// <summary>
        /// Used for 2.x, filepath to install packages to
        /// </summary>
        public string ToolPath {
            get { return _toolPath; }
            set {
                _toolPath = value;
                NotifyPropertyChanged(nameof(ToolPath));
            }
        }

        string _version;
        /// <summary>
        /// Used for install, if available
        /// </summary>
        public string Version {
            get { return _version; }
            set {
                _version = value;
                NotifyPropertyChanged(nameof(Version));
            }
        }
        #endregion
        #endregion


        /// <summary>
        /// Both licensing properties read LicenseManager on each get, and nothing in this class
        /// raises a change for them.
        /// </summary>
        public bool IsNotLicensed => !LicenseManager.IsLicensed;

        #region Search Stuff
        #region First Tab
        string _searchTerms;
        public string SearchTerms {
            get { return _searchTerms; }
            set {
                _searchTerms = value;
                NotifyPropertyChanged(nameof(SearchTerms));
            }
        }

        bool _isSearching;
        public bool IsSearching {
            get { return _isSearching; }
            set {
                _isSearching = value;
                NotifyPropertyChanged(nameof(IsSearching));
                NotifyPropertyChanged(nameof(IsRunningAction));
            }
        }
        bool _includePreRelease;
        public bool IncludePreRelease {
            get { return _includePreRelease; }
            set {
                _includePreRelease = value;
                NotifyPropertyChanged(nameof(IncludePreRelease));

                // Toggling pre-release re-runs the current search when search terms are present
                // and the first tab is not showing. For example, on tab 1 with "maui" typed,
                // turning it on searches again with pre-release included.
                if (!string.IsNullOrWhiteSpace(SearchTerms) && !IsOnFirstTab) {
                    SearchNuGetTemplates();
                    return;
                }
                // On the first tab it instead reloads the version list, but only if one is already
                // loaded. With no versions loaded, or on another tab with blank terms, nothing
                // runs.
                if (IsOnFirstTab && HasVersionResults) {
                    LoadVersionsForPackage();
                }
            }
        }

        List<NuGetPackageInfo> _searchResults;
        public List<NuGetPackageInfo> SearchResults {
            get { return _searchResults; }
            set {
                _searchResults = value;
                NotifyPropertyChanged(nameof(SearchResults));
            }
        }

        bool _closedBecauseOfSearch;
        public bool ClosedBecauseOfSearch {
            get { return _closedBecauseOfSearch; }
            set {
                _closedBecauseOfSearch = value;
                NotifyPropertyChanged(nameof(ClosedBecauseOfSearch));
            }
        }

        NuGetPackageInfo _searchResultItemToInstall;
        public NuGetPackageInfo SearchResultItemToInstall {
            get { return _searchResultItemToInstall; }
            set {
                _searchResultItemToInstall = value;
                NotifyPropertyChanged(nameof(SearchResultItemToInstall));
            }
        }

        List<NuGetVersion> _versionResults;
        public List<NuGetVersion> VersionResults {
            get { return _versionResults; }
            set {
                _versionResults = value;
                NotifyPropertyChanged(nameof(VersionResults));
                NotifyPropertyChanged(nameof(HasVersionResults));
            }
        }

        /// <summary>
        /// False for both a null list and an empty one, so bindings treat "not loaded" and "no
        /// versions found" the same.
        /// </summary>
        public bool HasVersionResults => _versionResults != null && _versionResults.Count > 0;

        NuGetVersion _selectedVersion;
        public NuGetVersion SelectedVersion {
            get { return _selectedVersion; }
            set {
                _selectedVersion = value;
                NotifyPropertyChanged(nameof(SelectedVersion));
                NotifyPropertyChanged(nameof(HasSelectedVersion));
            }
        }
        /// <summary>
        /// Requires a loaded list as well as a selection. Clearing VersionResults alone also makes
        /// this false, though the change is only announced when SelectedVersion is set.
        /// </summary>
        public bool HasSelectedVersion => _selectedVersion != null && HasVersionResults;

        bool _isLoadingVersions;
        public bool IsLoadingVersions {
            get { return _isLoadingVersions; }
            set {
                _isLoadingVersions = value;
                NotifyPropertyChanged(nameof(IsLoadingVersions));
                NotifyPropertyChanged(nameof(IsRunningAction));
            }
        }
        #endregion

        #region Third Tab
        bool _isInstallingFromGit;
        /// <summary>
        /// Are we currently installing from Git?
        /// </summary>
        public bool IsInstallingFromGit {
            get { return _isInstallingFromGit; }
            set {
                _isInstallingFromGit = value;
                NotifyPropertyChanged(nameof(IsInstallingFromGit));
                NotifyPropertyChanged(nameof(IsRunningAction));
            }
        }

        string _gitCloneURL;
        /// <summary>
        /// The clone URL in .git
        /// </summary>
        public string GitCloneURL {
            get { return _gitCloneURL; }
            set {
                _gitCloneURL = value;
                NotifyPropertyChanged(nameof(GitCloneURL));
            }
        }
        #endregion
        #endregion
        public bool IsLicensedSoftware => LicenseManager.IsLicensed;

        #region IActionRunner Implementation
        /// <summary>
        /// Computed from three busy flags, and each of their setters announces a change here. The
        /// setter does nothing, so assignments made through IActionRunner are ignored.
        /// </summary>
        public bool IsRunningAction {
            get {
                return IsSearching || IsInstallingFromGit || IsLoadingVersions;
            }
            set { }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each command getter builds a new RelayCommand on every read.
        /// </summary>
        public ICommand SearchForPackage => new RelayCommand(SearchNuGetTemplates);
        public ICommand LoadVersions => new RelayCommand(LoadVersionsForPackage);
        public ICommand ChooseFilePath => new RelayCommand(ShowTemplatePackFolderPicker);
        public ICommand ChoosePackageFromSearch => new RelayCommand<NuGetPackageInfo>(info=> {
            ChooseTemplateFromSearch(info);
        }); 
        #endregion

        #region Private Methods
        private async void ShowTemplatePackFolderPicker() {
            // A cancelled or blank selection leaves PackageName as it was; a chosen folder path
            // goes into PackageName, the same field a package id uses.
            string result = await FileUtilities.SelectFolder(SharedAPIUtilities.AppWindow);
            if (!string.IsNullOrWhiteSpace(result)) {
                PackageName = result;
            }
        }
        private async void SearchNuGetTemplates() {
            // Without a license the search is not run. The dialog is closed through DialogHandler,
            // if one is set, and the license dialog is shown instead.
            if (!LicenseManager.IsLicensed) {
                DialogHandler?.CloseDialog();
                SharedAPIUtilities.ShowLicenseDialog();
                return;
            }
            IsSearching = true;
            // Emptying the results before awaiting keeps the previous search's items from showing
            // while the new one runs.
            SearchResults = new List<NuGetPackageInfo>();
            var results = await NuGetSearcher.SearchForToolOrTemplate(SearchTerms, IncludePreRelease, NuGetSearcher.NuGetSearchType.Templates);
            SearchResults = results.Data.ToList();
            IsSearching = false;
        }

        private async void LoadVersionsForPackage() {
            IsLoadingVersions = true;
            // Clearing the selection first makes HasSelectedVersion false until a version is
            // picked from the new list.
            SelectedVersion = null;
            // Uses whatever PackageName currently holds, whether typed, picked as a folder or
            // copied from a search result.
            var results = await NuGetSearcher.LoadVersions(PackageName, IncludePreRelease);
            // Versions are sorted newest first, by version, so "10.0.0" sorts above "9.0.0".
            VersionResults = results.Data.OrderByDescending(x=>x).ToList();
            IsLoadingVersions = false;
        }
        private void ChooseTemplateFromSearch(NuGetPackageInfo info) {
            // Takes the package id and the version the result has selected. ToNormalizedString
            // gives the full semantic form, so a version parsed from "1.0" is written as "1.0.0".
            PackageName = info.Metadata.Identity.Id;
            Version = info.SelectedVersion.Version.ToNormalizedString();
            // A source typed earlier is cleared along with the switch to the result's package.
            NugetSource = "";
            // Moving to tab 0 goes through the tab setter, which also refreshes IsOnFirstTab,
            // IsOnGitTab and PrimaryButtonText.
            SelectedTabIndex = 0;
        }
        #endregion
    }
}
