/*
 * Shows the add-or-update package form, taking its title and primary button text from the view
 * model's IsUpdate flag and lowering the dialog below the main window's title bar.
 */
using TelleBex.ViewModels.Dialogs;
using ModernWpf.Controls;
using System.Windows;
using System.Windows.Controls;

namespace TelleBex.Views.Dialogs
{
	/// <summary>
	/// Interaction logic for AddUpdateProjectPackageDialog.xaml
	/// </summary>
	public partial class AddUpdateProjectPackageDialog : ContentDialog
	{
		/// <summary>
		/// Leaves DataContext unset and keeps the title and button text from the XAML.
		/// </summary>
		public AddUpdateProjectPackageDialog()
		{
			InitializeComponent();
			CommonInit();
		}

		internal AddUpdateProjectPackageDialog(AddUpdateProjectPackageDialogViewModel dataContext)
		{
			InitializeComponent();
			DataContext = dataContext;

			if (dataContext.IsUpdate)
			{
				Title = "Update Project Package";
				PrimaryButtonText = "Update Package";
			}
			else
			{
				Title = "Add Project Package";
				PrimaryButtonText = "Add Package";
			}

			CommonInit();
		}

		private void CommonInit()
		{
			Margin = new Thickness(0, TitleBar.GetHeight(App.Current.MainWindow), 0, 0);
		}
	}
}
