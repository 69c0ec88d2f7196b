using System.Reflection;

namespace ZalroDex.Utils
{
    /// <summary>
    /// 按名称调用方法
    /// </summary>
    public static class Reflection
    {
        /// <summary>
        /// Calls the parameterless method of obj named methodName (a trailing "()" is ignored).
        /// </summary>
        public static object InvokeMethodByName(object obj, string methodName)
        {
            MethodInfo method = obj.GetType().GetMethod(methodName.Replace("()", ""),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.IgnoreCase, null, new System.Type[0], null);
            return method == null ? null : method.Invoke(obj, null);
        }
    }
}
