/*
 * Shows command output in an AvalonEdit console and passes the password box's secure text to the
 * view model. The constructor registers the window as CommandRunner's displayer. After that,
 * ShowCommandOutput appends each output, marks its last text line with a LineColorizer in a color
 * chosen by output type, and scrolls to the end. Clearing the console also removes those
 * colorizers.
 */
namespace TelleBex;

using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using TelleBex.Helpers;
using Enums;
using TelleBex.Interfaces;
using ICSharpCode.AvalonEdit.Rendering;
using ICSharpCode.AvalonEdit.Document;

/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow : Window, ICommandDisplayer
{
	public MainWindow()
	{
		InitializeComponent();
		this.ConsoleOutputRow.Height = new System.Windows.GridLength(100);
		CommandRunner.CommandDisplayer = this;
		this.Loaded += MainWindow_Loaded;
	}

	private void MainWindow_Loaded(object sender, RoutedEventArgs e)
	{
		this.Console.ScrollToEnd();
		this.Console.TextArea.TextView.LinkTextForegroundBrush = new SolidColorBrush(Colors.Aqua);
	}

	private void MainWindow_PropertyChanged(object? sender, PropertyChangedEventArgs e)
	{

	}
	public void ShowCommandOutput(string output, ConsoleOutputType outputType)
	{
		if (output is null)
		{
			return;
		}
		// Text starting with "Cloning into" that arrives as an error is shown as normal output,
		// since git writes that progress line to its error stream.
		if (output.StartsWith("Cloning into") && outputType == ConsoleOutputType.Error)
		{
			outputType = ConsoleOutputType.NormalOutput;
		}
		// Commands and messages get a blank line in front so they stand apart from the output
		// around them.
		bool shouldPrefixWithExtraNewline = outputType == ConsoleOutputType.CommandToExecute || outputType == ConsoleOutputType.Message;
		Color textColor = Colors.GhostWhite;
		if (outputType == ConsoleOutputType.CommandToExecute)
		{
			textColor = Colors.Lime;
		}
		else if (outputType == ConsoleOutputType.Error)
		{
			textColor = Colors.Red;
		}
		else if (outputType == ConsoleOutputType.Debug)
		{
			textColor = Colors.LightBlue;
		}
		else if (outputType == ConsoleOutputType.Message)
		{
			textColor = Colors.LightBlue;
		}
		// Invoke runs these edits on the console's UI thread and waits for them, so output can
		// arrive from any thread.
		this.Console.Dispatcher.Invoke(() =>
		{
			if (shouldPrefixWithExtraNewline)
			{
				this.Console.AppendText(Environment.NewLine);
			}
			this.Console.AppendText(output);
			// lookback finds the last line holding text: after appending "abc", that line is at
			// zero-based index LineCount - 1; after "abc" plus a newline the document ends in an
			// empty line, so it is at LineCount - 2.
			int lookback = 1;
			if (output.EndsWith(Environment.NewLine))
			{
				lookback = 2;
			}
			int lineToMark = Console.Document.LineCount - lookback;
			if (lineToMark < this.Console.Document.Lines.Count)
			{
				DocumentLine line = this.Console.Document.Lines[lineToMark];
				this.Console.TextArea.TextView.LineTransformers.Add(new LineColorizer(new SolidColorBrush(textColor), line.LineNumber));
			}
			// Each output is closed with a newline so the next one starts on a fresh line.
			this.Console.AppendText(Environment.NewLine);
			this.Console.ScrollToEnd();
		});


	}
	private void ClearConsole_Click(object sender, RoutedEventArgs e)
	{
		this.Console.Clear();
		// The colorizers hold line numbers of the cleared text.
		foreach (LineColorizer colorizer in this.Console.TextArea.TextView.LineTransformers.OfType<LineColorizer>().ToList())
		{
			// Removal runs over a ToList snapshot, so the transformer collection isn't changed
			// while it is being enumerated.
			this.Console.TextArea.TextView.LineTransformers.Remove(colorizer);
		}
	}
	private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
	{
		// The DataContext is expected to be a MainWindowViewModel, and the password is handed over
		// as the box's SecureString.
		if (this.DataContext is not null)
		{
			(this.DataContext as ViewModels.MainWindowViewModel).SecureInputForConsole = (sender as System.Windows.Controls.PasswordBox).SecurePassword;
		}
	}
}
