/*
 * A confirmation dialog whose title, message and button captions come from the caller, placed
 * below the main window's title bar.
 */
using ModernWpf.Controls;
using System.Windows;
using System.Windows.Controls;

namespace TelleBex.Views.Dialogs;

/// <summary>
/// Interaction logic for AreYouSureDialog.xaml
/// </summary>
public partial class AreYouSureDialog : ContentDialog
{
	public AreYouSureDialog()
    {
        InitializeComponent();
		CommonInit();
	}

	/// <summary>
	/// With the default captions the dialog shows OK on the primary button and Cancel on the close
	/// button.
	/// </summary>
	public AreYouSureDialog(string title, string message, string confirmText = "OK", string denyText = "Cancel")
	{
		InitializeComponent();
		CommonInit();
		Title = title;
		MessageBlock.Text = message;
		PrimaryButtonText = confirmText;
		CloseButtonText = denyText;
	}

	private void CommonInit()
	{
		Margin = new Thickness(0, TitleBar.GetHeight(App.Current.MainWindow), 0, 0);
	}
}
