/*
 * Code-behind for the CreateProject view; it only loads its XAML content.
 */
namespace TelleBex.Views {
    using System.Windows.Controls;

    public partial class CreateProject : UserControl {
        public CreateProject() {
            InitializeComponent();
        }
    }
}
