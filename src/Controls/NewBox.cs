/*
 * Extends the WPF TextBox with a gray hint that is painted as the background while the box is
 * empty. When the box loses focus, parseable numeric text is clamped to [Minimum, Maximum],
 * optionally rounded, and written back. Writing Text back raises OnTextChanged, which refreshes
 * the hint, while text that does not parse is left as typed. BulletCheckBox adds nothing to
 * CheckBox.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ZalroDex.Controls
{
    /// <summary>
    /// 输入框：可显示水印，数字输入可限定范围和小数位数
    /// </summary>
    public class NewBox : TextBox
    {
        private string waterMark;

        /// <summary>
        /// 最大值，离开输入框时超出的数字取此值
        /// </summary>
        public decimal Maximum { get; set; } = decimal.MaxValue;

        /// <summary>
        /// 最小值，离开输入框时不足的数字取此值
        /// </summary>
        public decimal Minimum { get; set; } = decimal.MinValue;

        /// <summary>
        /// 小数位数，离开输入框时数字按此舍入；负数不舍入
        /// </summary>
        public int DecimalPlaces { get; set; } = -1;

        /// <summary>
        /// 输入框为空时显示的提示文字
        /// </summary>
        public string WaterMark
        {
            get { return waterMark; }
            set
            {
                waterMark = value;
                // Refreshing here makes a hint set on an already empty box appear at once.
                ShowWaterMark();
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            ShowWaterMark();
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            decimal value;
            if (decimal.TryParse(Text, out value))
            {
                // The value is clamped before it is rounded. If Minimum exceeds Maximum, the outer
                // Min makes the result Maximum. For example, with Minimum 0 and Maximum 100, the
                // text "123.4" becomes 100.
                value = Math.Min(Maximum, Math.Max(Minimum, value));
                // Math.Round on a decimal rounds halves to even: with DecimalPlaces 2, "12.345"
                // becomes "12.34" and "12.355" becomes "12.36".
                Text = (DecimalPlaces < 0 ? value : Math.Round(value, DecimalPlaces)).ToString();
            }
        }

        private void ShowWaterMark()
        {
            if (string.IsNullOrEmpty(waterMark) || !string.IsNullOrEmpty(Text))
            {
                // ClearValue removes the local brush so the style or default background comes
                // back; a Background set locally on the box is removed as well.
                ClearValue(BackgroundProperty);
                return;
            }
            TextBlock hint = new TextBlock { Text = waterMark, Foreground = Brushes.Gray, Margin = new Thickness(2, 0, 0, 0) };
            // Stretch.None keeps the hint text at its natural size and left-aligned, instead of
            // scaling it to fill the box.
            Background = new VisualBrush(hint) { Stretch = Stretch.None, AlignmentX = AlignmentX.Left };
        }
    }

    /// <summary>
    /// 开关选择框
    /// </summary>
    public class BulletCheckBox : CheckBox
    {
    }
}
