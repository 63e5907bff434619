using TelleBex.Interfaces;
using TelleBex.ViewModels.Dialogs;
using ModernWpf.Controls;
using System.Windows;
using System.Windows.Input;

namespace TelleBex.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for SearchForTemplateDialog.xaml
    /// </summary>
    public partial class SearchForTemplateDialog : ContentDialog, IDialogHandler
    {
        /// <summary>
        /// No DataContext is set here, so pressing Return does nothing.
        /// </summary>
        public SearchForTemplateDialog()
        {
            InitializeComponent();
            CommonInit();
        }

        internal SearchForTemplateDialog(SearchForTemplateDialogViewModel dataContext)
        {
            InitializeComponent();

            DataContext = dataContext;

            // Lets the view model close the dialog through CloseDialog, which hides it.
            dataContext.DialogHandler = this;

            // IsUpdate is read only here, so changing it later does not update the title or button
            // text.
            if (dataContext.IsUpdate)
            {
                Title = "Update .NET Template";
                PrimaryButtonText = "Update Template";
            }
            else
            {
                Title = "Install .NET Template";
                PrimaryButtonText = "Install Template";
            }

            CommonInit();
        }

        private void CommonInit()
        {
            // Yes, this is a truly ridiculous hack to fix a horrible bug with ContentDialog in ModernWpfUI.
            // Basically ContentDialog doesn't properly handle the fact that of taking into account the title bar height.
            Margin = new Thickness(0, TitleBar.GetHeight(Application.Current.MainWindow), 0, 0);
        }

        private void SearchTerms_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                (DataContext as SearchForTemplateDialogViewModel)?.SearchForPackage?.Execute(null);
                // Marked handled so Return goes no further once the search has been started.
                e.Handled = true;
            }
        }

        public void CloseDialog()
        {
            Hide();
        }
    }
}
