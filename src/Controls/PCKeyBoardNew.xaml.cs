/*
 * An on-screen keyboard window that serves one TextBox or ComboBox passed to its constructor and
 * places itself beside that control when it loads. Clicks from its buttons bubble up to
 * LayoutRoot_Click. For a TextBox, each button's name or caption becomes a key sent through
 * SendKeys. For a ComboBox, backspace and clear edit Text directly. Session settings decide
 * whether the window closes when it loses focus and whether the compact layout is used, and the
 * input, combo and mode properties raise change notifications.
 */
using AppContext;
using CornerWidgets;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Input.Test;

namespace ZalroDex.Controls
{
    public partial class PCKeyBoardNew : NewWindow
    {
        private TextBox _input;
        /// <summary>
        /// Target TextBox; when it is set, LayoutRoot_Click sends keys here and ignores combo.
        /// </summary>
        public virtual TextBox input
        {
            get { return _input; }
            set
            {
                _input = value;
                NotifyPropertyChanged("input");
            }
        }

        private ComboBox _combo;
        /// <summary>
        /// Target ComboBox, used only when input is null.
        /// </summary>
        public virtual ComboBox combo
        {
            get { return _combo; }
            set
            {
                _combo = value;
                NotifyPropertyChanged("combo");
            }
        }

        private int _mode;
        /// <summary>
        /// Raises a change notification on each set; UserControl_Loaded sets it to 1 after making
        /// the window its own DataContext.
        /// </summary>
        public virtual int mode
        {
            get { return _mode; }
            set
            {
                _mode = value;
                NotifyPropertyChanged("mode");
            }
        }

        public decimal NumericValue;
        /// <summary>
        /// shwo position . 'up' or 'B'
        /// </summary>
        public string position = "B";

        /// <summary>
        /// Builds the window with no target; SetShowPosition reads input or combo, so one of them
        /// must be set before the window loads.
        /// </summary>
        public PCKeyBoardNew()
        {

            this.InitializeComponent();
        }

        /// <summary>
        /// 键盘 构造函数
        /// </summary>
        /// <param name="input">输入对象textbox对象</param>
        /// <param name="position">键盘出现的位置  up 上方  其他表示下方</param>
        public PCKeyBoardNew(Control input, string position = "B")
        {
            // A null position keeps the default "B", which SetShowPosition treats as below the
            // control.
            if (position != null)
            {
                this.position = position;
            }
            InitializeComponent();
            // Only a setting of "N" makes losing focus close the keyboard; any other value leaves
            // it open after focus moves away.
            if (CurrentSession.SysParainfo.LongShowKeyboard == "N")
            {
                this.Deactivated += PCKeyBoardNew_Deactivated;
            }
            // A control that is neither a TextBox nor a ComboBox leaves both properties null.
            if (input is TextBox)
            {
                this.input = (TextBox)input;

            }
            else if (input is ComboBox)
            {
                this.combo = (ComboBox)input;
            }
        }

        /// <summary>
        /// Closes the keyboard unless an open window has one of the listed titles, so the keyboard
        /// stays up while such a window is shown. The ComboBox Enter path also calls this directly
        /// with null arguments.
        /// </summary>
        private void PCKeyBoardNew_Deactivated(object send, EventArgs e)
        {
            foreach (var item in System.Windows.Application.Current.Windows)
            {
                var title = (item as Window).Title; //识别身份证确认界面
                if (title == "HuaXunShengPi.Windows.HuaXun.SfzForm" || title == "List_form" || title == "YHXKJ_BY_POS_WK.UI.CardReader.PurchaseCardImport" || title == "市民卡激活")
                {
                    return;
                }
            }
            this.Close();
        }

        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Lets the user drag the keyboard by holding the left button on any part of the window
            // that does not handle the click itself.
            this.DragMove();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The window is its own DataContext, so its bindings resolve against these properties.
            this.DataContext = this;
            mode = 1;
            // Resizing runs before SetShowPosition, which reads the window's size to place it.
            if (CurrentSession.SysParainfo.ShowSmallKeyboard == "Y")
            {
                ShowSmallKeyBoard();
            }
            SetShowPosition();
        }

