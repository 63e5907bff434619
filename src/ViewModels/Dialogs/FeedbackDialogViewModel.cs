/*
 * A form model for a feedback dialog that posts a rating, a message and an optional email as JSON
 * to a server. Submitting checks the input and then raises IsSendingFeedback while the HTTP
 * request runs. It then either marks the send finished or shows an error, and clears the sending
 * flag at the end. The button-enable properties are computed from the sending and finished flags,
 * so the setters of both flags notify all of them. After a successful send, a non-blank email is
 * remembered in the application settings.
 */
using TelleBex.Helpers;
using TelleBex.Helpers.Extensions;
using TelleBex.Interfaces;
using TelleBex.Models;
using TelleBex.Properties;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using System.Windows.Input;

namespace TelleBex.ViewModels.Dialogs
{
    internal class FeedbackDialogViewModel : ChangeNotifier
    {
        private string _feedback;
        private bool _isSendingFeedback;
        private string _email;
        private bool _isGoodFeedback;
        private bool _isNeutralFeedback;
        private bool _isBadFeedback;
        private bool _didFinishSendingFeedback;
        private string _errorMessage;

        public FeedbackDialogViewModel()
        {
            Feedback = "";
            IsSendingFeedback = false;
            // Prefills the email last saved after a successful send, or an empty string if none
            // has been saved.
            Email = Settings.Default.LastUsedEmail ?? "";
            // The rating starts as Good. IsNeutralFeedback is not set here, so it keeps its
            // default of false.
            IsGoodFeedback = true;
            IsBadFeedback = false;
            DidFinishSendingFeedback = false;
            ErrorMessage = "";
        }

        public string Feedback
        {
            get { return _feedback; }
            set
            {
                _feedback = value;
                NotifyPropertyChanged("Feedback");
            }
        }

        public string Email
        {
            get { return _email; }
            set 
            { 
                _email = value;
                NotifyPropertyChanged("Email");
            }
        }

        public bool IsGoodFeedback
        {
            get { return _isGoodFeedback; }
            set 
            { 
                _isGoodFeedback = value;
                NotifyPropertyChanged("IsGoodFeedback");
            }
        }

        public bool IsNeutralFeedback
        {
            get { return _isNeutralFeedback; }
            set 
            { 
                _isNeutralFeedback = value;
                NotifyPropertyChanged("IsNeutralFeedback");
            }
        }

        public bool IsBadFeedback
        {
            get { return _isBadFeedback; }
            set 
            { 
                _isBadFeedback = value;
                NotifyPropertyChanged("IsBadFeedback");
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
            }
        }

        public bool HasErrorMessage
        {
            get
            {
                return !string.IsNullOrWhiteSpace(ErrorMessage);
            }
        }

        public bool IsSendingFeedback
        {
            get { return _isSendingFeedback; }
            set
            {
                _isSendingFeedback = value;
                NotifyPropertyChanged("IsSendingFeedback");
                // These three values are computed from the sending and finished flags, so their
                // bindings must be refreshed on every change.
                NotifyPropertyChanged("AreButtonsEnabled");
                NotifyPropertyChanged("IsSubmitFeedbackEnabled");
                NotifyPropertyChanged("IsCloseButtonEnabled");
            }
        }

        public bool DidFinishSendingFeedback
        {
            get
            {
                return _didFinishSendingFeedback;
            }
            set 
            {
                _didFinishSendingFeedback = value;
                NotifyPropertyChanged("DidFinishSendingFeedback");
                NotifyPropertyChanged("AreButtonsEnabled");
                NotifyPropertyChanged("IsSubmitFeedbackEnabled");
                NotifyPropertyChanged("IsCloseButtonEnabled");
            }
        }

        public bool AreButtonsEnabled
        {
            get { return !_isSendingFeedback && !_didFinishSendingFeedback; }
        }

        public bool IsSubmitFeedbackEnabled
        {
            get { return !_isSendingFeedback && !_didFinishSendingFeedback; }
        }

        public bool IsCloseButtonEnabled
        {
            // The close button stays usable unless a send is in progress and not yet finished.
            // Sending true with finished false gives false, and sending true with finished true
            // gives true.
            get { return !_isSendingFeedback || _didFinishSendingFeedback; }
        }

        public IViewCloser ViewCloser
        {
            get;
            set;
        }

        public ICommand SubmitFeedback
        {
            get
            {
                return new RelayCommand(SendFeedbackToServer);
            }
        }

        /// <summary>
        /// Clears the old error first, so each attempt shows only its own result.
        /// </summary>
        private async void SendFeedbackToServer()
        {
            ErrorMessage = "";

            // The message must not be blank. The email is optional, and it is checked only when
            // something was typed, so a blank email passes.
            if (string.IsNullOrWhiteSpace(Feedback))
            {
                ErrorMessage = "Feedback cannot be empty";
                return;
            }
            else if (!string.IsNullOrWhiteSpace(Email) && !Utilities.IsValidEmail(Email))
            {
                ErrorMessage = "Invalid email address";
                return;
            }

            // From here the submit buttons turn off and the close button turns off, until the flag
            // is cleared at the end.
            IsSendingFeedback =  true;
            
            // The rating is chosen in order: Good if set, else Neutral if set, else Bad. With both
            // flags false it is "Bad". The email is sent trimmed, or as an empty string when
            // blank.
            var content = JsonSerializer.Serialize(new
            { Feedback, Rating = IsGoodFeedback ? "Good" : IsNeutralFeedback ? "Neutral" : "Bad",
                AppVersion = Utilities.GetAppVersion(), OperatingSystem = Utilities.GetOperatingSystem(),
                Email = string.IsNullOrWhiteSpace(Email) ? "" : Email.Trim() },
                new JsonSerializerOptions() { });

            try
            {
                using (var client = new HttpClient())
                {
                    // Each send uses its own HttpClient, which is disposed afterwards, and carries
                    // a bearer token from Utilities.GetAPIToken.
                    client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Utilities.GetAPIToken());

                    HttpResponseMessage response = await client.PostAsync(Constants.PostFeedbackURL, new StringContent(content, Encoding.UTF8, "application/json"));

                    if (response.IsSuccessStatusCode)
                    {
                        // Marking the send finished leaves the submit buttons off for good and
                        // turns the close button back on.
                        DidFinishSendingFeedback = true;
                        if (!string.IsNullOrWhiteSpace(Email))
                        {
                            Settings.Default.LastUsedEmail = Email.Trim();
                            Settings.Default.Save();
                        }
                    }
                    else
                    {
                        // On a non-success status, the body is read as a ServerError. The server's
                        // message is shown if it has one, otherwise the status code. A body that
                        // is not valid JSON throws here and is reported by the catch below.
                        var errorResult = JsonSerializer.Deserialize<ServerError>(await response.Content.ReadAsStringAsync());
                        if (errorResult != null && !string.IsNullOrWhiteSpace(errorResult.Message))
                        {
                            ErrorMessage = "Error submitting feedback: {0}".Format(errorResult.Message);
                        }
                        else
                        {
                            ErrorMessage = "Error submitting feedback ({0})".Format(response.StatusCode);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Network or parsing failures end up as an error text instead of escaping the
                // async void handler.
                ErrorMessage = "Error submitting feedback: {0}".Format(ex.Message);
            }

            // This runs after both success and failure, so the form never stays stuck in the
            // sending state.
            IsSendingFeedback = false;
        }
    }
}
