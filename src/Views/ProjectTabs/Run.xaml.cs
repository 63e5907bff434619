using System.Windows.Controls;

namespace TelleBex.Views.ProjectTabs
{
    /// <summary>
    /// Interaction logic for Run.xaml
    /// </summary>
    public partial class Run : UserControl
    {
        /// <summary>
        /// Loads the run tab layout from its XAML.
        /// </summary>
        public Run()
        {
            InitializeComponent();
        }
    }
}
