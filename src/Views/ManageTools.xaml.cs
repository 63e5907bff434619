/*
 * Code-behind for the tool management view, where two handlers run a grid button's command as soon
 * as the mouse is pressed.
 */
namespace TelleBex.Views {
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class ManageTools : UserControl {
        public ManageTools() {
            InitializeComponent();
        }

        private void DataGridUninstallButton_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
            // Senders that are not buttons, and buttons with no command, are ignored, and the
            // event stays unhandled so normal routing continues.
            if (sender is Button button && button.Command != null) {
                button.Command.Execute(button.CommandParameter);
                e.Handled = true;
            }
        }

        private void DataGridInstallBrowsableButton_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
            if (sender is Button button && button.Command != null) {
                button.Command.Execute(button.CommandParameter);
                e.Handled = true;
            }
        }
    }
}
