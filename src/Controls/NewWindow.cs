/*
 * A base window that, once loaded, becomes its own DataContext, looks up a named title-bar panel
 * and sets the window icon. Left-button presses that land inside that panel drag the window. Until
 * Loaded has run the panel is null, so dragging does nothing. The two ShortCut handlers share
 * ShortCutName to turn a command parameter, or a command's Text, into a string. Execute then
 * either calls a window method of that name by reflection or opens an on-screen keyboard over the
 * named control, chosen by the string's prefix or suffix.
 */
using ZalroDex.Service;
using ZalroDex.Utils;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using Newtonsoft.Json.Linq;
using System.IO;

namespace ZalroDex.Controls
{
    /// <summary>
    /// WindowBase
    /// </summary>
    public class NewWindow : Window, INotifyPropertyChanged
    {
        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// 通知
        /// </summary>
        /// <param name="info"></param>
        protected void NotifyPropertyChanged(String info)
        {
            // The null check keeps the call from throwing when nothing has subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
        #region Loaded 事件
        /// <summary>
        /// 构造函数，Loaded事件
        /// </summary>
        public NewWindow()
        {
            // The setup waits for Loaded because the panel lookup needs the visual tree, which is
            // not built when the constructor runs.
            Loaded += NewWindow_Loaded;
        }
        /// <summary>
        /// This is the panel that acts as the drag handle. It stays null until Loaded runs, or if
        /// no element carries the expected name.
        /// </summary>
        private FrameworkElement mainBarDockPanel = null;

        protected void NewWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting DataContext to the window lets XAML bindings in derived windows reach the
            // window's own properties, including those raised through NotifyPropertyChanged.
            this.DataContext = this;

            // If no element has this name, the field stays null and OnMouseLeftButtonDown skips
            // dragging.
            mainBarDockPanel = VisualHelperTreeExtension.GetChildByName<System.Windows.FrameworkElement>(this,
                Constants.NAME_MAIN_BAR_DOCK_PANEL);

            // UriKind.RelativeOrAbsolute accepts the icon path in either form.
            BitmapSource icon = BitmapFrame.Create(new Uri(Constants.DorreliaIconPath, UriKind.RelativeOrAbsolute));
            this.Icon = icon;
        }
        #endregion
        #region Close 方法
        /// <summary>
        /// Close 方法
        /// </summary>
        protected void Close()
        {
            // Any exception from base.Close is ignored, for example the InvalidOperationException
            // WPF raises when Close is called while the window is already closing.
            try
            {
                base.Close();
            }
            catch { }
        }
        #endregion
        #region MouseLeftButtonDown 事件
        /// <summary>
        /// OnMouseLeftButtonDown 事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (mainBarDockPanel != null)
            {
                // The position is taken relative to the panel, so its top-left corner is (0, 0).
                Point p = e.GetPosition(mainBarDockPanel);

                // DragMove throws unless the left button is down, so this check guards it.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    // For example, with an 800x40 panel a press at (100, 20) drags the window,
                    // while a press at (100, 40) or below does not.
                    if (p.X >= 0 && p.X < mainBarDockPanel.ActualWidth && p.Y >= 0 && p.Y < mainBarDockPanel.ActualHeight)
                    {
                        DragMove();
                    }
                }
            }
        }
        #endregion
        #region ShortCut 执行事件
        /// <summary>
        /// ShortCut Execute 事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ShortCut_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // A command without a parameter names its ShortCut method in its Text.
            string parameter = ShortCutName(e.Parameter, e.Command);
            // The tests ignore case and run in order, so the first match decides. For example,
            // "ShowDetail" calls the method ShowDetail on this window.
            if (parameter.ToLower().StartsWith("show"))
            {
                Reflection.InvokeMethodByName(this, parameter);
            }

            else if (parameter.ToLower().EndsWith("show()"))
            {
                // "TxtBarCodeShow()" opens the keyboard on TxtBarCode.
                string name = parameter.Substring(0, parameter.Length - "Show()".Length);

                // If no control with that name is found, the shortcut does nothing.
                Control control = VisualHelperTreeExtension.GetChildByName<Control>(this, name);
                if (control != null)
                {
                    PCKeyBoardNew keyboard = new PCKeyBoardNew(control, "");
                    keyboard.Show();
                }
            }
            else if (parameter.ToLower().EndsWith("showchange()"))
            {
                // Only the "()" is removed, so "TxtNameShowChange()" looks up a control named
                // "TxtNameShowChange".
                string name = parameter.Substring(0, parameter.Length - 2);

                Control control = VisualHelperTreeExtension.GetChildByName<Control>(this, name);
                if (control != null)
                {
                    PCKeyBoardNew keyboard = new PCKeyBoardNew(control, "Change");
                    keyboard.Show();
                }
            }
            else if (parameter.ToLower().EndsWith("showconnect()"))
            {
                // Only the "()" is removed, so "TxtIpShowConnect()" looks up a control named
                // "TxtIpShowConnect".
                string name = parameter.Substring(0, parameter.Length - 2);

                Control control = VisualHelperTreeExtension.GetChildByName<Control>(this, name);
                if (control != null)
                {
                    // Every open window with this title is closed. If any was found, no new
                    // keyboard is opened.
                    bool allow = true;
                    foreach (Window window in Application.Current.Windows)
                    {
                        string title = window.Title;
                        if (title == "子窗口键盘")
                        {
                            window.Close();
                            allow = false;
                        }
                    }
                    if (allow)
                    {
                        PCKeyBoardNew keyboard = new PCKeyBoardNew(control, "SubConnect");
                        keyboard.Show();
                    }
                }
            }
            else if (parameter.ToLower().EndsWith("numshow()"))
            {
                string name = parameter.Substring(0, parameter.Length - 1);

                Control control = VisualHelperTreeExtension.GetChildByName<Control>(this, name);
                if (control != null)
                {
                    NumKeyBoard keyboard = new NumKeyBoard(control, "");
                    keyboard.Show();
                }
            }
            else if (parameter.ToLower().EndsWith("numshowchange()"))
            {
                string name = parameter.Substring(0, parameter.Length - 2);

                Control control = VisualHelperTreeExtension.GetChildByName<Control>(this, name);
                if (control != null)
                {
                    NumKeyBoard keyboard = new NumKeyBoard(control, "Change");
                    keyboard.Show();
                }
            }
            else
            {
                // Any other parameter names the window's ShortCut method: "Del" runs ShortCutDel.
                Reflection.InvokeMethodByName(this, parameter.StartsWith("ShortCut") ? parameter : "ShortCut" + parameter);
            }
        }
        #endregion
        #region ShortCut 是否可执行
        /// <summary>
        /// ShortCut CanExecute 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ShortCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Otherwise CanExecute keeps its default of false, so a shortcut with neither a
            // parameter nor a command text stays disabled.
            if (!string.IsNullOrEmpty(ShortCutName(e.Parameter, e.Command)))
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// The parameter's text takes priority. Without a parameter, a RoutedUICommand whose Text
        /// starts with "ShortCut" supplies that Text. Otherwise the result is null.
        /// </summary>
        private static string ShortCutName(object parameter, ICommand command)
        {
            RoutedUICommand uiCommand = command as RoutedUICommand;
            // For example, parameter "Save" gives "Save". A null parameter with command Text
            // "ShortCutDel" gives "ShortCutDel". A null parameter with Text "Delete" gives null.
            return parameter != null ? parameter.ToString() : uiCommand != null && uiCommand.Text.StartsWith("ShortCut") ? uiCommand.Text : null;
        }
        #endregion
    }
}
