/*
 * Measures how wide a string renders in WPF device-independent units by building a FormattedText
 * with the given font settings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TextMeasure
{
    static class TextMeasurer
    {
        public static double MeasureLabelWidth(Label t)
        {
            // The label's Content is measured as its ToString text.
            return MeasureTextWidth(t.Content.ToString(), t.FontFamily, t.FontStyle, t.FontWeight, t.FontStretch, t.FontSize);
        }
        public static double MeasureTextWidth(string t, FontFamily fontFamily, System.Windows.FontStyle fontStyle, FontWeight fontWeight, FontStretch fontStretch, double fontSize)
        {
            // The black brush has no effect on the size; culture and left-to-right flow are fixed.
            FormattedText formattedText = new FormattedText(t, System.Globalization.CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
            new Typeface(fontFamily: fontFamily, style: fontStyle, weight: fontWeight, stretch: fontStretch), emSize: fontSize, foreground: Brushes.Black);
            // Height is computed but only the width is returned.
            var size = new Size(formattedText.Width, formattedText.Height);
            return size.Width;
        }
    }
}
