/*
 * Static entry points that build a CMessageBoxWindow, set its text, title, image path and visible
 * buttons, show it modally and return whichever CMessageBoxResult its button handlers stored. Each
 * Show overload follows the same sequence: return None for blank text, construct the window on
 * Application.Current's dispatcher, set its properties, run ShowDialog through the dispatcher,
 * then read window.Result after the dialog has closed. Dispatcher.Invoke is synchronous, so a
 * caller on a worker thread blocks until the user dismisses the box, and a caller on the UI thread
 * gets the same result inline. The overloads differ only in which of title, buttons, image path,
 * default-button styling and the alternate window constructor they apply.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media.Effects;

namespace ZalroDex.Controls
{
    /// <summary>
    /// 用作自定义窗体类配置窗体
    /// </summary>
    public class CMessageBox
    {
        /// <summary>
        /// 显示消息框
        /// </summary>
        /// <param name="cmessageBoxText">消息框内容</param>
        public static CMessageBoxResult Show(string cmessageBoxText)
        {
           
            // IsNullOrWhiteSpace already covers the null and empty cases. Input such as null, ""
            // or "   " yields None without creating any window, and the later overloads get the
            // same effect by testing IsNullOrWhiteSpace alone.
            if (string.IsNullOrEmpty(cmessageBoxText)||string.IsNullOrWhiteSpace(cmessageBoxText))
            {
                // None is also what a window closed by Escape returns, so the caller cannot tell a
                // skipped box from a dismissed one.
                return CMessageBoxResult.None;
            }

            // Declared outside the lambda so the window created on the dispatcher thread can be
            // reached by the later Invoke calls and by the return statement.
            CMessageBoxWindow window = null;
             
            // Invoke, unlike BeginInvoke, waits for the lambda to finish, so window is assigned
            // before the next statement reads it. A running WPF Application is required, because
            // Application.Current is dereferenced here.
            System.Windows.Application.Current.Dispatcher.Invoke(

            new Action(() =>
            {
                // The parameterless constructor leaves every button Collapsed, sets the default
                // title and sets Result to None, so only buttons made Visible afterwards can
                // appear.
                window = new CMessageBoxWindow();
                window.MessageBoxText = cmessageBoxText;
                window.OKButtonVisibility = System.Windows.Visibility.Visible;
                // A fixed resource path inside the ZalroDex assembly. Only this overload and the
                // caption-plus-button overload set ImagePath; the others leave it null, since
                // neither constructor assigns it.
                window.ImagePath = "/ZalroDex;component/Controls/公共消息框/Images/黄色警告感叹号.png";
            }));

            // ShowDialog blocks until the window closes, so Invoke returns only after a button
            // handler, Escape or the close button has ended the dialog. Its bool? return value is
            // discarded, and the outcome is read from the Result field instead.
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => window.ShowDialog()));
            
            // For example, the user clicks OK, OKButton_Click stores CMessageBoxResult.OK and
            // closes, and that value is returned here.
            return window.Result;

        }

        /// <summary>
        /// 显示消息框
        /// </summary>
        /// <param name="cmessageBoxText">消息框内容</param>
        /// <param name="caption">消息框标题</param>
        public static CMessageBoxResult Show(string cmessageBoxText, string caption)
        {
            if (string.IsNullOrEmpty(cmessageBoxText) || string.IsNullOrWhiteSpace(cmessageBoxText))
            {
                return CMessageBoxResult.None;
            }

            CMessageBoxWindow window = null;

            System.Windows.Application.Current.Dispatcher.Invoke(

           new Action(() =>
           {
               // Only construction goes through the dispatcher in this overload. The assignments
               // below run on the calling thread and touch plain auto-properties of the window,
               // not its controls.
               window = new CMessageBoxWindow();
           }));

            window.MessageBoxText = cmessageBoxText;

            // The caption replaces the constructor's default title, and a null caption is assigned
            // as it is.
            window.MessageBoxTitle = caption;
            window.OKButtonVisibility = System.Windows.Visibility.Visible;

            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => window.ShowDialog()));
            
            // This overload sets no ImagePath, so the window receives null for it.
            return window.Result;
        }

        /// <summary>
        /// 显示消息框
        /// </summary>
        /// <param name="cmessageBoxText">消息框内容</param>
        /// <param name="CMessageBoxButton">消息框显示的按钮</param>
        public static CMessageBoxResult Show(string cmessageBoxText, CMessageBoxButton CMessageBoxButton,string Isuse)
        {
            

            if (string.IsNullOrWhiteSpace(cmessageBoxText))
            {
                return CMessageBoxResult.None;
            }

            CMessageBoxWindow window = null;

            System.Windows.Application.Current.Dispatcher.Invoke(

            new Action(() =>
            {
                // The string constructor uses a different fixed title and button-panel width. For
                // Isuse equal to "VersionUpdate" it relabels and widens the OK button. Any other
                // value, including null, keeps the 490 width and leaves OK's label as declared.
                window = new CMessageBoxWindow(Isuse);
            }));

            window.MessageBoxText = cmessageBoxText;

            // Maps the requested set onto visibility flags: OK shows one button, OKCancel shows OK
            // and Cancel, YesNO shows Yes and No, and YesNoCancel shows all three of Yes, No and
            // Cancel.
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    {
                        window.OKButtonVisibility = System.Windows.Visibility.Visible;
                        break;
                    }
                case CMessageBoxButton.OKCancel:
                    {
                        window.OKButtonVisibility = System.Windows.Visibility.Visible;
                        window.CancelButtonVisibility = System.Windows.Visibility.Visible;
                        break;
                    }
                case CMessageBoxButton.YesNO:
                    {
                        window.YesButtonVisibility = System.Windows.Visibility.Visible;
                        window.NoButtonVisibility = System.Windows.Visibility.Visible;
                        break;
                    }
                case CMessageBoxButton.YesNoCancel:
                    {
                        window.YesButtonVisibility = System.Windows.Visibility.Visible;
                        window.NoButtonVisibility = System.Windows.Visibility.Visible;
                        window.CancelButtonVisibility = System.Windows.Visibility.Visible;
                        break;
                    }
                // Any value outside the four named members, for example an integer cast to
                // CMessageBoxButton, falls back to a single OK button so the box still offers a
                // button to dismiss it.
                default:
                    {
                        window.OKButtonVisibility = System.Windows.Visibility.Visible;
                        break;
                    }
            }

            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => window.ShowDialog()));
            
            // The return is Yes, No, Cancel or OK from the matching click handler, or None for the
            // close button or Escape.
            return window.Result;
        }

        /// <summary>
        /// 显示消息框
        /// </summary>
        /// <param name="cmessageBoxText">消息框内容</param>
        /// <param name="CMessageBoxButton">消息框显示的按钮</param>
        public static CMessageBoxResult Show(string cmessageBoxText, CMessageBoxButton CMessageBoxButton)
        {
            if (string.IsNullOrWhiteSpace(cmessageBoxText))
            {
                return CMessageBoxResult.None;
            }

            CMessageBoxWindow window = null;

            System.Windows.Application.Current.Dispatcher.Invoke(

            new Action(() =>
            {
                // Same flow as the Isuse overload, but with the parameterless constructor, so the
                // default title is kept and ImagePath stays null.
                window = new CMessageBoxWindow();
            }));

            window.MessageBoxText = cmessageBoxText;

            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    {
                        window.OKButtonVisibility = System.Windows.Visibility.Visible; 
                        break;
                    }
                case CMessageBoxButton.OKCancel:
                    {
                        window.OKButtonVisibility = System.Windows.Visibility.Visible; 
                        window.CancelButtonVisibility = System.Windows.Visibility.Visible; 
                        break;
                    }
                case CMessageBoxButton.YesNO:
                    {
                        window.YesButtonVisibility = System.Windows.Visibility.Visible; 
                        window.NoButtonVisibility = System.Windows.Visibility.Visible; 
                        break;
                    }
                case CMessageBoxButton.YesNoCancel:
                    {
                        window.YesButtonVisibility = System.Windows.Visibility.Visible; 
                        window.NoButtonVisibility = System.Windows.Visibility.Visible; 
                        window.CancelButtonVisibility = System.Windows.Visibility.Visible;
                        break;
                    }
                default:
                    {
                        window.OKButtonVisibility = System.Windows.Visibility.Visible; 
                        break;
                    }
            }

            // Button visibility must be settled before this call, because once ShowDialog starts
            // the method only waits and then reads Result.
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => window.ShowDialog()));
            
            return window.Result;
        }

        /// <summary>
        /// 显示消息框
        /// </summary>
        /// <param name="cmessageBoxText">消息框内容</param>
        ///  <param name="caption">消息框标题</param>
        /// <param name="CMessageBoxButton">消息框显示的按钮</param>
        public static CMessageBoxResult Show(string cmessageBoxText, string caption, CMessageBoxButton CMessageBoxButton)
        {
            if (string.IsNullOrWhiteSpace(cmessageBoxText))
            {
                return CMessageBoxResult.None;
            }

            CMessageBoxWindow window = null;

            System.Windows.Application.Current.Dispatcher.Invoke(

            new Action(() =>
            {
                window = new CMessageBoxWindow();
            }));

            window.MessageBoxText = cmessageBoxText;

            window.MessageBoxTitle = caption;
            // Unlike the four- and five-argument overloads, this one also sets the fixed resource
            // path used by the single-argument overload.
            window.ImagePath = "/ZalroDex;component/Controls/公共消息框/Images/黄色警告感叹号.png";
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    {
                        window.OKButtonVisibility = System.Windows.Visibility.Visible; 
                        break;
                    }
                case CMessageBoxButton.OKCancel:
                    {
                        window.OKButtonVisibility = System.Windows.Visibility.Visible; 
                        window.CancelButtonVisibility = System.Windows.Visibility.Visible; 
                        break;
                    }
                case CMessageBoxButton.YesNO:
                    {
                        window.YesButtonVisibility = System.Windows.Visibility.Visible; 
                        window.NoButtonVisibility = System.Windows.Visibility.Visible; 
                        break;
                    }
                case CMessageBoxButton.YesNoCancel:
                    {
                        window.YesButtonVisibility = System.Windows.Visibility.Visible; 
                        window.NoButtonVisibility = System.Windows.Visibility.Visible; 
                        window.CancelButtonVisibility = System.Windows.Visibility.Visible; 
                        break;
                    }
                default:
                    {
                        window.OKButtonVisibility = System.Windows.Visibility.Visible; 
                        break;
                    }
            }

            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => window.ShowDialog()));
          
            return window.Result;
        }

        /// <summary>
        /// 显示消息框
        /// </summary>
        /// <param name="cmessageBoxText">消息框内容</param>
        ///  <param name="caption">消息框标题</param>
        /// <param name="CMessageBoxButton">消息框显示的按钮</param>
        public static CMessageBoxResult Show(string cmessageBoxText, string caption, CMessageBoxButton CMessageBoxButton, CMessageBoxImage CMessageBoxImage)
        {
            if (string.IsNullOrWhiteSpace(cmessageBoxText))
            {
                return CMessageBoxResult.None;
            }

            CMessageBoxWindow window = null;

            System.Windows.Application.Current.Dispatcher.Invoke(

            new Action(() =>
            {
                window = new CMessageBoxWindow();
            }));

            window.MessageBoxText = cmessageBoxText;

            // Title and buttons are applied as in the three-argument overload, but ImagePath is
            // not set, so it stays null.
            window.MessageBoxTitle = caption;
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    {
                        window.OKButtonVisibility = System.Windows.Visibility.Visible; 
                        break;
                    }
                case CMessageBoxButton.OKCancel:
                    {
                        window.OKButtonVisibility = System.Windows.Visibility.Visible; 
                        window.CancelButtonVisibility = System.Windows.Visibility.Visible; 
                        break;
                    }
                case CMessageBoxButton.YesNO:
                    {
                        window.YesButtonVisibility = System.Windows.Visibility.Visible; 
                        window.NoButtonVisibility = System.Windows.Visibility.Visible; 
                        break;
                    }
                case CMessageBoxButton.YesNoCancel:
                    {
                        window.YesButtonVisibility = System.Windows.Visibility.Visible; 
                        window.NoButtonVisibility = System.Windows.Visibility.Visible; 
                        window.CancelButtonVisibility = System.Windows.Visibility.Visible; 
                        break;
                    }
                default:
                    {
                        window.OKButtonVisibility = System.Windows.Visibility.Visible; 
                        break;
                    }
            }

            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => window.ShowDialog()));
            
            return window.Result;
        }

        /// <summary>
        /// 显示消息框
        /// </summary>
        /// <param name="cmessageBoxText">消息框内容</param>
        /// <param name="caption">消息框标题</param>
        /// <param name="CMessageBoxButton">消息框提供的按钮</param>
        /// <param name="CMessageBoxImage">消息框提供的图标</param>
        /// <param name="CMessageBoxDefaultButton">消息框提供的默认按钮</param>
        public static CMessageBoxResult Show(string cmessageBoxText, string caption,
            CMessageBoxButton CMessageBoxButton, CMessageBoxImage CMessageBoxImage,
            CMessageBoxDefaultButton CMessageBoxDefaultButton)
        {
            // Adds default-button styling on top of the title and button handling of the
            // four-argument overload.
            if (string.IsNullOrEmpty(cmessageBoxText) || string.IsNullOrWhiteSpace(cmessageBoxText))
            {
                return CMessageBoxResult.None;
            }

            CMessageBoxWindow window = null;

            System.Windows.Application.Current.Dispatcher.Invoke(

           new Action(() =>
           {
               window = new CMessageBoxWindow();
           }));

            window.MessageBoxText = cmessageBoxText;

            window.MessageBoxTitle = caption;
            switch (CMessageBoxButton)
            {
                case CMessageBoxButton.OK:
                    {
                        window.OKButtonVisibility = System.Windows.Visibility.Visible;
                        break;
                    }
                case CMessageBoxButton.OKCancel:
                    {
                        window.OKButtonVisibility = System.Windows.Visibility.Visible;
                        window.CancelButtonVisibility = System.Windows.Visibility.Visible;
                        break;
                    }
                case CMessageBoxButton.YesNO:
                    {
                        window.YesButtonVisibility = System.Windows.Visibility.Visible;
                        window.NoButtonVisibility = System.Windows.Visibility.Visible;
                        break;
                    }
                case CMessageBoxButton.YesNoCancel:
                    {
                        window.YesButtonVisibility = System.Windows.Visibility.Visible;
                        window.NoButtonVisibility = System.Windows.Visibility.Visible;
                        window.CancelButtonVisibility = System.Windows.Visibility.Visible;
                        break;
                    }
                default:
                    {
                        window.OKButtonVisibility = System.Windows.Visibility.Visible;
                        break;
                    }
            }

            // The style setters assign Button.Style on controls owned by the dispatcher thread, so
            // unlike the visibility flags this block has to run inside Invoke. Touching those
            // controls from another thread would throw InvalidOperationException.
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
            switch (CMessageBoxDefaultButton)
            {
                // Each case gives the chosen button the window's normal style and the other three
                // the not-normal style, visible or not. For example, Cancel styles CancelButton as
                // normal and OK, Yes and No as not-normal.
                case CMessageBoxDefaultButton.OK:
                    {
                        window.OKButtonStyle = ButtonStyle.NormalButtonStyle;
                        window.CancelButtonStyle = ButtonStyle.NotNormalButtonStyle;
                        window.YesButtonStyle = ButtonStyle.NotNormalButtonStyle;
                        window.NoButtonStyle = ButtonStyle.NotNormalButtonStyle;
                        break;
                    }
                case CMessageBoxDefaultButton.Cancel:
                    {
                        window.OKButtonStyle = ButtonStyle.NotNormalButtonStyle;
                        window.CancelButtonStyle = ButtonStyle.NormalButtonStyle;
                        window.YesButtonStyle = ButtonStyle.NotNormalButtonStyle;
                        window.NoButtonStyle = ButtonStyle.NotNormalButtonStyle;
                        break;
                    }
                case CMessageBoxDefaultButton.Yes:
                    {
                        window.OKButtonStyle = ButtonStyle.NotNormalButtonStyle;
                        window.CancelButtonStyle = ButtonStyle.NotNormalButtonStyle;
                        window.YesButtonStyle = ButtonStyle.NormalButtonStyle;
                        window.NoButtonStyle = ButtonStyle.NotNormalButtonStyle;
                        break;
                    }
                case CMessageBoxDefaultButton.No:
                    {
                        window.OKButtonStyle = ButtonStyle.NotNormalButtonStyle;
                        window.CancelButtonStyle = ButtonStyle.NotNormalButtonStyle;
                        window.YesButtonStyle = ButtonStyle.NotNormalButtonStyle;
                        window.NoButtonStyle = ButtonStyle.NormalButtonStyle;
                        break;
                    }
                // None leaves all four button styles untouched.
                case CMessageBoxDefaultButton.None:
                    {
                        break;
                    }
            }
            }));

            // Styling runs in the separate Invoke before this one, so the chosen default look is
            // in place when the dialog opens.
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() => window.ShowDialog()));
            
            return window.Result;
        }
    }
}
