/*
 * The WPF dialog window behind CMessageBox. Its public properties hold the title, text, image path
 * and per-button visibility that the caller sets before ShowDialog, with DataContext pointing at
 * the window itself. Click handlers for OK, Yes, No, Cancel and the close button store a
 * CMessageBoxResult in the public Result field and then close, and CMessageBox reads that field
 * after ShowDialog returns. Escape closes without touching Result, so it stays at the
 * constructor's None. The ButtonStyle setters switch each button between two stored styles, and
 * closing the window clears the Effect of every application window.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace ZalroDex.Controls
{
    /// <summary>
    /// 公共消息框;
    /// 仅利用消息框标题不能拖动位置，因为title的背景是透明的
    /// 添加<Grid Width="Auto" Height="Auto"   MouseLeftButtonDown="Grid_MouseLeftButtonDown">可以拖动消息框
    /// </summary>
    public partial class CMessageBoxWindow : Window
    {
        /// <summary>
        /// The style setters assign this to whichever button is marked NormalButtonStyle;
        /// notNormalButtonStyle below goes to the others.
        /// </summary>
        private Style normalButtonStyle;

        private Style notNormalButtonStyle;

        /// <summary>
        /// 消息框标题
        /// </summary>
        public string MessageBoxTitle { get; set; }

        /// <summary>
        /// 消息框显示内容
        /// </summary>
        public string MessageBoxText { get; set; }

        /// <summary>
        /// 消息框图片，依赖于消息框的图片类型,默认为"";
        /// </summary>
        public string ImagePath { get; set; }

        /// <summary>
        /// 按下，最终流程处理类继承该类，从而获取该状态
        /// </summary>
        public CMessageBoxResult Result;

        /// <summary>
        /// 确定消息框是否显示OK按钮的属性
        /// </summary>
        public Visibility OKButtonVisibility { get; set; }

        /// <summary>
        /// 确定消息框是否显示Cancel按钮的属性
        /// </summary>
        public Visibility CancelButtonVisibility { get; set; }

        /// <summary>
        /// 确定消息框是否显示Yes按钮的属性
        /// </summary>
        public Visibility YesButtonVisibility { get; set; }

        /// <summary>
        /// 确定消息框是否显示No按钮的属性
        /// </summary>
        public Visibility NoButtonVisibility { get; set; }

        /// <summary>
        /// 确定OK按钮是普通的按钮（默认的按钮样式）还是非Normal按钮（自定义按钮样式）
        /// </summary>
        public ButtonStyle OKButtonStyle
        {
            // Write-only. Any value other than NormalButtonStyle or NotNormalButtonStyle leaves
            // OKButton.Style unchanged, and the Cancel, Yes and No setters below follow the same
            // rule for their own buttons.
            set
            {
                if (value == ButtonStyle.NormalButtonStyle)
                {
                    OKButton.Style = normalButtonStyle;
                }
                else if (value == ButtonStyle.NotNormalButtonStyle)
                {
                    OKButton.Style = notNormalButtonStyle;
                }
            }
        }

        /// <summary>
        /// 确定Cancel按钮是普通的按钮（默认的按钮样式）还是非Normal按钮（自定义按钮样式）
        /// </summary>
        public ButtonStyle CancelButtonStyle
        {
            set
            {
                if (value == ButtonStyle.NormalButtonStyle)
                {
                    CancelButton.Style = normalButtonStyle;
                }
                else if (value == ButtonStyle.NotNormalButtonStyle)
                {
                    CancelButton.Style = notNormalButtonStyle;
                }
            }
        }

        /// <summary>
        /// 确定Yes按钮是普通的按钮（默认的按钮样式）还是非Normal按钮（自定义按钮样式）
        /// </summary>
        public ButtonStyle YesButtonStyle
        {
            set
            {
                if (value == ButtonStyle.NormalButtonStyle)
                {
                    YesButton.Style = normalButtonStyle;
                }
                else if (value == ButtonStyle.NotNormalButtonStyle)
                {
                    YesButton.Style = notNormalButtonStyle;
                }
            }
        }

        /// <summary>
        /// 确定No按钮是普通的按钮（默认的按钮样式）还是非Normal按钮（自定义按钮样式）
        /// </summary>
        public ButtonStyle NoButtonStyle
        {
            set
            {
                if (value == ButtonStyle.NormalButtonStyle)
                {
                    NoButton.Style = normalButtonStyle;
                }
                else if (value == ButtonStyle.NotNormalButtonStyle)
                {
                    NoButton.Style = notNormalButtonStyle;
                }
            }
        }


        /// <summary>
        /// 公共消息框构造函数，初始化各属性
        /// </summary>
        public CMessageBoxWindow()
        {
            // InitializeComponent must run first because it creates the named controls.
            // DataContext = this then makes the window itself the binding source for its content.
            InitializeComponent();

            this.DataContext = this;
            MessageBoxTitle = "提示";
            // All four buttons start Collapsed, and the Show overloads make the needed ones
            // Visible.
            OKButtonVisibility = Visibility.Collapsed;
            CancelButtonVisibility = Visibility.Collapsed;
            YesButtonVisibility = Visibility.Collapsed;
            NoButtonVisibility = Visibility.Collapsed;
            // Show returns None if the window closes without a result-setting button, for example
            // through Escape.
            Result = CMessageBoxResult.None;
        }

        /// <summary>
        /// 公共消息框构造函数，初始化各属性
        /// </summary>
        public CMessageBoxWindow(string Isuse)
        {
            InitializeComponent();

            this.DataContext = this;
            // This fixed title differs from the parameterless constructor's and is kept, because
            // the matching Show overload sets no caption.
            MessageBoxTitle = "公寓文件服务使用说明";
            OKButtonVisibility = Visibility.Collapsed;
            CancelButtonVisibility = Visibility.Collapsed;
            YesButtonVisibility = Visibility.Collapsed;
            NoButtonVisibility = Visibility.Collapsed;
            // This is the default width of the BtSP panel for this constructor. VersionUpdate
            // raises it to 550 to fit the OK button widened to 148.
            BtSP.Width = 490;
            // Only "VersionUpdate" is recognised; any other Isuse, including null, matches no
            // case.
            switch (Isuse)
            {
                case "VersionUpdate":
                    { 
                        OKButton.Content = "暂不升级"; 
                        OKButton.Width = 148;
                        BtSP.Width = 550;
                        break;
                    }
            }
       
            Result = CMessageBoxResult.None;
        }

        /// <summary>
        /// 鼠标移动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Runs only from a left-button-down handler, which meets DragMove's requirement that
            // the left mouse button be pressed.
            this.DragMove();
        }

        /// <summary>
        /// 按下OK按钮，关闭消息框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            Result = CMessageBoxResult.OK;
            this.Close();
        }

        /// <summary>
        /// 按下Yes按钮，关闭消息框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            Result = CMessageBoxResult.Yes;
            this.Close();
        }

        /// <summary>
        /// 按下No按钮，关闭消息框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            Result = CMessageBoxResult.No;
            this.Close();
        }

        /// <summary>
        /// 按下Cancel按钮，关闭消息框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Result = CMessageBoxResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// 按下关闭按钮，关闭消息框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Closing through this button reports None, the same result as Escape.
            Result = CMessageBoxResult.None;
            this.Close();
        }

        /// <summary>
        /// 缩小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShortenButton_Click(object sender, RoutedEventArgs e)
        {
            // Minimizing does not close the window, so ShowDialog and the waiting Show call keep
            // blocking.
            this.WindowState = WindowState.Minimized;
         
        }


        /// <summary>
        /// 捕获Escape按键事件方法
        /// </summary>
        private void CatchMessageBoxEscapeEscapeKeyEvent(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Result is not set here, so it stays None unless a button handler has already
                // run.
                this.Close();
            }
        }

        private void CMessageBoxWindow_Loaded_1(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 关闭窗体时发生
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CMessageBoxWindow_Closed(object sender, EventArgs e)
        {
            // Clears Effect on every window the application holds, not only an owner window. Any
            // visual effect set on other windows while the box was open is removed when it closes.
            for (int i = 0; i < System.Windows.Application.Current.Windows.Count; i++)
            {
                System.Windows.Application.Current.Windows[i].Effect = null;
            }
        }

        
    }
}
