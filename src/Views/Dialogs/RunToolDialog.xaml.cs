/*
 * Dialog for running a .NET tool, bound to a RunToolDialogViewModel when built with one; both
 * constructors offset it by the main window's title bar height.
 */
using TelleBex.ViewModels.Dialogs;
using ModernWpf.Controls;
using System.Windows;

namespace TelleBex.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for RunToolDialog.xaml
    /// </summary>
    public partial class RunToolDialog : ContentDialog
    {
        /// <summary>
        /// Leaves DataContext unset.
        /// </summary>
        public RunToolDialog()
        {
            InitializeComponent();
            CommonInit();
        }

        internal RunToolDialog(RunToolDialogViewModel dataContext)
        {
            InitializeComponent();
            DataContext = dataContext;
            CommonInit();
        }

        private void CommonInit()
        {
            Margin = new Thickness(0, TitleBar.GetHeight(App.Current.MainWindow), 0, 0);
        }
    }
}
