/*
 * Backs a license-entry dialog: a command sends the bound key to an online check, and two state
 * flags decide which buttons are enabled and whether an error shows. The setters for those flags
 * also raise change notices for the computed enable properties, because those have no setters of
 * their own to do it.
 */
using TelleBex.Helpers;
using TelleBex.Models;
using System.Windows.Input;

namespace DotnetGUI.Shared.ViewModels.Dialogs;

internal class UnregisteredSoftwareDialogViewModel : ChangeNotifier
{
    public UnregisteredSoftwareDialogViewModel() { }

    #region Properties

    string _licenseKey;
    public string LicenseKey
    {
        get { return _licenseKey;  }
        set { _licenseKey = value; NotifyPropertyChanged(nameof(LicenseKey)); }
    }

    bool _isCheckingLicenseOnline = false;
    public bool IsCheckingLicenseOnline
    {
        get { return _isCheckingLicenseOnline; }
        set {
            _isCheckingLicenseOnline = value;
            NotifyPropertyChanged(nameof(IsCheckingLicenseOnline));
            NotifyPropertyChanged(nameof(AreButtonsEnabled));
            NotifyPropertyChanged(nameof(IsCloseButtonEnabled));
        }
    }

    string? _errorMessage;
    public string? ErrorMessage
    {
        get { return _errorMessage; }
        set { _errorMessage = value; NotifyPropertyChanged(nameof(ErrorMessage)); NotifyPropertyChanged(nameof(HasErrorMessage)); }
    }
    /// <summary>
    /// Both null and "" count as no error, so the empty string set before each check hides any
    /// earlier message.
    /// </summary>
    public bool HasErrorMessage => !(string.IsNullOrEmpty(ErrorMessage));

    bool _didSuccessfullyLicenseSoftware = false;
    public bool DidSuccessfullyLicenseSoftware
    {
        get { return _didSuccessfullyLicenseSoftware; }
        set {
            _didSuccessfullyLicenseSoftware = value;
            NotifyPropertyChanged(nameof(DidSuccessfullyLicenseSoftware));
            NotifyPropertyChanged(nameof(AreButtonsEnabled));
            NotifyPropertyChanged(nameof(IsCloseButtonEnabled));
        }
    }

    public bool AreButtonsEnabled => !_didSuccessfullyLicenseSoftware && !_isCheckingLicenseOnline;
    /// <summary>
    /// While a check runs, both this and AreButtonsEnabled are false; after a success, only closing
    /// stays possible.
    /// </summary>
    public bool IsCloseButtonEnabled => _didSuccessfullyLicenseSoftware || !_isCheckingLicenseOnline;


    public ICommand CheckRegistrationKey => new RelayCommand(CheckSoftwareLicenseKey);

    #endregion

    /// <summary>
    /// The checking flag is raised before the await, so the buttons are disabled during the network
    /// call, and it is lowered after either outcome.
    /// </summary>
    async void CheckSoftwareLicenseKey()
    {
        ErrorMessage = "";
        IsCheckingLicenseOnline = true;
        OperationResult result = await LicenseManager.CheckLicenseKeyOnline(LicenseKey);
        if (result.DidSucceed)
        {
            DidSuccessfullyLicenseSoftware = true;
        }
        else
        {
            DidSuccessfullyLicenseSoftware = false;
            ErrorMessage = result.ErrorMessage;
        }
        IsCheckingLicenseOnline = false;
    }
}
