using ModernWpf.Controls;
using TelleBex.ViewModels.Dialogs;

namespace TelleBex.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for ChooseProjectAndProfileDialog.xaml
    /// </summary>
    public partial class ChooseProjectAndProfileDialog : ContentDialog
    {
        /// <summary>
        /// Null when built with the parameterless constructor.
        /// </summary>
        ChooseProjectAndProfileDialogViewModel _dataContext;

        public ChooseProjectAndProfileDialog()
        {
            InitializeComponent();
            CommonInit();
        }

        /// <summary>
        /// A null CurrentProfile leaves the title as "Copy settings to " followed by nothing.
        /// </summary>
        internal ChooseProjectAndProfileDialog(ChooseProjectAndProfileDialogViewModel dataContext)
        {
            InitializeComponent();
            CommonInit();

            _dataContext = dataContext;
            DataContext = dataContext;
            Title = $"Copy settings to {_dataContext.CurrentProfile?.Name}";
        }

        /// <summary>
        /// Shared by both constructors. Both error messages start hidden and appear only after a
        /// failed primary click.
        /// </summary>
        private void CommonInit()
        {
            // Make sure we don't block the title bar either
            Margin = new System.Windows.Thickness(0, TitleBar.GetHeight(System.Windows.Application.Current.MainWindow), 0, 0);
            
            PrimaryButtonClick += ChooseProjectAndProfileDialog_PrimaryButtonClick;
            Closing += ChooseProjectAndProfileDialog_Closing;

            ProfileSelectionError.Visibility = System.Windows.Visibility.Collapsed;
            ProjectSelectionError.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Detaches the handlers attached in CommonInit. CommonInit runs only from the
        /// constructors, so they are not attached again.
        /// </summary>
        private void ChooseProjectAndProfileDialog_Closing(ContentDialog sender, ContentDialogClosingEventArgs args)
        {
            PrimaryButtonClick -= ChooseProjectAndProfileDialog_PrimaryButtonClick;
            Closing -= ChooseProjectAndProfileDialog_Closing;
        }

        // We are just using events here so in the XAML we can be more readable,
        // would prefer using a command binding, but at this point, dialogs in the GUI
        // seem to be the way to handle it.
        private void ChooseProjectAndProfileDialog_PrimaryButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
        {
            if (_dataContext.SelectedProject == null)
            {
                ProjectSelectionError.Visibility = System.Windows.Visibility.Visible;
                args.Cancel = true;
            }
            else
            {
                ProjectSelectionError.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (_dataContext.SelectedProfile == null)
            {
                ProfileSelectionError.Visibility = System.Windows.Visibility.Visible;
                args.Cancel = true;
            }
            else
            {
                ProfileSelectionError.Visibility = System.Windows.Visibility.Collapsed;
            }
        }
    }
}
