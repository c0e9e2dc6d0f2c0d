// Stand-in for the outside library AnnotationControls: TextControls, the body of a callout (a coloured
// box holding an editable text), with the members the callout element uses.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace AnnotationControls
{
    public class TextControls : Border
    {
        public TextBox TextBox { get; } = new TextBox
        {
            Background = Brushes.Transparent, BorderThickness = new Thickness(0),
            TextWrapping = TextWrapping.Wrap, AcceptsReturn = true, IsReadOnly = true,
        };

        public TextControls()
        {
            Padding = new Thickness(6);
            Child = TextBox;
            // Clicking into the text of a selected callout starts editing it.
            TextBox.GotKeyboardFocus += (s, e) => IsEditMode = true;
        }

        public FontFamily TextFontFamily { get => TextBox.FontFamily; set => TextBox.FontFamily = value; }

        public double TextFontSize { get => TextBox.FontSize; set => TextBox.FontSize = value; }

        public bool IsEditMode { get => !TextBox.IsReadOnly; set => TextBox.IsReadOnly = !value; }

        public Color TextColor
        {
            get => ((SolidColorBrush)TextBox.Foreground).Color;
            set => TextBox.Foreground = new SolidColorBrush(value);
        }

        public Brush TextBackground { get => Background; set => Background = value; }

        public string Text { get => TextBox.Text; set => TextBox.Text = value; }
    }
}
