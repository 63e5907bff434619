/*
 * Code-behind for the Home view; it only loads its XAML content.
 */
namespace TelleBex.Views {
    using System.Windows.Controls;

    public partial class Home : UserControl {
        public Home() {
            InitializeComponent();
        }
    }
}
