/*
 * Holds the dialog's choices as bindable properties, each raising PropertyChanged when set, with
 * IsInstall and VerbosityForCLI derived from IsUpdate and SelectedVerbosity. The install locations
 * are read from the saved ToolLocations setting when the dialog is made, and the text fields start
 * empty rather than null.
 */
using TelleBex.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace TelleBex.ViewModels.Dialogs
{
    /// <summary>
    /// Dialog state for installing or updating a dotnet tool: package, version, sources, framework,
    /// install location and verbosity.
    /// </summary>
    internal class InstallUpdateToolDialogViewModel : ChangeNotifier
    {
        private bool _isUpdate;
        private string _packageName;
        private string _version;
        private string _nugetSource;
        private string _nugetConfigFilePath;
        private string _targetFramework;
        private string _selectedInstallLocation;
        private string _selectedVerbosity;

        public InstallUpdateToolDialogViewModel(bool isUpdate = false)
        {
            // IsUpdate can only be set here, so a dialog stays an install or an update for its
            // whole life.
            IsUpdate = isUpdate;
            PackageName = "";
            Version = "";
            NugetSource = "";
            NugetConfigFilePath = "";
            TargetFramework = "";
            // "Global" comes first, then the saved tool folders.
            InstallLocations = new List<string> { "Global" };
            // ToolLocations is null until it has been saved once, and then only "Global" is
            // offered; saved entries are added as they are, duplicates included.
            InstallLocations.AddRange(Properties.Settings.Default.ToolLocations?.Cast<string>() ?? Enumerable.Empty<string>());
            SelectedInstallLocation = "Global";
            // The first entry leaves the verbosity to the CLI.
            Verbosities = new List<string> { "Default", "Quiet", "Minimal", "Normal", "Detailed", "Diagnostic" };
            SelectedVerbosity = "Default";
        }

        public bool IsUpdate
        {
            get { return _isUpdate; }
            private set
            {
                _isUpdate = value;
                NotifyPropertyChanged(nameof(IsUpdate));
                // IsInstall is the negation of IsUpdate, so it's raised along with it.
                NotifyPropertyChanged(nameof(IsInstall));
            }
        }

        public bool IsInstall
        {
            get { return !IsUpdate; }
        }

        public string PackageName
        {
            get { return _packageName; }
            set
            {
                _packageName = value;
                NotifyPropertyChanged(nameof(PackageName));
            }
        }

        public string Version
        {
            get { return _version; }
            set
            {
                _version = value;
                NotifyPropertyChanged(nameof(Version));
            }
        }

        public string NugetSource
        {
            get { return _nugetSource; }
            set
            {
                _nugetSource = value;
                NotifyPropertyChanged(nameof(NugetSource));
            }
        }

        public string NugetConfigFilePath
        {
            get { return _nugetConfigFilePath; }
            set
            {
                _nugetConfigFilePath = value;
                NotifyPropertyChanged(nameof(NugetConfigFilePath));
            }
        }

        public string TargetFramework
        {
            get { return _targetFramework; }
            set
            {
                _targetFramework = value;
                NotifyPropertyChanged(nameof(TargetFramework));
            }
        }

        /// <summary>
        /// Filled once in the constructor; being a plain List, it raises no change events.
        /// </summary>
        public List<string> InstallLocations { get; }

        public string SelectedInstallLocation
        {
            get { return _selectedInstallLocation; }
            set
            {
                _selectedInstallLocation = value;
                NotifyPropertyChanged(nameof(SelectedInstallLocation));
            }
        }

        public List<string> Verbosities { get; }

        public string SelectedVerbosity
        {
            get { return _selectedVerbosity; }
            set
            {
                _selectedVerbosity = value;
                NotifyPropertyChanged(nameof(SelectedVerbosity));
                // VerbosityForCLI is computed from the selection, so it's raised too.
                NotifyPropertyChanged(nameof(VerbosityForCLI));
            }
        }

        /// <summary>
        /// The verbosity as the CLI spells it, or empty when the default is chosen.
        /// </summary>
        public string VerbosityForCLI
        {
            // For example, "Detailed" gives "detailed", while "Default", null or empty gives "".
            // The check is against Verbosities[0], so it follows whatever entry is first.
            get { return string.IsNullOrEmpty(_selectedVerbosity) || _selectedVerbosity == Verbosities[0] ? "" : _selectedVerbosity.ToLowerInvariant(); }
        }
    }
}
