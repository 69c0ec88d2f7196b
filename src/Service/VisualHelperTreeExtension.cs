using System.Collections.Generic;
using System.Windows;

namespace ZalroDex.Service
{
    /// <summary>
    /// 按名称查找界面元素
    /// </summary>
    public static class VisualHelperTreeExtension
    {
        /// <summary>
        /// The element of type T named name anywhere under parent, or null.
        /// </summary>
        public static T GetChildByName<T>(this DependencyObject parent, string name) where T : FrameworkElement
        {
            return LogicalTreeHelper.FindLogicalNode(parent, name) as T;
        }

        /// <summary>
        /// The elements of type T under parent whose Tag or type name is blueName. A match is not
        /// searched further, so panels nested in a matching panel are left as they are.
        /// </summary>
        public static List<T> GetChildsByBlueName<T>(this DependencyObject parent, string blueName) where T : FrameworkElement
        {
            List<T> children = new List<T>();
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                T element = child as T;
                if (element != null && (blueName.Equals(element.Tag) || element.GetType().Name == blueName))
                {
                    children.Add(element);
                }
                else if (child is DependencyObject)
                {
                    children.AddRange(GetChildsByBlueName<T>((DependencyObject)child, blueName));
                }
            }
            return children;
        }
    }
}
