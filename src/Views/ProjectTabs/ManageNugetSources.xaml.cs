using System.Windows.Controls;

namespace TelleBex.Views.ProjectTabs
{
    /// <summary>
    /// Interaction logic for ManageNugetSources.xaml
    /// </summary>
    public partial class ManageNugetSources : UserControl
    {
        /// <summary>
        /// Loads the package sources tab layout from its XAML.
        /// </summary>
        public ManageNugetSources()
        {
            InitializeComponent();
        }
    }
}
