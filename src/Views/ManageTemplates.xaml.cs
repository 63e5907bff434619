/*
 * Code-behind for the template management view, which adds two mouse handlers: one passes wheel
 * scrolling from a list box to InstalledTemplatesGrid, and one runs a grid button's command on
 * press.
 */
namespace TelleBex.Views {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class ManageTemplates : UserControl {
        public ManageTemplates() {
            InitializeComponent();
        }

        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e) {
            // The event is re-raised as the bubbling MouseWheelEvent on InstalledTemplatesGrid,
            // with that grid as the source, so the grid does the scrolling.
            var forwarded = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) {
                RoutedEvent = UIElement.MouseWheelEvent,
                Source = InstalledTemplatesGrid
            };
            InstalledTemplatesGrid.RaiseEvent(forwarded);
            // Marking the preview handled keeps the list box from acting on the wheel itself.
            e.Handled = true;
        }

        private void DataGridUninstallButton_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
            var button = sender as Button;
            // The command runs on mouse press, and the event is then marked handled so later
            // handlers don't act on the same press.
            button.Command.Execute(button.CommandParameter);
            e.Handled = true;
        }
    }
}
