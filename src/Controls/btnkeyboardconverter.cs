/*
 * A one-way WPF value converter that uses an integer value of 1, 2 or 3 to pick the matching entry
 * from a "|"-separated ConverterParameter.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace ZalroDex.Controls
{
    public class BtnKeyBoardConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            #region Convert
            string returnParam = string.Empty;
            // value must be a boxed int. With parameter "a|A|1" and value 2 the result is "A", and
            // any value outside 1 to 3 returns an empty string. Empty segments are dropped, so
            // "a||b" has only two entries.
            int param = (int)value;
            string[] parms = parameter.ToString().Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
            switch (param)
            {
                case 1:
                    returnParam = parms[0];
                    break;
                case 2:
                    returnParam = parms[1];
                    break;
                case 3:
                    returnParam = parms[2];
                    break;
            }

            #endregion

            return returnParam;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Conversion back is not supported.
            throw new NotSupportedException();
        }
    }


}
