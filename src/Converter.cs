/*
 * Builds localized button captions for WPF bindings from strings in Application.Language. The
 * delete-words converter turns a RegisterDelnifo row into either the default caption or a reprint
 * caption, depending on its flags and the table display mode. The suspend converter turns a count
 * into either a pending-orders caption or the suspend caption. Both add a hotkey hint when
 * SysParainfo.ShowHotKey matches a localized string. Both ConvertBack methods throw, so bindings
 * must be one-way.
 */
using ZalroDex.Service;
using System;
using System.Windows.Data;

namespace ZalroDex
{
    public class BtnDeleteWordsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string result = Application.Language.HotKeys_PrintKD;
            // The default caption is kept when Application.main or value is null.
            if (Application.main != null && value != null)
            {
                Entity.RegisterDelnifo registerDelnifo = (Entity.RegisterDelnifo)value;
                // Reprint needs a matching SqlFlag text, a matching display mode, and either
                // CallDishFlag 0 or Hang, Call and CallPrn flags all 1; e.g. CallDishFlag 1 with
                // HangDishFlag 0 keeps the default.
                if (registerDelnifo.SqlFlag.ToString() == Application.Language.HotKeys_PrintDish && (registerDelnifo.CallDishFlag == 0 || (registerDelnifo.HangDishFlag == 1 && registerDelnifo.CallDishFlag == 1 && registerDelnifo.CallPrnFlag == 1)) && BaseService.GetShowTableMode(Application.SID) == Application.Language.HotKeys_Combinationg2)
                {
                    result = Application.Language.ChatMessargeWin_ReprintDish;
                }
            }
            // The hint is added even when value was null.
            if (Application.SysParainfo.ShowHotKey == Application.Language.HotKeys_Table)
            {
                result += "[T]";
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class BtnSuspendContentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string btnContent = string.Empty;
            if (parameter != null)
            {
                btnContent = parameter.ToString();
            }
            // value must be a boxed int, or this cast throws InvalidCastException.
            int values = (int)value;
            if (values > 0)
            {
                // A count of 3 yields the untreated-order text, then 3, then the desk text.
                return Application.Language.ChangeTableViewModel_UntreatedOrder + values + Application.Language.ChangeTableViewModel_Desk;
            }
            else
            {
                if (Application.SysParainfo.ShowHotKey == Application.Language.HotKeys_Suspend)
                {
                    return Application.Language.HotKeys_Suspend + "(Z)";
                }
                else
                {
                    return Application.Language.HotKeys_Suspend;
                }
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
