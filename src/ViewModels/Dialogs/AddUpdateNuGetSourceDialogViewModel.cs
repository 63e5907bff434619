/*
 * A form model for a dialog that adds or edits a NuGet package source. It holds the source name,
 * location, username, a SecureString password, a plain-text storage choice, one validity flag per
 * authentication scheme, an error text and a global-source choice. Every stored value sits in a
 * backing field and goes through a setter that raises a change notification for bindings. The
 * location can be typed in or picked through a folder dialog opened by a command. The dialog's
 * title and button caption follow the add/update mode.
 */
using TelleBex.Helpers;
using System;
using System.Security;
using System.Windows;
using System.Windows.Input;

namespace TelleBex.ViewModels.Dialogs
{
    internal class AddUpdateNuGetSourceDialogViewModel : ChangeNotifier
    {
        /// <summary>
        /// Chooses between add and update wording in Title and AddUpdateSourceText.
        /// </summary>
        private bool _isAdding;

        private string _name;
        private string _source;
        private string _username;
        /// <summary>
        /// Starts as an empty SecureString from the constructor, so it is not null until something
        /// assigns null.
        /// </summary>
        private SecureString _password;

        private bool _storePasswordInPlainText;

        /// <summary>
        /// These five flags are only stored here and set to false at construction; this class does
        /// not work them out itself.
        /// </summary>
        private bool _isBasicAuthValid;
        private bool _isNegotiateAuthValid;
        private bool _isKerberosAuthValid;
        private bool _isNtlmAuthValid;
        private bool _isDigestAuthValid;
        private string _errorMessage;
        private bool _addAsGlobalSource;

        /// <summary>
        /// Every value is assigned through its property, so each one raises a notification, and
        /// every text starts as an empty string rather than null.
        /// </summary>
        public AddUpdateNuGetSourceDialogViewModel(bool isAdding)
        {
            IsAdding = isAdding;
            Name = "";
            Source = "";
            Username = "";
            Password = new SecureString();
            StorePasswordInPlainText = false;
            IsBasicAuthValid = false;
            IsNegotiateAuthValid = false;
            IsKerberosAuthValid = false;
            IsNtlmAuthValid = false;
            IsDigestAuthValid = false;
            ErrorMessage = "";
            AddAsGlobalSource = false;
        }

        public bool IsAdding
        {
            get { return _isAdding; }
            set 
            { 
                _isAdding = value;
                NotifyPropertyChanged("IsAdding");
            }
        }

        public string Name
        {
            get { return _name; }
            set 
            { 
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }

        public string Source
        {
            get { return _source; }
            set 
            { 
                _source = value;
                NotifyPropertyChanged("Source");
            }
        }

        public string Username
        {
            get { return _username; }
            set 
            { 
                _username = value;
                NotifyPropertyChanged("Username");
            }
        }

        public SecureString Password
        {
            get { return _password; }
            set 
            { 
                _password = value;
                NotifyPropertyChanged("Password");
            }
        }

        public bool StorePasswordInPlainText
        {
            get { return _storePasswordInPlainText; }
            set 
            { 
                _storePasswordInPlainText = value;
                NotifyPropertyChanged("StorePasswordInPlainText");
            }
        }

        public bool IsBasicAuthValid
        {
            get { return _isBasicAuthValid; }
            set 
            { 
                _isBasicAuthValid = value;
                NotifyPropertyChanged("IsBasicAuthValid");
            }
        }

        public bool IsNegotiateAuthValid
        {
            get { return _isNegotiateAuthValid; }
            set 
            { 
                _isNegotiateAuthValid = value;
                NotifyPropertyChanged("IsNegotiateAuthValid");
            }
        }

        public bool IsKerberosAuthValid
        {
            get { return _isKerberosAuthValid; }
            set 
            { 
                _isKerberosAuthValid = value;
                NotifyPropertyChanged("IsKerberosAuthValid");
            }
        }

        public bool IsNtlmAuthValid
        {
            get { return _isNtlmAuthValid; }
            set 
            { 
                _isNtlmAuthValid = value;
                NotifyPropertyChanged("IsNtlmAuthValid");
            }
        }

        public bool IsDigestAuthValid
        {
            get { return _isDigestAuthValid; }
            set 
            { 
                _isDigestAuthValid = value;
                NotifyPropertyChanged("IsDigestAuthValid");
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set 
            { 
                _errorMessage = value;
                NotifyPropertyChanged("ErrorMessage");
                // HasErrorMessage is computed from the error text, so its binding is refreshed
                // here as well.
                NotifyPropertyChanged("HasErrorMessage");
            }
        }

        public bool HasErrorMessage
        {
            // Text made only of whitespace counts as no error, so "  " gives false.
            get { return !string.IsNullOrWhiteSpace(_errorMessage); }
        }

        public string Title
        {
            // This is computed on each read from IsAdding: true gives "Add NuGet Source" and false
            // gives "Update NuGet Source".
            get
            {
                if (IsAdding)
                {
                    return "Add NuGet Source";
                }
                return "Update NuGet Source";
            }
        }

        public string AddUpdateSourceText
        {
            // This is computed on each read from IsAdding in the same way as Title, and it only
            // changes the button wording.
            get
            {
                if (IsAdding)
                {
                    return "Add Source";
                }
                return "Update Source";
            }
        }

        public bool AddAsGlobalSource
        {
            get { return _addAsGlobalSource; }
            set 
            { 
                _addAsGlobalSource = value;
                NotifyPropertyChanged("AddAsGlobalSource");
            }
        }

        public ICommand SelectSourceFolder
        { 
            // Each read returns a new RelayCommand that wraps ChooseFolderForSource.
            get => new RelayCommand(ChooseFolderForSource);
        }

        /// <summary>
        /// This async void handler awaits a folder picker owned by the app window, with an empty
        /// start path and the Desktop as the special folder.
        /// </summary>
        private async void ChooseFolderForSource()
        {
            string foundPath = await FileUtilities.SelectFolder(SharedAPIUtilities.AppWindow, "", false, Environment.SpecialFolder.Desktop);

            // A cancelled or blank pick leaves any Source already typed in place.
            if (!string.IsNullOrWhiteSpace(foundPath))
            {
                Source = foundPath;
            }
        }
    }
}
