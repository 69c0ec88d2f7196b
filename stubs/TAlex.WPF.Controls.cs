// Stand-in for TAlex.WPF.Controls, which no package registry serves: a number box with the
// properties this program's XAML and code set.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace TAlex.WPF.Controls
{
    /// <summary>
    /// A text box that holds a number between Minimum and Maximum.
    /// </summary>
    public class NumericUpDown : TextBox
    {
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(decimal), typeof(NumericUpDown), new PropertyMetadata(decimal.MinValue));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(decimal), typeof(NumericUpDown), new PropertyMetadata(decimal.MaxValue));

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(decimal), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(0m, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((NumericUpDown)d).Text = e.NewValue.ToString(), (d, v) => ((NumericUpDown)d).Clamp((decimal)v)));

        public NumericUpDown()
        {
            Text = "0";
        }

        public decimal Minimum
        {
            get { return (decimal)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public decimal Maximum
        {
            get { return (decimal)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public decimal Value
        {
            get { return (decimal)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private object Clamp(decimal value)
        {
            return value < Minimum ? Minimum : value > Maximum ? Maximum : value;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            decimal value;
            if (decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out value))
            {
                Value = value;
            }
        }
    }
}
