using TelleBex.Enums;
using TelleBex.Views.Dialogs;
using ModernWpf.Controls;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;

namespace TelleBex.Helpers
{
    internal class SharedAPIUtilities
    {
        public static async Task<DialogResult> ShowDialog(ContentDialog dialog)
        {
            // Only Primary and Secondary have their own results. Any other outcome, such as
            // closing the dialog without a button, becomes NoAction.
            return (await dialog.ShowAsync()) switch
            {
                ContentDialogResult.Primary => DialogResult.PrimaryAction,
                ContentDialogResult.Secondary => DialogResult.SecondaryAction,
                _ => DialogResult.NoAction,
            };
        }
        /// <summary>
        /// Null when no WPF application is running. Callers must handle a null window.
        /// </summary>
        public static Window AppWindow => Application.Current?.MainWindow;
        public static async void ShowLicenseDialog()
        {
            UnregisteredSoftwareDialog dialog =
                new();

            await dialog.ShowAsync();
        }
        public static async Task ShowErrorMessage(string title, string message, string closeText = "OK")
        {
            MessageDialog dialog = new(title, message, closeText);
            await dialog.ShowAsync();
        }
        public static async Task<bool> CheckWithUser(string title, string message, string confirmText = "OK", string cancelText = "Cancel")
        {
            AreYouSureDialog dialog = new(title, message, confirmText, cancelText);

            ContentDialogResult result = await dialog.ShowAsync();
            // Only the confirm button counts as agreement. Cancelling or dismissing the dialog
            // returns false.
            return result == ContentDialogResult.Primary;
        }
        public static void OpenFilePathInFileExplorer(string path)
        {
            // The path goes to explorer as its only argument.
            Process.Start("explorer", path);
        }
    }
}
