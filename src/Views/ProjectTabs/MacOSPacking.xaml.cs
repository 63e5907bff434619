using System.Windows.Controls;

namespace TelleBex.Views.ProjectTabs
{
    /// <summary>
    /// Interaction logic for MacOSPacking.xaml
    /// </summary>
    public partial class MacOSPacking : UserControl
    {
        /// <summary>
        /// Loads the macOS packing tab layout from its XAML.
        /// </summary>
        public MacOSPacking()
        {
            InitializeComponent();
        }
    }
}
