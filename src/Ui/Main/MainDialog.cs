/*
 * Base class for small dialogs built in code: a vertical Body panel for content above a
 * right-aligned row of Buttons. Its helpers add text, labelled boxes, lists and buttons. Each
 * button decides closing through a Func<bool>: null cancels, true closes with DialogResult true,
 * and false keeps the window open.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using ZalroDex.Controls;

namespace ZalroDex.Ui.Main
{
    /// <summary>
    /// 收银界面打开的小对话框的共同外观：标题、内容区、确定/取消
    /// </summary>
    public class MainDialog : NewWindow
    {
        /// <summary>
        /// Helpers add to Body in call order, so subclasses lay out content by the order of their
        /// calls.
        /// </summary>
        protected readonly StackPanel Body = new StackPanel { Margin = new Thickness(10) };
        protected readonly StackPanel Buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };

        protected MainDialog(string title)
        {
            Title = title;
            Width = 480;
            // Width is fixed at 480 while the height grows with the content.
            SizeToContent = SizeToContent.Height;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            DockPanel dock = new DockPanel();
            // Buttons is added first and docked to the bottom. Body, added last, fills the
            // remaining space because a DockPanel's last child fills by default.
            DockPanel.SetDock(Buttons, Dock.Bottom);
            dock.Children.Add(Buttons);
            dock.Children.Add(Body);
            Content = dock;
        }

        /// <summary>
        /// 按钮；ok 返回 true 时关闭窗口，DialogResult 为 true
        /// </summary>
        protected Button AddButton(string text, Func<bool> ok)
        {
            Button button = new Button { Content = text, MinWidth = 90, MinHeight = 36, Margin = new Thickness(5) };
            // Setting DialogResult closes the window, which works only when the window was shown
            // with ShowDialog.
            button.Click += (s, e) =>
            {
                if (ok == null)
                {
                    DialogResult = false;
                }
                else if (ok())
                {
                    DialogResult = true;
                }
            };
            Buttons.Children.Add(button);
            return button;
        }

        protected void AddOkCancel(Func<bool> ok)
        {
            // IsDefault makes Enter press OK, and IsCancel on the next button makes Escape press
            // Cancel.
            AddButton("确定", ok).IsDefault = true;
            AddButton("取消", null).IsCancel = true;
        }

        protected ListBox AddList(IEnumerable items, string displayMember, SelectionMode mode = SelectionMode.Single)
        {
            ListBox list = new ListBox { ItemsSource = items, DisplayMemberPath = displayMember, SelectionMode = mode, Height = 300 };
            Body.Children.Add(list);
            return list;
        }

        protected TextBlock AddText(string text)
        {
            TextBlock block = new TextBlock { Text = text, Margin = new Thickness(0, 5, 0, 5), TextWrapping = TextWrapping.Wrap };
            Body.Children.Add(block);
            return block;
        }

        protected TextBox AddBox(string label, string text = "")
        {
            // The label goes above the box as its own TextBlock.
            AddText(label);
            TextBox box = new TextBox { Text = text, MinHeight = 30 };
            Body.Children.Add(box);
            return box;
        }
    }
}
