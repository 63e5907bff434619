/*
 * Dialog that creates its own view model as data context and sits below the main window's title
 * bar; its close button's Click handler hides it.
 */
using DotnetGUI.Shared.ViewModels.Dialogs;
using ModernWpf.Controls;
using System.Windows;

namespace TelleBex.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for UnregisteredSoftwareDialog.xaml
    /// </summary>
    public partial class UnregisteredSoftwareDialog : ContentDialog
    {
        public UnregisteredSoftwareDialog()
        {
            InitializeComponent();
            Margin = new Thickness(0, TitleBar.GetHeight(App.Current.MainWindow), 0, 0);
            DataContext = new UnregisteredSoftwareDialogViewModel();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }
    }
}
