/*
 * A WPF Button with two extra dependency properties, Tag1 and Tag2, each holding any object, so
 * XAML can set or bind two more values on a button besides the built-in Tag.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace ZalroDex.Controls
{
    public class NewButton : Button
    {
        /// <summary>
        /// 绑定第一个属性，自定义使用
        /// </summary>
        public static readonly DependencyProperty Tag1Property = DependencyProperty.Register(
            "Tag1", typeof(object), typeof(NewButton));
        /// <summary>
        /// 绑定第一个属性，自定义使用
        /// </summary>
        [Description("是否默认选中，不设置为默认不选中")]
        [Category("输入设置")]
        [DefaultValue((string)null)]
        public object Tag1
        {
            // The value is read through the registered dependency property, so bound or styled
            // values are returned. No default metadata is registered, so an unset value reads as
            // null.
            get { return (object)GetValue(Tag1Property); }
            set { SetValue(Tag1Property, value); }
        }
        /// <summary>
        /// 绑定第二个属性，自定义使用
        /// </summary>
        public static readonly DependencyProperty Tag2Property = DependencyProperty.Register(
            "Tag2", typeof(object), typeof(NewButton));
        /// <summary>
        /// 绑定第二个属性，自定义使用
        /// </summary>
        [Description("是否默认选中，不设置为默认不选中")]
        [Category("输入设置")]
        [DefaultValue((string)null)]
        public object Tag2
        {
            // Works like Tag1 but is backed by its own registration, so the two values are stored
            // separately.
            get { return (object)GetValue(Tag2Property); }
            set { SetValue(Tag2Property, value); }
        }
    }
}
