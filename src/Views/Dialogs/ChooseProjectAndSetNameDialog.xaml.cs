/*
 * Asks the user for a project and a profile name, and checks both when the primary button is
 * pressed. The constructor wires the click and closing handlers. If an input is missing, the click
 * sets Cancel so the dialog stays open and shows the matching error. Closing removes both
 * handlers.
 */
using TelleBex.ViewModels.Dialogs;
using ModernWpf.Controls;
using System.Windows;
using System.Windows.Controls;

namespace TelleBex.Views.Dialogs;

/// <summary>
/// Interaction logic for ChooseProjectAndSetNameDialog.xaml
/// </summary>
public partial class ChooseProjectAndSetNameDialog : ContentDialog
{
    /// <summary>
    /// Only the view-model constructor sets this field, and the click handler reads it.
    /// </summary>
    private ChooseProjectAndSetNameDialogViewModel _dataContext;

    public ChooseProjectAndSetNameDialog()
    {
        InitializeComponent();
        CommonInit();
    }

    internal ChooseProjectAndSetNameDialog(ChooseProjectAndSetNameDialogViewModel dataContext)
    {
        InitializeComponent();
        CommonInit();

        _dataContext = dataContext;
        DataContext = dataContext;
    }

    private void CommonInit()
    {
        Margin = new Thickness(0, TitleBar.GetHeight(App.Current.MainWindow), 0, 0);
        PrimaryButtonClick += ChooseProjectAndSetNameDialog_PrimaryButtonClick;
        Closing += ChooseProjectAndSetNameDialog_Closing;

        // Both errors start hidden, so only a failed check reveals them.
        ProfileNameError.Visibility = Visibility.Hidden;
        ProjectSelectionError.Visibility = Visibility.Hidden;
    }

    private void ChooseProjectAndSetNameDialog_Closing(ContentDialog sender, ContentDialogClosingEventArgs args)
    {
        PrimaryButtonClick -= ChooseProjectAndSetNameDialog_PrimaryButtonClick;
        Closing -= ChooseProjectAndSetNameDialog_Closing;
    }

    private void ChooseProjectAndSetNameDialog_PrimaryButtonClick(ContentDialog sender, ContentDialogButtonClickEventArgs args)
    {
        // Both checks always run, so a click with no project and a blank name shows both errors at
        // once.
        if (_dataContext.SelectedProject == null)
        {
            ProjectSelectionError.Visibility = Visibility.Visible;
            args.Cancel = true;
        }
        else
        {
            ProjectSelectionError.Visibility = Visibility.Hidden;
        }

        // A name made only of spaces, such as "   ", counts as blank.
        if (string.IsNullOrWhiteSpace(_dataContext.ProfileName))
        {
            ProfileNameError.Visibility = Visibility.Visible;
            args.Cancel = true;
        }
        else
        {
            ProfileNameError.Visibility = Visibility.Hidden;
        }
    }
}
