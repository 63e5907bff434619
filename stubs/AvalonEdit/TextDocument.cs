// Stand-in for AvalonEdit's document model (package not served here), written from TelleBex's callers:
// the text and its lines, with offsets, numbered from 1.
using System.Collections.Generic;
using System.Text;

namespace ICSharpCode.AvalonEdit.Document
{
    public class DocumentLine
    {
        internal DocumentLine(int lineNumber, int offset)
        {
            LineNumber = lineNumber;
            Offset = offset;
            EndOffset = offset;
        }

        public int LineNumber { get; }
        public int Offset { get; }
        /// <summary>
        /// The offset after the line's last character, its line break left out.
        /// </summary>
        public int EndOffset { get; internal set; }
        public int Length => EndOffset - Offset;
        public bool IsDeleted { get; internal set; }
    }

    public class TextDocument
    {
        private readonly StringBuilder _text = new();
        private readonly List<DocumentLine> _lines = new();

        public TextDocument()
        {
            _lines.Add(new DocumentLine(1, 0));
        }

        public IList<DocumentLine> Lines => _lines.AsReadOnly();
        public int LineCount => _lines.Count;

        public string GetText(int offset, int length) => _text.ToString(offset, length);

        public void Append(string text)
        {
            foreach (char c in text)
            {
                DocumentLine last = _lines[_lines.Count - 1];
                _text.Append(c);
                if (c == '\n')
                {
                    _lines.Add(new DocumentLine(_lines.Count + 1, _text.Length));
                }
                // A '\r' belongs to the line break that follows it.
                else if (c != '\r')
                {
                    last.EndOffset = _text.Length;
                }
            }
        }

        public void Clear()
        {
            foreach (DocumentLine line in _lines)
            {
                line.IsDeleted = true;
            }
            _lines.Clear();
            _text.Clear();
            _lines.Add(new DocumentLine(1, 0));
        }
    }
}
