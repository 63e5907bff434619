/*
 * Lets a CrashReporterViewModel close this window: the first DataContext set hands the window to
 * it as its IViewCloser, and the handler then unsubscribes, so later DataContext changes are not
 * wired.
 */
using TelleBex.ViewModels;
using System.Windows;
using TelleBex.Interfaces;

namespace TelleBex.Views
{
    /// <summary>
    /// Interaction logic for CrashReporter.xaml
    /// </summary>
    public partial class CrashReporter : Window, IViewCloser
    {
        public CrashReporter()
        {
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(CrashReporter_DataContextChanged);
            InitializeComponent();
        }

        void IViewCloser.CloseView()
        {
            this.Close();
        }

        private void CrashReporter_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.DataContext is CrashReporterViewModel)
            {
                (this.DataContext as CrashReporterViewModel).ViewCloser = this;
            }
            // Removing a new delegate still works because delegates compare equal by target and
            // method.
            this.DataContextChanged -= new DependencyPropertyChangedEventHandler(CrashReporter_DataContextChanged);
        }
    }

}
