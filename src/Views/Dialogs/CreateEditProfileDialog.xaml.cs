/*
 * Collects a profile's name and, optionally, an output directory, for either creating or editing a
 * profile. On a primary click it checks the name, and it checks the directory only when another
 * output directory is chosen. Any failed check sets Cancel to keep the dialog open and shows that
 * field's error. Closing unhooks both handlers.
 */
using TelleBex.Helpers;
using TelleBex.ViewModels.Dialogs;
using ModernWpf.Controls;
using System.Windows;
using System.Windows.Controls;

namespace TelleBex.Views.Dialogs;

/// <summary>
/// Interaction logic for CreateEditProfileDialog.xaml
/// </summary>
public partial class CreateEditProfileDialog : ContentDialog
{
	private CreateEditProfileDialogViewModel _dataContext;

	public CreateEditProfileDialog()
	{
		InitializeComponent();
		CommonInit();
	}

	/// <summary>
	/// isCreating only picks the title, and both modes use the same checks.
	/// </summary>
	internal CreateEditProfileDialog(CreateEditProfileDialogViewModel dataContext, bool isCreating = true)
	{
		InitializeComponent();
		CommonInit();

		_dataContext = dataContext;
		DataContext = dataContext;

		Title = isCreating ? "Create Profile" : "Edit Profile";
	}

	private void CommonInit()
	{
		ProfileNameError.Visibility = Visibility.Hidden;
		OutputDirectoryError.Visibility = Visibility.Hidden;
		Margin = new Thickness(0, TitleBar.GetHeight(App.Current.MainWindow), 0, 0);
		PrimaryButtonClick += CreateEditProfileDialog_PrimaryButtonClick;
        Closing += CreateEditProfileDialog_Closing;
    }

    /// <summary>
    /// A cancelled click does not close the dialog, so the handlers stay attached for the next
    /// attempt.
    /// </summary>
    private void CreateEditProfileDialog_Closing(ContentDialog sender, ContentDialogClosingEventArgs args)
    {
        PrimaryButtonClick -= CreateEditProfileDialog_PrimaryButtonClick;
        Closing -= CreateEditProfileDialog_Closing;
    }

    private void CreateEditProfileDialog_PrimaryButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        // Each check hides its own error when it passes, so a corrected field loses its message.
        if (string.IsNullOrWhiteSpace(_dataContext.ProfileName))
        {
            ProfileNameError.Visibility = Visibility.Visible;
			args.Cancel = true;
        }
        else
        {
            ProfileNameError.Visibility = Visibility.Hidden;
        }

		// When UsesOtherOutputDirectory is false, an empty OutputDirectory passes and its error
		// stays hidden.
		if (_dataContext.UsesOtherOutputDirectory && string.IsNullOrWhiteSpace(_dataContext.OutputDirectory))
        {
            OutputDirectoryError.Visibility = Visibility.Visible;
            args.Cancel = true;
        }
		else
        {
            OutputDirectoryError.Visibility = Visibility.Hidden;
        }
	}
}
