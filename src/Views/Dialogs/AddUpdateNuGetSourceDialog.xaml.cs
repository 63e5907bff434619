/*
 * Hosts the NuGet source form: it attaches a view model, moves the dialog below the main window's
 * title bar, and pushes each password change into that view model.
 */
using TelleBex.ViewModels.Dialogs;
using ModernWpf.Controls;
using System.Windows;

namespace TelleBex.Views.Dialogs;

/// <summary>
/// Interaction logic for AddUpdateNuGetSourceDialog.xaml
/// </summary>
public partial class AddUpdateNuGetSourceDialog : ContentDialog
{
	public AddUpdateNuGetSourceDialog()
	{
		InitializeComponent();
		CommonInit();
		DataContext = new AddUpdateNuGetSourceDialogViewModel(true);
	}

	internal AddUpdateNuGetSourceDialog(AddUpdateNuGetSourceDialogViewModel model)
    {
        InitializeComponent();
        CommonInit();
		DataContext = model;
    }

	private void CommonInit()
	{
		Margin = new Thickness(0, TitleBar.GetHeight(App.Current.MainWindow), 0, 0);
	}

	/// <summary>
	/// Copies SecurePassword on every change, because the box's password cannot be data-bound.
	/// </summary>
	private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
	{
		if (DataContext != null)
			(DataContext as AddUpdateNuGetSourceDialogViewModel).Password = (sender as System.Windows.Controls.PasswordBox).SecurePassword;
	}
}
