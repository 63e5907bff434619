// Stand-in for ModernWpfUI's ContentDialog (package not served here), written from TelleBex's callers.
// ShowAsync shows the dialog's content modally in a window over the main window, with its buttons,
// and returns the button that closed it.
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.modernwpf.com/2019", "ModernWpf.Controls")]

namespace ModernWpf.Controls
{
    public enum ContentDialogResult
    {
        None,
        Primary,
        Secondary
    }

    public class ContentDialogButtonClickEventArgs
    {
        /// <summary>
        /// True keeps the dialog open.
        /// </summary>
        public bool Cancel { get; set; }
    }

    public class ContentDialogClosingEventArgs
    {
        /// <summary>
        /// True keeps the dialog open.
        /// </summary>
        public bool Cancel { get; set; }
    }

    public delegate void ContentDialogButtonClickHandler(ContentDialog sender, ContentDialogButtonClickEventArgs args);
    public delegate void ContentDialogClosingHandler(ContentDialog sender, ContentDialogClosingEventArgs args);

    public class ContentDialog : ContentControl
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(object), typeof(ContentDialog));
        public static readonly DependencyProperty PrimaryButtonTextProperty = DependencyProperty.Register(nameof(PrimaryButtonText), typeof(string), typeof(ContentDialog), new PropertyMetadata(""));
        public static readonly DependencyProperty CloseButtonTextProperty = DependencyProperty.Register(nameof(CloseButtonText), typeof(string), typeof(ContentDialog), new PropertyMetadata(""));

        private Window _window;
        private ContentDialogResult _result;

        public object Title { get => GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public string PrimaryButtonText { get => (string)GetValue(PrimaryButtonTextProperty); set => SetValue(PrimaryButtonTextProperty, value); }
        public string CloseButtonText { get => (string)GetValue(CloseButtonTextProperty); set => SetValue(CloseButtonTextProperty, value); }

        public event ContentDialogButtonClickHandler PrimaryButtonClick;
        public event ContentDialogClosingHandler Closing;

        public Task<ContentDialogResult> ShowAsync()
        {
            _result = ContentDialogResult.None;
            StackPanel buttons = new() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            // Only primary and close buttons are built, so ShowAsync never returns Secondary here,
            // unlike ModernWpf, which also shows a secondary button when SecondaryButtonText is
            // set.
            AddButton(buttons, PrimaryButtonTextProperty, ContentDialogResult.Primary, true);
            AddButton(buttons, CloseButtonTextProperty, ContentDialogResult.None, false);
            DockPanel.SetDock(buttons, Dock.Bottom);
            DockPanel layout = new() { Margin = new Thickness(12) };
            layout.Children.Add(buttons);
            layout.Children.Add(this);

            Window owner = Application.Current?.MainWindow;
            _window = new Window
            {
                Title = Title?.ToString() ?? "",
                Content = layout,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = owner != null && owner.IsVisible ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen,
                Owner = owner != null && owner.IsVisible ? owner : null,
            };
            _window.Closing += (s, e) =>
            {
                ContentDialogClosingEventArgs args = new();
                Closing?.Invoke(this, args);
                e.Cancel = args.Cancel;
            };
            // ShowDialog blocks here until the window closes, so the returned task is already
            // complete; ModernWpf's ShowAsync shows the dialog as an overlay inside the owner
            // window and completes its task later.
            _window.ShowDialog();
            layout.Children.Remove(this);
            _window = null;
            return Task.FromResult(_result);
        }

        public void Hide()
        {
            _window?.Close();
        }

        private void AddButton(Panel panel, DependencyProperty textProperty, ContentDialogResult result, bool isPrimary)
        {
            if (string.IsNullOrEmpty((string)GetValue(textProperty)))
            {
                return;
            }
            Button button = new() { Content = GetValue(textProperty), MinWidth = 80, Margin = new Thickness(4, 12, 0, 0), IsDefault = isPrimary, IsCancel = result == ContentDialogResult.None };
            button.Click += (s, e) =>
            {
                ContentDialogButtonClickEventArgs args = new();
                if (result == ContentDialogResult.Primary)
                {
                    PrimaryButtonClick?.Invoke(this, args);
                }
                if (!args.Cancel)
                {
                    _result = result;
                    _window?.Close();
                }
            };
            panel.Children.Add(button);
        }
    }

    /// <summary>
    /// The height of a window's custom title bar; the stand-in's windows keep the system title bar,
    /// so it is 0 unless set.
    /// </summary>
    public static class TitleBar
    {
        public static readonly DependencyProperty HeightProperty = DependencyProperty.RegisterAttached("Height", typeof(double), typeof(TitleBar), new PropertyMetadata(0.0));

        public static double GetHeight(Window window) => window == null ? 0.0 : (double)window.GetValue(HeightProperty);
    }
}
