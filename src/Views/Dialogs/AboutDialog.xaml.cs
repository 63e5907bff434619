/*
 * Builds the about dialog with license text from Licenses.txt, a title carrying the app version,
 * and a top margin that clears the main window's title bar.
 */
using TelleBex.Helpers;
using TelleBex.ViewModels.Dialogs;
using ModernWpf.Controls;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace TelleBex.Views.Dialogs;

/// <summary>
/// Interaction logic for AboutDialog.xaml
/// </summary>
public partial class AboutDialog : ContentDialog
{
    public AboutDialog()
    {
        InitializeComponent();
		// The relative path is resolved against the process's current directory.
		LicensesText.Text = File.ReadAllText("Licenses.txt");

        Margin = new Thickness(0, TitleBar.GetHeight(App.Current.MainWindow), 0, 0);
        Title = $"About TelleBex {Utilities.GetAppVersion()}";
    }
}
