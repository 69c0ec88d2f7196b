/*
 * Attached properties for WPF text boxes. AutoSelectAll, when set to true, focuses the box and
 * moves the caret to the end of its text. SelectAllWhenGotFocus selects the whole text when the
 * box gains focus. To keep a mouse click from replacing that selection with a caret, it swallows
 * the click that gives focus. The handlers take effect only on TextBox, so other TextBoxBase types
 * are ignored.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

namespace ZalroDex.Utils
{
    public class TextBoxHelper
    {

        public static readonly DependencyProperty AutoSelectAllProperty =
            DependencyProperty.RegisterAttached("AutoSelectAll", typeof(bool), typeof(TextBoxHelper),
            new FrameworkPropertyMetadata(false, AutoSelectAllChangedCallback));

        public static bool GetAutoSelectAll(TextBoxBase d)
        {
            return (bool)d.GetValue(AutoSelectAllProperty);
        }

        public static void SetAutoSelectAll(TextBoxBase d, bool value)
        {
            d.SetValue(AutoSelectAllProperty, value);
        }

        private static void AutoSelectAllChangedCallback(DependencyObject dpo, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                // Runs only when the value changes to true, so setting false does nothing, and
                // setting true again has no effect unless the value was false in between.
                TextBox txt = dpo as TextBox;
                if (txt != null)
                {
                    txt.Focus();
                    txt.SelectionStart = txt.Text.Length;
                }
            }
        }


        public static readonly DependencyProperty SelectAllWhenGotFocusProperty =
            DependencyProperty.RegisterAttached("SelectAllWhenGotFocus", typeof(bool), typeof(TextBoxHelper),
            new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnSelectAllWhenGotFocusChanged)));

        public static bool GetSelectAllWhenGotFocus(TextBoxBase d)
        {
            return (bool)d.GetValue(SelectAllWhenGotFocusProperty);
        }

        public static void SetSelectAllWhenGotFocus(TextBoxBase d, bool value)
        {
            d.SetValue(SelectAllWhenGotFocusProperty, value);
        }

        static void OnSelectAllWhenGotFocusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TextBoxBase)
            {
                TextBox txt = d as TextBox;
                if (txt != null)
                {
                    bool isEnabled = (bool)e.NewValue;
                    if (isEnabled)
                    {
                        // WPF calls this only when the value actually changes, so repeating the
                        // same setting does not add duplicate handlers.
                        txt.PreviewMouseDown += Txt_PreviewMouseDown;
                        txt.GotFocus += Txt_GotFocus;
                        txt.LostFocus += Txt_LostFocus;
                    }
                    else
                    {
                        txt.PreviewMouseDown -= Txt_PreviewMouseDown;
                        txt.GotFocus -= Txt_GotFocus;
                        txt.LostFocus -= Txt_LostFocus;
                    }
                }
            }
        }

        /// <summary>
        /// The text is selected on focus, and the mouse hook is removed so that later clicks inside
        /// a focused box place the caret normally.
        /// </summary>
        static void Txt_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBoxBase)
            {
                TextBox txt = sender as TextBox;
                if (txt != null)
                {
                    txt.SelectAll();
                    txt.PreviewMouseDown -= Txt_PreviewMouseDown;
                }
            }
        }

        static void Txt_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is TextBoxBase)
            {
                TextBox txt = sender as TextBox;
                if (txt != null)
                {
                    txt.Focus();
                    // Marking the click handled stops the TextBox from handling it, so the focus
                    // change, and with it the SelectAll, is not overridden by caret placement at
                    // the click point.
                    e.Handled = true;
                }
            }
        }

        static void Txt_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender is TextBoxBase)
            {
                TextBox txt = sender as TextBox;
                if (txt != null)
                {
                    // Re-arms the click interception so the next click that focuses the box
                    // selects all again.
                    txt.PreviewMouseDown += Txt_PreviewMouseDown;
                }
            }
        }
    }
}
