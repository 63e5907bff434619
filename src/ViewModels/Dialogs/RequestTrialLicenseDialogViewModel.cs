/*
 * Backs a dialog that requests a trial license for an email address. The constructor pre-fills the
 * last used email from saved settings. The command sends a request, then records either success or
 * the returned error message. Two flags, whether a request is in flight and whether licensing
 * succeeded, drive which buttons are enabled.
 */
using TelleBex.Helpers;
using TelleBex.Properties;
using System;
using System.Windows.Input;

namespace TelleBex.ViewModels.Dialogs {
    internal class RequestTrialLicenseDialogViewModel : ChangeNotifier {
        #region Constructor/Initialize
        public RequestTrialLicenseDialogViewModel() {
            IsGettingTrialLicenseOnline = false;
            // A null saved email becomes an empty string, so the bound text box never starts with
            // null.
            Email = Settings.Default.LastUsedEmail ?? "";
        }
        #endregion

        #region Properties

        bool _isGettingTrialLicenseOnline;

        public bool IsGettingTrialLicenseOnline {
            get { return _isGettingTrialLicenseOnline; }
            set {
                _isGettingTrialLicenseOnline = value;
                NotifyPropertyChanged(nameof(IsGettingTrialLicenseOnline));
                // AreButtonsEnabled and IsCloseButtonEnabled are computed from this flag, so their
                // changes are announced here too.
                NotifyPropertyChanged(nameof(AreButtonsEnabled));
                NotifyPropertyChanged(nameof(IsCloseButtonEnabled));
            }
        }

        string _email;
        public string Email {
            get { return _email; }
            set {
                _email = value;
                NotifyPropertyChanged(nameof(Email));
            }
        }

        string _errorMessage;
        public string ErrorMessage {
            get { return _errorMessage; }
            set {
                _errorMessage = value;
                NotifyPropertyChanged(nameof(ErrorMessage));
                NotifyPropertyChanged(nameof(HasErrorMessage));
            }
        }
        public bool HasErrorMessage => !string.IsNullOrEmpty(ErrorMessage);

        bool _didSuccessfullyLicenseSoftware;
        public bool DidSuccessfullyLicenseSoftware {
            get { return _didSuccessfullyLicenseSoftware; }
            set {
                _didSuccessfullyLicenseSoftware = value;
                NotifyPropertyChanged(nameof(DidSuccessfullyLicenseSoftware));
                NotifyPropertyChanged(nameof(AreButtonsEnabled));
                NotifyPropertyChanged(nameof(IsCloseButtonEnabled));
            }
        }

        /// <summary>
        /// While a request runs every button is off. After success only the close button stays on,
        /// and after a failure all are on again.
        /// </summary>
        public bool AreButtonsEnabled => !_didSuccessfullyLicenseSoftware && !_isGettingTrialLicenseOnline;
        public bool IsCloseButtonEnabled => !_isGettingTrialLicenseOnline;
        #endregion

        #region Commands

        public ICommand GetTrialLicense => new RelayCommand(GetTrailLicenseOnline);

        #endregion

        #region Private Methods
        private async void GetTrailLicenseOnline() {
            // Ignores a second trigger while a request is still in flight.
            if (!IsGettingTrialLicenseOnline) {
                // Clears the previous error before the new attempt, so an old message doesn't stay
                // visible during the retry.
                ErrorMessage = "";
                IsGettingTrialLicenseOnline = true;
                var result = await LicenseManager.GetTemporaryLicense("", Email);
                if (result.DidSucceed) {
                    DidSuccessfullyLicenseSoftware = true;
                } else {
                    DidSuccessfullyLicenseSoftware = false;
                    ErrorMessage = result.ErrorMessage;
                }
                IsGettingTrialLicenseOnline = false;
                return;
            }
        }
        #endregion
    }
}
