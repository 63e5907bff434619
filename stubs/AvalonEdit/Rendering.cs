// Stand-in for AvalonEdit's line colouring (package not served here), written from TelleBex's callers:
// each transformer sees every document line and changes the run properties of the line's elements.
using System;
using System.Collections.Generic;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Rendering
{
    public class VisualLineElementTextRunProperties
    {
        public Brush ForegroundBrush { get; private set; }

        public void SetForegroundBrush(Brush foregroundBrush)
        {
            ForegroundBrush = foregroundBrush;
        }
    }

    /// <summary>
    /// A piece of a shown line, from its document offset on.
    /// </summary>
    public class VisualLineElement
    {
        internal VisualLineElement(int offset, int length)
        {
            Offset = offset;
            Length = length;
        }

        internal int Offset { get; }
        internal int Length { get; }
        public VisualLineElementTextRunProperties TextRunProperties { get; } = new();
    }

    public interface IVisualLineTransformer
    {
        void Transform(DocumentLine line, IList<VisualLineElement> elements);
    }

    public abstract class DocumentColorizingTransformer : IVisualLineTransformer
    {
        private IList<VisualLineElement> _currentElements;

        public void Transform(DocumentLine line, IList<VisualLineElement> elements)
        {
            _currentElements = elements;
            ColorizeLine(line);
            _currentElements = null;
        }

        protected abstract void ColorizeLine(DocumentLine line);

        /// <summary>
        /// Applies the action to each element of the line being coloured that overlaps the offsets.
        /// </summary>
        protected void ChangeLinePart(int startOffset, int endOffset, Action<VisualLineElement> action)
        {
            foreach (VisualLineElement element in _currentElements)
            {
                if (element.Offset < endOffset && element.Offset + element.Length > startOffset)
                {
                    action(element);
                }
            }
        }
    }

    public class TextView
    {
        public IList<IVisualLineTransformer> LineTransformers { get; } = new List<IVisualLineTransformer>();
        public Brush LinkTextForegroundBrush { get; set; }
    }
}

namespace ICSharpCode.AvalonEdit.Editing
{
    public class TextArea
    {
        public Rendering.TextView TextView { get; } = new();
    }
}
