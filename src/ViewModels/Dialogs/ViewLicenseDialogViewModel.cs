/*
 * A read-only model for a dialog that shows the stored license. On construction it reads the
 * license JSON from Utilities.LicenseSaveLocation and keeps the parsed LicenseFile and its
 * validity, or sets an error text when reading fails. HasErrorMessage and HasNoErrorMessage are
 * opposites, and the view can use them to choose between the error and the license details.
 */
using TelleBex.Helpers;
using TelleBex.Helpers.Extensions;
using TelleBex.Models;
using System;
using System.IO;
using System.Text.Json;

namespace TelleBex.ViewModels.Dialogs
{
    internal class ViewLicenseDialogViewModel : ChangeNotifier
    {
        private bool _isValid;
        private LicenseFile _licenseFile;
        private string _errorMessage;

        public ViewLicenseDialogViewModel()
        {
            // The data is loaded once here. Nothing in this class reloads it later.
            LoadLicenseData();
        }

        private void LoadLicenseData()
        {
            ErrorMessage = "";

            try
            {
                string filePath = Utilities.LicenseSaveLocation;

                // A missing file gives an error text, while read or JSON failures are caught
                // below. If the JSON is the literal null, no error is set and the fields keep
                // their defaults of false and null.
                if (File.Exists(filePath))
                {
                    string text = File.ReadAllText(filePath);
                    var licenseFile = JsonSerializer.Deserialize<LicenseFile>(text);

                    if (licenseFile != null)
                    {
                        // The backing fields are written directly. This runs inside the
                        // constructor, before any binding can subscribe.
                        _isValid = licenseFile.IsValid();
                        _licenseFile = licenseFile;
                    }
                }
                else
                {
                    ErrorMessage = "Unable to find license file on disk".Format();
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = "Unable to load license file: {0}".Format(ex.Message);
            }
        }

        public bool IsValid
        {
            get { return _isValid; }
            set 
            { 
                _isValid = value;
                NotifyPropertyChanged("IsValid");
            }
        }

        public LicenseFile LicenseFile
        {
            get { return _licenseFile; }
            set 
            {
                _licenseFile = value;
                NotifyPropertyChanged("LicenseFile");
                NotifyPropertyChanged("ShouldShowExpirationDate");
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set 
            {
                _errorMessage = value;
                NotifyPropertyChanged("ErrorMessage");
                NotifyPropertyChanged("HasErrorMessage");
                NotifyPropertyChanged("HasNoErrorMessage");
            }
        }

        public bool HasErrorMessage
        {
            get { return !string.IsNullOrWhiteSpace(_errorMessage); }
        }

        public bool HasNoErrorMessage
        {
            // This is the exact inverse of HasErrorMessage, and the ErrorMessage setter notifies
            // both.
            get { return string.IsNullOrWhiteSpace(_errorMessage); }
        }

        public bool ShouldShowExpirationDate
        {
            get
            {
                // Only the lifetime license type hides the expiration date. With no license
                // loaded, the null-conditional compares null with that constant.
                return _licenseFile?.License.Type != LicenseFile.LifetimeLicenseType;
            }
        }
    }
}
