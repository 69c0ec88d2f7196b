/*
 * A pop-up numeric keypad window that edits the text of one TextBox or ComboBox. The constructor
 * stores the target. The Loaded handler makes the window its own DataContext and places it next to
 * the target. Each key click goes through btn_Click, which appends the key's caption or handles
 * backspace, clear and OK on whichever target was stored. The window closes as soon as it loses
 * activation, so clicking anywhere else dismisses it, and OK closes it through the same handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace ZalroDex.Controls
{
    /// <summary>
    /// NumKeyBoard.xaml 的交互逻辑
    /// </summary>
    public partial class NumKeyBoard : NewWindow
    {
        #region 控件属性
        /// <summary>
        /// The TextBox being edited. Whenever it is non-null, btn_Click and SetLocation use it and
        /// ignore combo.
        /// </summary>
        public virtual TextBox input
        {
            set
            {
                _input = value;
                NotifyPropertyChanged("input");
            }
            get { return _input; }
        }
        TextBox _input;

        /// <summary>
        /// The ComboBox being edited, used only while input is null.
        /// </summary>
        public virtual ComboBox combo
        {
            set
            {
                _combo = value;
                NotifyPropertyChanged("combo");
            }
            get { return _combo; }
        }
        ComboBox _combo;

        /// <summary>
        /// Like Tips, each setter stores the value and then calls NotifyPropertyChanged with the
        /// property's name.
        /// </summary>
        public virtual string title
        {
            set
            {
                _Title = value;
                NotifyPropertyChanged("title");
            }
            get { return _Title; }
        }
        string _Title;
        /// <summary>
        /// 提示信息
        /// </summary>
        public virtual string Tips
        {
            set
            {
                _Tips = value;
                NotifyPropertyChanged("Tips");
            }
            get { return _Tips; }
        }
        string _Tips;
        #endregion

        /// <summary>
        /// Placement relative to the target, read only by SetLocation on load: "R" puts the keypad
        /// to the right, and any other value puts it below.
        /// </summary>
        public string position = "B";

        /// <summary>
        /// Only a TextBox or ComboBox is stored; any other control leaves both input and combo
        /// null. A null position keeps the default "B".
        /// </summary>
        public NumKeyBoard(Control input, string position = "B")
        {
            if (position != null)
            {
                this.position = position;
            }
            this.InitializeComponent();

            this.Deactivated += new EventHandler(NumKeyBoard_Deactivated);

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
        /// Both arguments are ignored, which lets keyOk call this directly with nulls.
        /// </summary>
        private void NumKeyBoard_Deactivated(object a, EventArgs c)
        {
            this.Close();
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // A left-button press that reaches the window itself starts dragging it, so the keypad
            // can be moved while open.
            this.DragMove();
        }
        public decimal cnum;



        #region 键盘事件

        #region 事件合并

        /// <summary>
        /// Takes the clicked Button from OriginalSource and does nothing when the source is not a
        /// Button. The TextBox branch runs whenever input is set; otherwise the same logic runs
        /// against combo's Text.
        /// </summary>
        private void btn_Click(object a, RoutedEventArgs c)
        {
            Button objkey = c.OriginalSource as Button;
            if(input!=null)
            { 
                if (objkey != null)
                {
                    string key = objkey.Name;
                    string contant = objkey.Content.ToString();
                    // Keys are told apart by x:Name, not by caption: keyBackspace deletes the last
                    // character, keyclear clears, and keyOk closes.
                    if (key == "keyBackspace")
                    {//重键
                        // Removes the final character regardless of caret position: "123" becomes
                        // "12", a one-character text becomes empty, and an empty text is left
                        // alone.
                        if (!string.IsNullOrEmpty(input.Text))
                        {
                            if (input.Text.Length > 1)
                            {
                                input.Text = input.Text.Substring(0, input.Text.Length - 1);
                            }
                            else
                            {
                                input.Text = string.Empty;
                            }
                        }
                    }
                    else if (key == "keyclear")
                    {//轻键
                        input.Clear();
                    }
                    else if (key == "keyOk")
                    {//退出
                        this.NumKeyBoard_Deactivated(null, null);
                    }
                    else
                    {
                        // Any other key appends its Content as text, so each digit or symbol key
                        // types exactly what its caption shows.
                        input.Text = input.Text + contant;
                    }
                }
            }
            else
            {
                if (objkey != null)
                {
                    string key = objkey.Name;
                    string contant = objkey.Content.ToString();
                    if (key == "keyBackspace")
                    {//重键
                        if (!string.IsNullOrEmpty(combo.Text))
                        {
                            if (combo.Text.Length > 1)
                            {
                                combo.Text = combo.Text.Substring(0, combo.Text.Length - 1);
                            }
                            else
                            {
                                combo.Text = string.Empty;
                            }
                        }
                    }
                    else if (key == "keyclear")
                    {//轻键
                        // The ComboBox is cleared by assigning an empty Text.
                        combo.Text = "";
                    }
                    else if (key == "keyOk")
                    {//退出
                        this.NumKeyBoard_Deactivated(null, null);
                    }
                    else
                    {
                        combo.Text = combo.Text + contant;
                    }
                }
            }
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = this;
            // Placement runs on Loaded rather than in the constructor, because the "R" case needs
            // this window's ActualHeight, which is known only after layout.
            SetLocation();
        }

        /// <summary>
        /// 设置位置
        /// </summary>
        private void SetLocation()
        {
            Point point;
            double width;
            double height;

            if (this.input != null)
            {
                point = this.input.PointToScreen(new Point(0, 0));
                width = this.input.ActualWidth;
                height = this.input.ActualHeight;
            }
            else
            {
                point = this.combo.PointToScreen(new Point(0, 0));
                width = this.combo.ActualWidth;
                height = this.combo.ActualHeight;
            }

            Point relative;

            // Take a target whose top-left is at screen (100, 200), sized 150 x 30, and a keypad
            // 300 high. "R" gives (250, -70), beside the target with bottom edges aligned.
            // Anything else gives (100, 230), directly below with left edges aligned.
            if (this.position == "R")
            {
                relative = new Point(point.X + width, point.Y - this.ActualHeight + height);
            }
            else
            {
                relative = new Point(point.X, point.Y + height);

            }
            this.Left = relative.X;
            this.Top = relative.Y;
            Point real = this.PointToScreen(relative);
        }

        #endregion
        #endregion

    }


}
