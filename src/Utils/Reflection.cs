using System;
using System.Linq;
using System.Reflection;

namespace ZalroDex.Utils
{
    /// <summary>
    /// 按名称调用方法
    /// </summary>
    public static class Reflection
    {
        /// <summary>
        /// Calls the method of obj named methodName (a trailing "()" is ignored) that can be called
        /// without arguments, its optional parameters taking their defaults.
        /// </summary>
        public static object InvokeMethodByName(object obj, string methodName)
        {
            string name = methodName.Replace("()", "");
            MethodInfo method = obj.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase) && m.GetParameters().All(p => p.IsOptional));
            return method == null ? null : method.Invoke(obj, method.GetParameters().Select(p => p.DefaultValue).ToArray());
        }
    }
}
