/*
 * Helpers that turn lists into observable collections for data binding.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZalroDex
{
    /// <summary>
    /// 列表转为界面绑定用的集合
    /// </summary>
    public static class WindowExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source);
        }

        /// <summary>
        /// 用列表的内容重新填充集合
        /// </summary>
        public static void ToObservableCollection<T>(this List<T> source, ObservableCollection<T> target)
        {
            // Refilling keeps the same collection instance, so controls already bound to target
            // keep showing it and see each change.
            target.Clear();
            foreach (T item in source)
            {
                target.Add(item);
            }
        }
    }
}
