/*
 * A form model for a dialog that installs or updates a package in a project. It holds the package
 * name, version, source URI, an optional package directory, and interactive and restore choices.
 * The install or update mode is fixed when the object is built, and IsInstall is its inverse. Two
 * commands let the user pick the package directory with a folder dialog or clear it.
 * HasPackageDirectory is recomputed on each read and is notified whenever the directory changes.
 */
using TelleBex.Helpers;
using System;
using System.Security.Policy;
using System.Windows.Input;

namespace TelleBex.ViewModels.Dialogs
{
    internal class AddUpdateProjectPackageDialogViewModel : ChangeNotifier
    {
        private bool _isUpdate;
        private string _packageName;
        private bool _isInteractive;
        private bool _shouldRestore;
        private string _packageDirectory;
        private string _nugetSourceURI;
        private string _version;

        /// <summary>
        /// The mode defaults to install. Restore starts enabled and every text starts as an empty
        /// string.
        /// </summary>
        public AddUpdateProjectPackageDialogViewModel(bool isUpdate = false)
        {
            IsUpdate = isUpdate;
            PackageName = "";
            IsInteractive = false;
            ShouldRestore = true;
            PackageDirectory = "";
            NugetSourceURI = "";
            Version = "";
        }

        public bool IsUpdate
        {
            get { return _isUpdate; }
            // The setter is private, so the mode can only be chosen through the constructor.
            private set 
            { 
                _isUpdate = value;
                NotifyPropertyChanged("IsUpdate");
                // IsInstall is derived from IsUpdate, so both notifications fire together.
                NotifyPropertyChanged("IsInstall");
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
                NotifyPropertyChanged("PackageName");
            }
        }

        public bool IsInteractive
        {
            get { return _isInteractive; }
            set 
            { 
                _isInteractive = value;
                NotifyPropertyChanged("IsInteractive");
            }
        }

        /// Indicates the option to skip package restore or include package restore
        public bool ShouldRestore
        {
            get { return _shouldRestore; }
            set 
            { 
                _shouldRestore = value;
                NotifyPropertyChanged("ShouldRestore");
            }
        }

        public string PackageDirectory
        {
            get { return _packageDirectory; }
            set 
            { 
                _packageDirectory = value;
                NotifyPropertyChanged("PackageDirectory");
                // HasPackageDirectory depends on this value, so its binding is refreshed here too.
                NotifyPropertyChanged("HasPackageDirectory");
            }
        }

        public bool HasPackageDirectory
        {
            // This is false for null, empty or whitespace-only text.
            get { return !string.IsNullOrWhiteSpace(_packageDirectory); }
        }

        public string NugetSourceURI
        {
            get { return _nugetSourceURI; }
            set 
            { 
                _nugetSourceURI = value;
                NotifyPropertyChanged("NugetSourceURI");
            }
        }

        public string Version
        {
            get { return _version; }
            set 
            { 
                _version = value;
                NotifyPropertyChanged("Version");
            }
        }

        public ICommand ChoosePackageDirectory
        {
            get
            {
                // Each read returns a new command object.
                return new RelayCommand(ChoosePackageDirectoryFolder);
            }
        }

        public ICommand ClearPackageDirectory
        {
            get
            {
                return new RelayCommand(ClearChosenPackageDirectory);
            }
        }

        /// <summary>
        /// The picker starts from the Desktop special folder. A cancelled or blank result keeps the
        /// directory already chosen.
        /// </summary>
        private async void ChoosePackageDirectoryFolder()
        { 
            string foundPath = await FileUtilities.SelectFolder(SharedAPIUtilities.AppWindow, "", false, Environment.SpecialFolder.Desktop);

            if (!string.IsNullOrWhiteSpace(foundPath))
            {
                PackageDirectory = foundPath;
            }
        }

        private void ClearChosenPackageDirectory()
        {
            // Sets an empty string rather than null, so HasPackageDirectory becomes false.
            PackageDirectory = "";
        }
    }
}
