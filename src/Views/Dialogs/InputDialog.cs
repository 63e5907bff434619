/*
 * Builds a one-line text prompt in code. A wrapping message sits above a text box, and a grey
 * placeholder TextBlock shares the box's Grid cell. A binding to the box's Text.IsEmpty shows the
 * placeholder only while the box is empty. GetInput returns the box's current text.
 */
using ModernWpf.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace TelleBex.Views.Dialogs;

/// <summary>
/// Asks the user for one line of text; the placeholder shows while the box is empty.
/// </summary>
public class InputDialog : ContentDialog
{
	private readonly TextBox _input = new() { MinWidth = 300, Margin = new Thickness(0, 8, 0, 0) };

	public InputDialog(string title, string message, string primaryText = "OK", string closeText = "Cancel", string placeholder = "")
	{
		// The top margin keeps the dialog below the main window's custom title bar.
		Margin = new Thickness(0, TitleBar.GetHeight(App.Current.MainWindow), 0, 0);
		Title = title;
		PrimaryButtonText = primaryText;
		CloseButtonText = closeText;

		TextBlock placeholderBlock = new() { Text = placeholder, Foreground = Brushes.Gray, IsHitTestVisible = false, Margin = new Thickness(4, 10, 0, 0) };
		// The boolean converter turns true (empty box) into Visible and false into Collapsed.
		placeholderBlock.SetBinding(VisibilityProperty, new Binding("Text.IsEmpty") { Source = _input, Converter = new BooleanToVisibilityConverter() });
		Grid inputWithPlaceholder = new();
		inputWithPlaceholder.Children.Add(_input);
		// Added after the box, so it draws on top of it; IsHitTestVisible false lets clicks pass
		// through to the box.
		inputWithPlaceholder.Children.Add(placeholderBlock);

		StackPanel panel = new();
		panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap });
		panel.Children.Add(inputWithPlaceholder);
		Content = panel;
	}

	public string GetInput() => _input.Text;
}
