/*
 * Code-behind for the Build tab; it only loads its XAML content.
 */
namespace TelleBex.Views.ProjectTabs {
    using System.Windows.Controls;

    public partial class Build : UserControl {
        public Build() {
            InitializeComponent();
        }
    }
}
