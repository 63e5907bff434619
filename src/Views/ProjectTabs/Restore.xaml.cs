using System.Windows.Controls;

namespace TelleBex.Views.ProjectTabs
{
    /// <summary>
    /// Interaction logic for Restore.xaml
    /// </summary>
    public partial class Restore : UserControl
    {
        /// <summary>
        /// Loads the restore tab layout from its XAML.
        /// </summary>
        public Restore()
        {
            InitializeComponent();
        }
    }
}
