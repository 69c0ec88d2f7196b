/*
 * Supplies WPF binding converters that turn view-model values into visibilities, brushes, images
 * and payment text. Each class is stateless and independent of the others. The multi-value
 * converters read fixed positions in the values array, so the child bindings must be declared in
 * that order. All string tests on tags and parameters are exact and case-sensitive, and unmatched
 * input falls back to Collapsed, a default brush, a placeholder image or an empty string; every
 * ConvertBack throws, so these suit one-way bindings only.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.IO;
using System.Windows.Media.Imaging;
using ZalroDex.Entity;
using ZalroDex.Service;

namespace ZalroDex
{
    /// <summary>
    /// Expects values[0] as a type name and values[1] as a tag, and shows the panel only for a
    /// "Printer" type with a driver tag; for example ("Printer","NetDrv") gives Visible while
    /// ("Display","NetDrv") or ("Printer","Net") gives Collapsed.
    /// </summary>
    public class PnlPrnDRVSetVisibilityConverter:IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility v = Visibility.Collapsed;
            // A null in either slot, as happens before a binding resolves, collapses the panel
            // rather than failing on ToString.
            if (values[0]==null)
            { return v; }
            if (values[1] == null)
            { return v; }
            string typeName = values[0].ToString();
            string tag = values[1].ToString();
            // Any tag outside the four named ones also ends Collapsed, because v keeps its initial
            // value.
            if (tag == "Bytcp" || tag == "Net")
            {
                v = Visibility.Collapsed;
            }
            else if (tag == "BytcpDrv" || tag == "NetDrv")
            {
                if (typeName == "Printer")
                {
                    v = Visibility.Visible;
                }
                else
                {
                    v = Visibility.Collapsed;
                }
            }
            return v;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    /// <summary>
    /// Uses the same value layout as the converter above, but shows the panel only when the tag is
    /// "Net" or "NetDrv" and the type name is "Display"; ("Display","Bytcp") gives Collapsed.
    /// </summary>
    public class PnlPrnTestSetVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility v = Visibility.Collapsed;
            if (values[0] == null)
            { return v; }
            if (values[1] == null)
            { return v; }
            string typeName = values[0].ToString();
            string tag = values[1].ToString();
            if (tag == "Bytcp" || tag == "BytcpDrv")
            {
                v = Visibility.Collapsed;
            }
            else if (tag == "Net" || tag == "NetDrv")
            {
                if (typeName == "Display")
                {
                    v = Visibility.Visible;
                }
                else
                {
                    v = Visibility.Collapsed;
                }
            }
            return v;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    /// <summary>
    /// Maps a stored photo path to a BitmapImage under the ProductPhoto folder beside the
    /// executable, with a relative placeholder image for a blank path, a missing file or a load
    /// failure.
    /// </summary>
    public class ProductCodeToImagePathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
            { return new BitmapImage(new Uri("/Images/NoPicture.jpg", UriKind.Relative)); }
            // Forward slashes become backslashes so the path joins the Windows base directory;
            // "drinks/tea.jpg" becomes BaseDirectory + "ProductPhoto\drinks\tea.jpg".
            string picPath = value.ToString().Replace('/','\\');
            string fullPath = AppDomain.CurrentDomain.BaseDirectory + @"ProductPhoto\" + picPath;
            // Checking File.Exists first avoids building a BitmapImage for a file that isn't
            // there.
            if (!File.Exists(fullPath) || string.IsNullOrWhiteSpace(value.ToString()))
            {
                return new BitmapImage(new Uri("/Images/NoPicture.jpg", UriKind.Relative));
            }
            else
            {
                // BitmapImage construction can still throw, for example on an unreadable file, so
                // the catch returns the placeholder instead of breaking the binding.
                try
                {
                    return new BitmapImage(new Uri(fullPath, UriKind.RelativeOrAbsolute));
                }
                catch
                {
                    return new BitmapImage(new Uri("/Images/NoPicture.jpg", UriKind.Relative));
                }
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    /// <summary>
    /// Picks a table tile brush from values[0] (a bool flag), values[1] (an int status or null) and
    /// values[2] (a union table number); the flag outranks the status.
    /// </summary>
    public class TableMainBgColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            object isPreparing = values[0];
            object tableStatus = values[1];
            object unionTableNo = values[2];
            // The cast requires values[0] to be a boolean; when it is true the orange-toned brush
            // wins whatever the status.
            if ((bool)isPreparing)
            {
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ff9a04"));
            }
            else
            {
                // A null status gives white, which is distinct from the status-0 fallback below.
                if (tableStatus == null)
                {
                    return new SolidColorBrush(System.Windows.Media.Colors.White);
                }
                else
                {
                    // Statuses 1 to 5 each return their own brush at once; status 1 shares its
                    // colour with the final fallback.
                    switch ((int)tableStatus)
                    { 
                    case 1:
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58b7ff"));
                    case 2:
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ff757a"));
                    case 3:
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#3fd982"));
                    case 4:
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#ffd3d3"));
                    case 5:
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#9d62e6"));
                    }
                    // Only status 0 with a non-blank union table number gets the separate colour;
                    // status 0 with "A1" gives #a543ab, status 0 with "" or a status such as 6
                    // gives #58b7ff.
                    if ((int)tableStatus == 0 && unionTableNo != null && !string.IsNullOrWhiteSpace(unionTableNo.ToString()))
                    {
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#a543ab"));                        
                    }
                    else
                    {
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#58b7ff"));
                    }
                }
            }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    /// <summary>
    /// Casts the value to tableInfo and lets the converter parameter choose the test, so one
    /// converter can drive several panels from the same table.
    /// </summary>
    public class TableMainFoundingPanelVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return Visibility.Collapsed;
            }
            // The parameter is required here; an unrecognised parameter value falls through to
            // Collapsed at the end.
            string t = parameter.ToString();
            tableInfo m = (tableInfo)value;
            if (t == "Leisure")
            {
                if (m.TableStatus == 0)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
            else if (t == "Founded")
            {
                if (m.TableStatus != 0)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
            else if (t == "IsSubTable")
            {
                // A sub-table is recognised by a non-blank UnionTableNo, independent of
                // TableStatus.
                if (!string.IsNullOrWhiteSpace(m.UnionTableNo))
                { return Visibility.Visible; }
                else { return Visibility.Collapsed; }
            }
            return Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    /// <summary>
    /// Shows the element when the bool value matches the parameter read as "True"; value true with
    /// "True" gives Visible, value false with "False" gives Visible, and mismatches give Collapsed.
    /// </summary>
    public class TextBlockMainFullNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility v = Visibility.Collapsed;
            var flag = (bool)value;
            var pm = parameter.ToString();
            if (!flag)
            {
                // Any parameter other than the exact string "True", including "true", counts as
                // false here.
                if (pm == "True") v = Visibility.Collapsed;
                else v = Visibility.Visible;
                return v;
            }
            if (pm == "True")
                v = Visibility.Visible;
            else
                v = Visibility.Collapsed;

            return v;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    /// <summary>
    /// Returns a fixed label chosen by trade type and the payment-method parameter; sale and
    /// retreat each have three labels, and the retreat labels carry an extra leading character.
    /// </summary>
    public class TextBlockPaymentToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string p = parameter.ToString();
            string returnpayment = string.Empty;
            // The value must be a tradetype; trade types other than sale and retreat skip the
            // switch and yield an empty string.
            tradetype tradetype = (tradetype)value;
            switch (tradetype)
            {
                case tradetype.sale:
                    // An unknown payment parameter leaves returnpayment empty, so the bound text
                    // shows nothing.
                    if (p == "universalCard")
                    {
                        returnpayment = "银联卡支付";
                    }
                    else if (p == "weChat")
                    {
                        returnpayment = "微支付扫码支付";
                    }
                    else if (p == "aliPay")
                    {
                        returnpayment = "支付扫码支付";
                    }
                    break;
                case tradetype.retreat:
                    if (p == "universalCard")
                    {
                        returnpayment = "退银联卡支付";
                    }
                    else if (p == "weChat")
                    {
                        returnpayment = "退微支付扫码支付";
                    }
                    else if (p == "aliPay")
                    {
                        returnpayment = "退支付扫码支付";
                    }
                    break;
            }
            return returnpayment;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
