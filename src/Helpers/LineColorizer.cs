/*
 * Colours all the text on one document line with a given brush in an AvalonEdit editor. The editor
 * calls ColorizeLine for each line it builds, and ChangeLinePart passes every element between the
 * line's start and end offsets to ApplyChanges.
 */
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Rendering;
using ICSharpCode.AvalonEdit.Document;

namespace TelleBex.Helpers
{
    class LineColorizer : DocumentColorizingTransformer
    {
        private Brush _brush;
        private int _lineNumber;

        public LineColorizer(Brush brush, int lineNumber)
        {
            _brush = brush;
            _lineNumber = lineNumber;
        }

        protected override void ColorizeLine(DocumentLine line)
        {
            // A line deleted from the document is skipped, since its offsets are no longer valid.
            if (line.IsDeleted)
                return;

            if(line.LineNumber == _lineNumber)
            {
                ChangeLinePart(line.Offset, line.EndOffset, ApplyChanges);
            }
        }

        void ApplyChanges(VisualLineElement element)
        {
            element.TextRunProperties.SetForegroundBrush(_brush);
        }
    }
}
