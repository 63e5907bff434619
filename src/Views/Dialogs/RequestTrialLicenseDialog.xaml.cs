using TelleBex.ViewModels.Dialogs;
using ModernWpf.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace TelleBex.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for RequestTrialLicenseDialog.xaml
    /// </summary>
    public partial class RequestTrialLicenseDialog : ContentDialog
    {
        private RequestTrialLicenseDialogViewModel _dataContext = null;

        public RequestTrialLicenseDialog()
        {
            InitializeComponent();

            CommonInit();

            // The typed field holds the same view model as DataContext, so the Closing handler can
            // detach from it.
            DataContext = _dataContext = new RequestTrialLicenseDialogViewModel();

            _dataContext.PropertyChanged += _dataContext_PropertyChanged;
            Closing += Dialog_Closing;
        }

        private void Dialog_Closing(ContentDialog sender, ContentDialogClosingEventArgs args)
        {
            // Detached on close so the view model no longer references this dialog. It is attached
            // only in the constructor.
            _dataContext.PropertyChanged -= _dataContext_PropertyChanged;
        }

        private void _dataContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        private void CommonInit()
        {
            // Yes, this is a truly ridiculous hack to fix a horrible bug with ContentDialog in ModernWpfUI.
            // Basically ContentDialog doesn't properly handle the fact that of taking into account the title bar height.
            Margin = new Thickness(0, TitleBar.GetHeight(Application.Current.MainWindow), 0, 0);
        }
    }
}
