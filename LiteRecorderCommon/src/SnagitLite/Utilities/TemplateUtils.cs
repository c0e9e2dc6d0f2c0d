/*
 * Registers four attached properties that templates read from elements: a glyph Style and
 * Visibility flags for the title, icon and minimize button. Each has the static Get and Set pair
 * that XAML needs for attached-property syntax. The glyph and title accessors accept a null
 * element without throwing, while the icon accessors and the minimize setter call straight into
 * the element.
 */
using System.Windows;

using RecorderUI.Utilities;

namespace SnagitLite.Utilities
{
    /// <summary>
    /// Container class for all of the Template series attached Dependency Properties.
    /// </summary>
    public class TemplateUtils : DependencyObject
    {
        #region Glyph AP Implementation
        /// <summary>
        /// Defaults to null, so an element with no glyph set reads back null.
        /// </summary>
        public static readonly DependencyProperty GlyphProperty =
            DependencyProperty.RegisterAttached("Glyph", typeof(Style), typeof(TemplateUtils),
            new FrameworkPropertyMetadata(null));

        public static Style GetGlyph(DependencyObject d)
        {
            // A null element yields null instead of throwing.
            return (Style)d?.GetValue(GlyphProperty);
        }

        public static void SetGlyph(DependencyObject d, Style value)
        {
            d?.SetValue(GlyphProperty, value);
        }
        #endregion Glyph AP Implementation

        #region TitleVisibility AP Implementation
        /// <summary>
        /// Defaults to Visible, so templates show the title unless an element turns it off.
        /// </summary>
        public static readonly DependencyProperty TitleVisibilityProperty =
            DependencyProperty.RegisterAttached("TitleVisibility", typeof(Visibility), typeof(TemplateUtils),
            new FrameworkPropertyMetadata(Visibility.Visible));

        public static Visibility GetTitleVisibility(DependencyObject d)
        {
            // For a null element the as-cast gives null and the result falls back to
            // default(Visibility), which is Visible, the enum's zero member.
            return d?.GetValue(TitleVisibilityProperty) as Visibility? ?? default(Visibility);
        }

        public static void SetTitleVisibility(DependencyObject d, Visibility value)
        {
            d?.SetValue(TitleVisibilityProperty, value);
        }
        #endregion TitleVisibility AP Implementation

        #region IconVisibility AP Implementation
        public static readonly DependencyProperty IconVisibilityProperty =
            DependencyProperty.RegisterAttached("IconVisibility", typeof(Visibility), typeof(TemplateUtils),
            new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Unlike the title getter, this throws if obj is null.
        /// </summary>
        public static Visibility GetIconVisibility(DependencyObject obj)
        {
            return (Visibility)obj.GetValue(IconVisibilityProperty);
        }

        public static void SetIconVisibility(DependencyObject obj, Visibility value)
        {
            obj.SetValue(IconVisibilityProperty, value);
        }
        #endregion IconVisibility AP Implementation

        #region MinimizeButtonVisibilityAP Implementation
        /// <summary>
        /// Defaults to Visible like the other flags, so the minimize button shows unless an element
        /// hides it.
        /// </summary>
        public static readonly DependencyProperty MinimizeButtonVisibilityProperty =
            DependencyProperty.RegisterAttached("MinimizeButtonVisibility", typeof(Visibility), typeof(TemplateUtils),
            new FrameworkPropertyMetadata(Visibility.Visible));

        public static Visibility GetMinimizeButtonVisibility(DependencyObject d)
        {
            return d.GetValue<Visibility>(MinimizeButtonVisibilityProperty);
        }

        public static void SetMinimizeButtonVisibility(DependencyObject d, Visibility value)
        {
            d.SetValue(MinimizeButtonVisibilityProperty, value);
        }
        #endregion MinimizeButtonVisibilityAP Implementation
    }
}
