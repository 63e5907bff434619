using System.Windows.Controls;

namespace TelleBex.Views.ProjectTabs
{
    /// <summary>
    /// Interaction logic for RunTool.xaml
    /// </summary>
    public partial class RunTool : UserControl
    {
        /// <summary>
        /// Loads the tool runner tab layout from its XAML.
        /// </summary>
        public RunTool()
        {
            InitializeComponent();
        }
    }
}
