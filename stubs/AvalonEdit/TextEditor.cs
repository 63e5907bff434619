// Stand-in for AvalonEdit's TextEditor (package not served here), written from TelleBex's callers:
// a read-only text view that keeps the appended text and shows each line in the colour its line
// transformers give it.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Rendering;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]

namespace ICSharpCode.AvalonEdit
{
    public class TextEditor : ContentControl
    {
        private readonly RichTextBox _view;
        private bool _renderQueued;
        // Lines before this one are shown as they are final.
        private int _firstLineToRender = 1;

        public TextEditor()
        {
            _view = new RichTextBox
            {
                IsReadOnly = true,
                FontFamily = new FontFamily("Consolas"),
                Background = Brushes.Black,
                Foreground = Brushes.GhostWhite,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                Document = new FlowDocument { PageWidth = 10000 },
            };
            Content = _view;
        }

        public TextDocument Document { get; } = new();
        public TextArea TextArea { get; } = new();

        public void AppendText(string textData)
        {
            Document.Append(textData);
            QueueRender();
        }

        public void Clear()
        {
            Document.Clear();
            TextArea.TextView.LineTransformers.Clear();
            _view.Document.Blocks.Clear();
            _firstLineToRender = 1;
        }

        public void ScrollToEnd()
        {
            _view.ScrollToEnd();
        }

        // Lines are shown once the current dispatcher work is done, so transformers added right
        // after an append apply to it.
        private void QueueRender()
        {
            if (!_renderQueued)
            {
                _renderQueued = true;
                Dispatcher.BeginInvoke(DispatcherPriority.Background, Render);
            }
        }

        private void Render()
        {
            _renderQueued = false;
            BlockCollection blocks = _view.Document.Blocks;
            while (blocks.Count >= _firstLineToRender)
            {
                blocks.Remove(blocks.LastBlock);
            }
            foreach (DocumentLine line in Document.Lines)
            {
                if (line.LineNumber < _firstLineToRender)
                {
                    continue;
                }
                VisualLineElement element = new(line.Offset, line.Length);
                List<VisualLineElement> elements = new() { element };
                foreach (IVisualLineTransformer transformer in TextArea.TextView.LineTransformers)
                {
                    transformer.Transform(line, elements);
                }
                Run run = new(Document.GetText(line.Offset, line.Length));
                if (element.TextRunProperties.ForegroundBrush != null)
                {
                    run.Foreground = element.TextRunProperties.ForegroundBrush;
                }
                blocks.Add(new Paragraph(run) { Margin = new Thickness(0) });
            }
            // The last line may still grow, so it is shown again next time.
            _firstLineToRender = Document.LineCount;
            _view.ScrollToEnd();
        }
    }
}
