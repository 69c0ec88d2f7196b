using System;
using System.Reflection;

namespace System.Windows.Input.Test
{
    internal static class ReflectionExtensions
    {
        /// <summary>
        /// Reads the value of an instance field, searching the type and its base types.
        /// </summary>
        /// <param name="instance">The object to read from.</param>
        /// <param name="fieldName">The field name.</param>
        public static object GetFieldValue(this object instance, string fieldName)
        {
            Type type = instance.GetType();
            FieldInfo field = null;
            // Walk up the base types because GetField with NonPublic does not return private
            // fields declared on a base class.
            for (; type != null; type = type.BaseType)
            {
                field = type.GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null)
                {
                    break;
                }
            }
            // A field missing from the whole type chain throws rather than returning null.
            if (field == null)
            {
                throw new FieldAccessException("Field " + fieldName + " was not found on type " + instance.GetType().ToString());
            }
            object value = field.GetValue(instance);
            return value;
        }
    }
}