        /// <summary>
        /// Sets Left and Top from the screen position of the target control's top-left corner and
        /// the control's size.
        /// </summary>
        private void SetShowPosition()
        {
            Point startPoint; //键盘弹出位置
            double w, h;
            if (this.input != null)
            {
                startPoint = this.input.PointToScreen(new Point(0, 0));
                w = this.input.ActualWidth;
                h = this.input.ActualHeight;


            }
            else
            {
                startPoint = this.combo.PointToScreen(new Point(0, 0));
                w = this.combo.ActualWidth;
                h = this.combo.ActualHeight;
            }
            Point ptRetVal;
            if (this.position == "right")
            {
                // The keyboard's left edge sits on the control's right edge, and the two bottoms
                // line up. Example: a control at (100,200), 80 wide and 30 high, with a window 260
                // high gives (180, -30).
                ptRetVal = new Point(startPoint.X + w, startPoint.Y - this.ActualHeight + h);

            }
            else if (this.position == "up")
            {
                if (CurrentSession.SysParainfo.ShowSmallKeyboard == "Y")
                {
                    // In the compact layout the keyboard sits just above the control, shifted 5 to
                    // the left with a 10 gap.
                    ptRetVal = new Point(startPoint.X - 5, startPoint.Y - this.ActualHeight - (10));
                }
                else
                {
                    //获取系统宽度
                    double width = SystemParameters.WorkArea.Width;
                    //获取主屏的高度
                    double screenHeight = SystemParameters.PrimaryScreenHeight;
                    // In the full layout the keyboard is centred in the work area's width and sits
                    // 20 plus the control's height above the bottom of the primary screen.
                    // Example: a work area 1920 wide and a window 1000 wide give X = 460.
                    ptRetVal = new Point((width - this.ActualWidth) / 2, screenHeight - this.ActualHeight - h - 20);

                }
            }
            else
            {
                // Any other position, including the default "B", puts the keyboard directly below
                // the control.
                ptRetVal = new Point(startPoint.X, startPoint.Y + h);

            }
            Left = ptRetVal.X;//左边距
            Top = ptRetVal.Y;//上边距
            ptRetVal = this.PointToScreen(ptRetVal);
        }
        /// <summary>
        /// Compact layout: a 620x260 window with 55-wide keys and a 115-wide Enter key. Only direct
        /// Button children of LayoutRoot are resized.
        /// </summary>
        private void ShowSmallKeyBoard()
        {
            this.Width = 620;
            this.Height = 260;
            for (int i = 0; i < this.LayoutRoot.Children.Count; i++)
            {
                Button btn = this.LayoutRoot.Children[i] as Button;
                if (btn != null)
                {
                    if (btn.Name == "keyenter")
                    {
                        btn.MaxWidth = 115;
                        btn.Width = 115;
                        btn.Height = 53;
                    }
                    else
                    {
                        btn.MaxWidth = 55;
                        btn.Width = 55;
                        btn.Height = 53;
                    }
                }
            }

            line.X2 = 650;

        }

        /// <summary>
        /// e.OriginalSource is the clicked element, and clicks whose source is not a Button do
        /// nothing.
        /// </summary>
        private void LayoutRoot_Click(object sender, RoutedEventArgs e)
        {
            Button btn = e.OriginalSource as Button;
            if (input != null)
            {

                if (btn != null)
                {
                    var key = btn.Name;
                    var value = btn.Content.ToString();
                    int pos = 0;
                    if (input != null)
                    {
                        pos = input.SelectionStart;
                    }
                    switch (key)
                    {
                        case "keybackspace":
                            SendKeys.Send(input, Key.Back, ModifierKeys.None);
                            // Once backspace empties the text, Shift+Enter is sent, the same
                            // signal keyclear sends after clearing.
                            if (input.Text == "")
                            {
                                SendKeys.Send(input, Key.Enter, ModifierKeys.Shift);
                            }
                            break;
                        case "keyclear":
                            input.Clear();
                            SendKeys.Send(input, Key.Enter, ModifierKeys.Shift);
                            break;
                        case "keyenter":
                            SendKeys.Send(input, Key.Enter, ModifierKeys.None);
                            break;
                        default:
                            KeyConverter kc = new KeyConverter();
                            // The caption is parsed as a Key name; for example, a button captioned
                            // "A" sends Key.A.
                            Key k = (Key)kc.ConvertFromString(value);
                            SendKeys.Send(input, k, ModifierKeys.None);
                            break;
                    }
                }
            }
            else
            {
                if (btn != null)
                {
                    var key = btn.Name;
                    var value = btn.Content.ToString();
                    switch (key)
                    {
                        case "keybackspace":
                            // Edits Text directly instead of sending a key. Example: "123" becomes
                            // "12", "1" becomes empty, and empty text stays empty.
                            if (!string.IsNullOrEmpty(this.combo.Text))
                            {
                                if (this.combo.Text.Length > 1)
                                {
                                    this.combo.Text = this.combo.Text.Substring(0, this.combo.Text.Length - 1);
                                }
                                else
                                {
                                    this.combo.Text = string.Empty;
                                }

                            }
                            break;
                        case "keyclear":
                            this.combo.Text = "";
                            break;
                        case "keyenter":
                            // Closes the keyboard first (unless a listed window is open), then
                            // sends Enter to the combo.
                            PCKeyBoardNew_Deactivated(null, null);
                            SendKeys.Send(this.combo, Key.Enter, ModifierKeys.None);
                            break;
                        default:
                            KeyConverter kc = new KeyConverter();
                            Key k = (Key)kc.ConvertFromString(value);
                            SendKeys.Send(this.combo, k, ModifierKeys.None);
                            break;
                    }

                }
            }
        }
    }
}
