/*
 * Window that sends the user to download .NET and then checks for it; IsInstalledOnClose tells the
 * caller whether the check succeeded before the window closed.
 */
using TelleBex.Helpers;
using System.Diagnostics;
using System.Windows;
using ModernWpf.Controls;
using Microsoft.Win32;

namespace TelleBex.Views
{
    /// <summary>
    /// Interaction logic for InstallDotnetCore.xaml
    /// </summary>
    public partial class InstallDotnetCore : Window
    {
        public InstallDotnetCore()
        {
            InitializeComponent();
            this.IsInstalledOnClose = false;
        }

        public bool IsInstalledOnClose { get; set; }

        private void DownloadDotnetCore(object sender, RoutedEventArgs e)
        {
            Process.Start(new ProcessStartInfo("https://dotnet.microsoft.com/download") { UseShellExecute = true });
        }

        /// <summary>
        /// Closes only when the check succeeds; otherwise the window stays open with the flag false
        /// so the user can install and check again.
        /// </summary>
        private async void VerifyInstall(object sender, RoutedEventArgs e)
        {
            IsInstalledOnClose = await Utilities.DoesDotnetExist();
            if (IsInstalledOnClose)
            {
                Close();
            }
        }
    }

}
