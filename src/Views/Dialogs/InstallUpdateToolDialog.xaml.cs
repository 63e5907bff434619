/*
 * Dialog for installing or updating a .NET tool. The constructor that takes a view model uses it
 * as the data context and picks the title and primary button text from its IsUpdate flag. Both
 * constructors then push the dialog below the main window's title bar.
 */
using TelleBex.ViewModels.Dialogs;
using ModernWpf.Controls;
using System.Windows;

namespace TelleBex.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for InstallUpdateToolDialog.xaml
    /// </summary>
    public partial class InstallUpdateToolDialog : ContentDialog
    {
        /// <summary>
        /// Sets no data context, title or button text in code.
        /// </summary>
        public InstallUpdateToolDialog()
        {
            InitializeComponent();
            CommonInit();
        }

        internal InstallUpdateToolDialog(InstallUpdateToolDialogViewModel dataContext)
        {
            InitializeComponent();
            DataContext = dataContext;

            if (dataContext.IsUpdate)
            {
                Title = "Update .NET Tool";
                PrimaryButtonText = "Update Tool";
            }
            else
            {
                Title = "Install .NET Tool";
                PrimaryButtonText = "Install Tool";
            }

            CommonInit();
        }

        private void CommonInit()
        {
            Margin = new Thickness(0, TitleBar.GetHeight(App.Current.MainWindow), 0, 0);
        }
    }
}
