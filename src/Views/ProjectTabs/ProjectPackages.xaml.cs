/*
 * Code-behind for a WPF user control whose one handler runs a button's bound command when the
 * mouse is pressed, and then ends the routing of that press.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace TelleBex.Views.ProjectTabs
{
    /// <summary>
    /// Interaction logic for ProjectPackages.xaml
    /// </summary>
    public partial class ProjectPackages : UserControl
    {
        public ProjectPackages()
        {
            InitializeComponent();
        }

        private void DataGridButton_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Senders that are not buttons, or buttons without a command, are left alone and their
            // press routes normally.
            if (sender is System.Windows.Controls.Button button && button.Command != null)
            {
                button.Command.Execute(button.CommandParameter);
                e.Handled = true; // Prevent further processing of the event
            }
        }
    }
}
