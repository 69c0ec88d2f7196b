/*
 * A pop-up full keyboard window that edits the text of one TextBox or ComboBox, keeping an integer
 * mode that cycles among 1, 2 and 3. The constructor stores the target. The Loaded handler makes
 * the window its own DataContext, resets mode to 1 and places the window beside, above or below
 * the target. btn_Click dispatches each key by its x:Name, either editing the target's text,
 * changing mode or closing the window. mode is published through a change-notifying property and
 * takes the same values 1 to 3 that BtnKeyBoardConverter selects on. The window closes when it
 * loses activation, and OK and keySharp close it through that same handler.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace ZalroDex.Controls
{
    /// <summary>
    /// PCKeyBoard.xaml 的交互逻辑
    /// </summary>
    public partial class PCKeyBoard : NewWindow
    {
        #region 控件属性
        /// <summary>
        /// The TextBox being edited. When it is non-null, btn_Click and SetLocation use it and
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
        /// Keyboard state, set to 1 on load. keylet turns 1 into 2 and any other value back into 1.
        /// While mode is 2 or 3, digit keys only flip it between those two values.
        /// </summary>
        public virtual int mode
        {
            set
            {
                _Mode = value;
                NotifyPropertyChanged("mode");
            }
            get { return _Mode; }
        }
        int _Mode;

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
        /// Placement relative to the target, read by SetLocation: "R" to the right, "MID" above,
        /// and anything else below.
        /// </summary>
        public string position = "B";

        /// <summary>
        /// Only a TextBox or ComboBox is stored; any other control leaves both input and combo
        /// null. A null position keeps the default "B".
        /// </summary>
        public PCKeyBoard(Control input, string position = "B")
        {
            if (position != null)
            {
                this.position = position;

            }
            this.InitializeComponent();
            this.Deactivated += new EventHandler(PCKeyBoard_Deactivated);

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
        /// Both arguments are ignored, which lets keyOk and keySharp call this directly with nulls.
        /// </summary>
        private void PCKeyBoard_Deactivated(object a, EventArgs c)
        {
            this.Close();
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // A left-button press that reaches the window itself starts dragging it.
            this.DragMove();
        }
        public decimal cnum;



        #region 键盘事件

        #region
        /// <summary>
        /// Takes the clicked Button from OriginalSource and ignores any other source. The TextBox
        /// branch runs whenever input is set; otherwise an equivalent switch edits combo's Text.
        /// </summary>
        private void btn_Click(object a, RoutedEventArgs c)
        {
            Button objkey = c.OriginalSource as Button;
            if (input != null)
            {
                if (objkey != null)
                {
                    string key = objkey.Name;
                    string contant = objkey.Content.ToString();

                    #region 获取光标位置
                    int currLocation = 0;
                    if (input != null)
                    {
                        currLocation = input.SelectionStart;
                    }
                    #endregion

                    // Keys are matched by exact, case-sensitive x:Name. Here backspace is
                    // "keybackspace" and clear is "keyblank", and any name not listed falls to
                    // default and types its caption.
                    switch (key)
                    {
                        case "keybackspace":
                            {
                                // Removes the last character of the text, not the one at the
                                // caret: "abc" becomes "ab", a single character becomes empty, and
                                // empty text is unchanged.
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
                                break;
                            }
                        case "keyblank":
                            {
                                input.Clear();
                                break;
                            }
                        case "keyOk":
                            {
                                // Sends a Return key press aimed at the TextBox before closing.
                                // keySharp closes without sending one.
                                System.Windows.Input.Test.SendKeys.Send(this.input, Key.Return, ModifierKeys.None);
                                PCKeyBoard_Deactivated(null, null);
                                break;
                            }
                        case "keySharp":
                            {
                                PCKeyBoard_Deactivated(null, null);
                                break;
                            }
                        case "keyenter":
                            {
                                // Appends a CR LF pair to the end of the text directly instead of
                                // sending a key press.
                                input.Text += "\r\n";
                                break;
                            }
                        case "keylet":
                            {
                                // From 3 this also returns to 1, because only 1 maps to 2.
                                if (mode == 1)
                                {
                                    mode = 2;
                                }
                                else
                                {
                                    mode = 1;
                                }
                                break;
                            }

                        case "key0":
                        case "key1":
                        case "key2":
                        case "key3":
                        case "key4":
                        case "key5":
                        case "key6":
                        case "key7":
                        case "key8":
                        case "key9":
                            {
                                // In mode 1 a digit types its caption; in modes 2 and 3 it types
                                // nothing and only flips the mode. Starting at 1, keylet gives 2,
                                // key5 gives 3, key5 again gives 2, and keylet then gives 1.
                                if (mode == 2)
                                {
                                    mode = 3;
                                }
                                else if (mode == 3)
                                {
                                    mode = 2;
                                }
                                else
                                {
                                    input.Text += contant;
                                }
                                break;
                            }

                        default:
                            {
                                // Letters and any other unlisted keys append their Content to the
                                // end of the text.
                                input.Text += contant;
                                break;
                            }
                    }
                }
            }
            else
            {
                // Same dispatch as the TextBox branch, applied to the ComboBox's Text.
                if (objkey != null)
                {
                    string key = objkey.Name;
                    string contant = objkey.Content.ToString();
                    switch (key)
                    {
                        case "keybackspace":
                            {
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
                                break;
                            }
                        case "keyblank":
                            {
                                // The ComboBox is cleared by assigning an empty Text.
                                combo.Text = "";
                                break;
                            }
                        case "keyOk":
                            {
                                // Sends the Return key press to the ComboBox before closing.
                                System.Windows.Input.Test.SendKeys.Send(this.combo, Key.Return, ModifierKeys.None);
                                PCKeyBoard_Deactivated(null, null);
                                break;
                            }
                        case "keySharp":
                            {
                                PCKeyBoard_Deactivated(null, null);
                                break;
                            }
                        case "keyenter":
                            {
                                combo.Text += "\r\n";
                                break;
                            }
                        case "keylet":
                            {
                                if (mode == 1)
                                {
                                    mode = 2;
                                }
                                else
                                {
                                    mode = 1;
                                }
                                break;
                            }

                        case "key0":
                        case "key1":
                        case "key2":
                        case "key3":
                        case "key4":
                        case "key5":
                        case "key6":
                        case "key7":
                        case "key8":
                        case "key9":
                            {
                                if (mode == 2)
                                {
                                    mode = 3;
                                }
                                else if (mode == 3)
                                {
                                    mode = 2;
                                }
                                else
                                {
                                    combo.Text += contant;
                                }
                                break;
                            }

                        default:
                            {
                                combo.Text += contant;
                                break;
                            }
                    }
                }
            }
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = this;
            // Until this runs, mode holds 0. In that state digit keys type their caption, and
            // BtnKeyBoardConverter returns an empty string.
            mode = 1;
            // Placed after layout, since the "R" and "MID" cases need this window's ActualHeight.
            SetLocation();
        }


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

            // Take a target at screen (100, 200), sized 150 x 30, and a keyboard 300 high. "R"
            // gives (250, -70), beside the target with bottom edges aligned. "MID" gives (95,
            // -110), 10 above the target and shifted 5 left. Anything else gives (100, 230),
            // directly below it.
            if (this.position == "R")
            {
                relative = new Point(point.X + width, point.Y - this.ActualHeight + height);
            }
            else if (this.position == "MID")
            {
                relative = new Point(point.X - 5, point.Y - this.ActualHeight-10);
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
