using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelleBex.Views.ProjectTabs
{
    /// <summary>
    /// Interaction logic for ProjectProfiles.xaml
    /// </summary>
    public partial class ProjectProfiles : UserControl
    {
        public ProjectProfiles()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Forwards wheel scrolling from the inner list box to the outer profile grid, since a list
        /// box otherwise swallows the wheel and the page stops scrolling.
        /// </summary>
        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Create a new MouseWheelEventArgs to redirect the scroll event.
            var eventArgs = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            // A fresh event is needed because the original is a preview event, and reusing it
            // would keep its routing.
            eventArgs.RoutedEvent = UIElement.MouseWheelEvent;
            eventArgs.Source = ProfileGrid; // Set the target scrollable element
            ProfileGrid.RaiseEvent(eventArgs);
            e.Handled = true; // Mark the event as handled to prevent further propagation
        }
    }
}
