/*
 * Code-behind for the workload management view; apart from setup, it only runs button commands
 * inside a data grid.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace TelleBex.Views
{
    /// <summary>
    /// Interaction logic for ManageWorkloads.xaml
    /// </summary>
    public partial class ManageWorkloads : UserControl
    {
        public ManageWorkloads()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the button's command with its CommandParameter as soon as the mouse goes down.
        /// Setting Handled then stops the press from routing on to other controls.
        /// </summary>
        private void DataGridButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            (sender as Button).Command.Execute((sender as Button).CommandParameter);
            e.Handled = true;
        }
    }
}
