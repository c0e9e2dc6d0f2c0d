// Stand-in for the outside library AnnotationControls: StrokedText, outlined text shown as two paths
// (fill and outline) scaled to the element's box, with an input box to type the text.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace AnnotationControls
{
    public class StrokedText : Grid
    {
        public Path TextFillPath { get; } = new Path { Fill = Brushes.White };
        public Path TextBorderPath { get; } = new Path { StrokeThickness = 1.5 };
        public UIElement RenderedText { get; }
        public TextBox InputTextBox { get; } = new TextBox { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap };

        public StrokedText()
        {
            var paths = new Grid();
            paths.Children.Add(TextFillPath);
            paths.Children.Add(TextBorderPath);
            RenderedText = new Viewbox { Child = paths };
            Children.Add(RenderedText);
            Children.Add(InputTextBox);
        }
    }
}
