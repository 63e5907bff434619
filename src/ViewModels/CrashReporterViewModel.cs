/*
 * Drives the crash report dialog, where the user may add details and an email and then submit,
 * postpone or discard the pending crash reports. Submitting uploads each pending report in turn
 * and gathers failure messages. Afterwards it wipes the crash directory and updates the check
 * time, whatever the outcome. IsSendingCrashes and DidFinishSendingCrashes set which buttons are
 * enabled. Closing goes through ViewCloser, so it has no effect until the view sets it.
 */
using TelleBex.Helpers;
using TelleBex.Interfaces;
using TelleBex.Models;
using System.Windows.Input;

namespace TelleBex.ViewModels;
internal class CrashReporterViewModel : ChangeNotifier
{
	public CrashReporterViewModel()
	{
		this.UserInfo = "";
		this.IsSendingCrashes = false;
		this.ErrorMessage = "";
	}

	private string _userInfo;
	public string UserInfo
	{
		get { return _userInfo; }
		set { _userInfo = value; NotifyPropertyChanged(nameof(UserInfo)); }
	}

	private string _userEmail;
	public string UserEmail
	{
		get { return _userEmail; }
		set { _userEmail = value; NotifyPropertyChanged(nameof(UserEmail)); }
	}

	private string _errorMessage;
	public string ErrorMessage
	{
		get { return _errorMessage; }
		set { _errorMessage = value; NotifyPropertyChanged(nameof(ErrorMessage)); NotifyPropertyChanged(nameof(HasErrorMessage)); }
	}

	public bool HasErrorMessage => !string.IsNullOrWhiteSpace(ErrorMessage);

	private bool _isSendingCrashes;
	public bool IsSendingCrashes
	{
		get { return _isSendingCrashes; }
		set { _isSendingCrashes = value; NotifyPropertyChanged(nameof(IsSendingCrashes)); NotifyPropertyChanged(nameof(AreButtonsEnabled)); NotifyPropertyChanged(nameof(AreSubmitButtonsEnabled)); NotifyPropertyChanged(nameof(IsCloseButtonEnabled)); }
	}

	private bool _didFinishSendingCrashes;
	public bool DidFinishSendingCrashes
	{
		get { return _didFinishSendingCrashes; }
		set { _didFinishSendingCrashes = value; NotifyPropertyChanged(nameof(DidFinishSendingCrashes)); NotifyPropertyChanged(nameof(AreButtonsEnabled)); NotifyPropertyChanged(nameof(AreSubmitButtonsEnabled)); NotifyPropertyChanged(nameof(IsCloseButtonEnabled)); NotifyPropertyChanged(nameof(IsNotFinishedSendingCrashes)); }
	}
	public bool IsNotFinishedSendingCrashes => !DidFinishSendingCrashes;

	public bool AreButtonsEnabled => !_isSendingCrashes && !_didFinishSendingCrashes;
	public bool AreSubmitButtonsEnabled => !_isSendingCrashes && !_didFinishSendingCrashes;
	/// <summary>
	/// Close is disabled only while an upload runs; after finishing it is enabled again, while the
	/// other buttons stay disabled.
	/// </summary>
	public bool IsCloseButtonEnabled => !_isSendingCrashes || _didFinishSendingCrashes;

	public ICommand SubmitCrashes
	{
		get => new RelayCommand(SendCrashesToServer);
	}

	public IViewCloser ViewCloser { get; set; }

	public ICommand SendCrashesLater
	{
		get => new RelayCommand(SendCrashesSometimeLater);
	}

	public ICommand DoNotSendCrashes
	{
		get => new RelayCommand(this.CancelSending);
	}

	public ICommand CloseWindow
	{
		get => new RelayCommand(this.Close);
	}
	private async void SendCrashesToServer()
	{
		this.ErrorMessage = "";
		// An empty email is allowed; a non-empty one must pass IsValidEmail or nothing is sent.
		if (!string.IsNullOrWhiteSpace(this.UserEmail) && !Utilities.IsValidEmail(this.UserEmail))
		{
			this.ErrorMessage = "Invalid email address";
			return;
		}
		this.IsSendingCrashes = true;
		// The list of pending reports is derived from the saved last-check date.
		var pathsToSend = CrashUtilities.FilePathsOfCrashesNeedingSubmission(Properties.Settings.Default.LastCrashCheckDate);
		bool didSucceed = true;
		var error = "";
		foreach (string filePath in pathsToSend)
		{
			var result = await CrashUtilities.UploadCrash(filePath, this.UserInfo, this.UserEmail);
			if (!result.DidSucceed)
			{
				didSucceed = false;
				// Failure messages are joined with newlines, e.g. failures "A" then "B" give
				// "A\nB".
				if (string.IsNullOrWhiteSpace(error))
				{
					error = result.ErrorMessage;
				}
				else
				{
					error += $"\n{result.ErrorMessage}";
				}
			}
		}
		if (!didSucceed)
		{
			ErrorMessage = "Failed to send crash reports :(" + "\n" + error;
		}
		else
		{
			// The email is remembered, trimmed, only when every upload succeeded.
			if (!string.IsNullOrWhiteSpace(this.UserEmail))
			{
				Properties.Settings.Default.LastUsedEmail = this.UserEmail.Trim();
				Properties.Settings.Default.Save();
			}
		}
		// Runs after failures too, so the directory is wiped and the date updated whatever the
		// result.
		CrashUtilities.WipeCrashesDirectory();
		CrashUtilities.UpdateLastCheckedDateTime();
		IsSendingCrashes = false;
		DidFinishSendingCrashes = true;
	}

	private void SendCrashesSometimeLater()
	{
		this.ViewCloser?.CloseView();
	}

	/// <summary>
	/// Discarding does the same cleanup as a finished upload but sends nothing.
	/// </summary>
	private void CancelSending()
	{
		CrashUtilities.WipeCrashesDirectory();
		CrashUtilities.UpdateLastCheckedDateTime();
		this.ViewCloser?.CloseView();
	}
	private void Close()
	{
		this.ViewCloser?.CloseView();
	}
}
