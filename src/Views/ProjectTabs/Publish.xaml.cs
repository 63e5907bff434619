using System.Windows.Controls;

namespace TelleBex.Views.ProjectTabs
{
    /// <summary>
    /// Interaction logic for Publish.xaml
    /// </summary>
    public partial class Publish : UserControl
    {
        /// <summary>
        /// Loads the publish tab layout from its XAML.
        /// </summary>
        public Publish()
        {
            InitializeComponent();
        }
    }
}
