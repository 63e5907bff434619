using System.Windows.Controls;

namespace TelleBex.Views.ProjectTabs
{
    /// <summary>
    /// Interaction logic for PublishSolution.xaml
    /// </summary>
    public partial class PublishSolution : UserControl
    {
        /// <summary>
        /// Loads the solution publish tab layout from its XAML.
        /// </summary>
        public PublishSolution()
        {
            InitializeComponent();
        }
    }
}
