using ModernWpf.Controls;
using System.Windows;
using System.Windows.Controls;

namespace TelleBex.Views.Dialogs;

/// <summary>
/// Shows a message with one button that closes it.
/// </summary>
public class MessageDialog : ContentDialog
{
	public MessageDialog(string title, string message, string closeText = "OK")
	{
		Margin = new Thickness(0, TitleBar.GetHeight(App.Current.MainWindow), 0, 0);
		Title = title;
		Content = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 400 };
		CloseButtonText = closeText;
	}
}
