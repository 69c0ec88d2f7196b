/*
 * Deep-copies object graphs, either member by member through reflection or by a binary
 * serialization round trip. The reflection path keeps a per-thread table from each source object
 * to its copy. The outermost call creates this table and clears it when it ends, so within one
 * call shared references and cycles map to a single copy.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

public static class ObjectCopierExtensions
{
    /// <summary>
    /// ThreadStatic gives each thread its own table, so clones running on different threads do not
    /// share entries.
    /// </summary>
    [ThreadStatic]
    private static ConditionalWeakTable<object, object> _clonedObjects;
    public static T DeepCloneWithOutSerialize<T>(this object obj)
    {
        if (obj == null) return default(T);
        // The outermost call finds no table, creates one and re-enters itself to do the work. It
        // drops the table in finally even if copying throws. Nested calls see the table and go
        // straight to copying.
        if (_clonedObjects == null)
        {
            _clonedObjects = new ConditionalWeakTable<object, object>();
            try { return DeepCloneWithOutSerialize<T>(obj); }
            finally { _clonedObjects = null; }
        }
        object retval;
        Type objType = obj.GetType();
        // A value type is returned as the same boxed value, without walking its fields.
        if (objType.IsValueType)
        {
            retval = obj;
        }
        else
        {
            object existing;
            // An object already seen returns its existing copy. So an object reached twice, or a
            // cycle such as a.Next = b and b.Next = a, gives one copy instead of endless
            // recursion.
            if (_clonedObjects.TryGetValue(obj, out existing)) return (T)existing;
            // The runtime type needs a parameterless constructor. The copy is registered before
            // its members are filled, so recursive references back to it find it.
            retval = Activator.CreateInstance(objType);
            _clonedObjects.Add(obj, retval);

            // Public and non-public instance fields are listed, including the backing fields of
            // auto-properties. Such a property is therefore copied once through its field and
            // again through its public setter.
            var ms = obj.GetType().GetMembers(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (var m in ms)
            {
                if (m.MemberType == MemberTypes.Field)
                {
                    FieldInfo f = (FieldInfo)m;
                    object field = f.GetValue(obj);
                    // A member that implements ICloneable uses its own Clone, whose depth is up to
                    // that type; all other members recurse.
                    if (field is ICloneable)
                    {
                        f.SetValue(retval, (field as ICloneable).Clone());
                    }
                    else
                    {
                        f.SetValue(retval, DeepCloneWithOutSerialize<object>(field));
                    }
                }
                else if (m.MemberType == MemberTypes.Property)
                {
                    PropertyInfo p = (PropertyInfo)m;
                    MethodInfo setter = p.GetSetMethod(false);
                    if (setter != null && p.GetIndexParameters().Length == 0)
                    {
                        object field = p.GetValue(obj, null);
                        if (field is ICloneable)
                        {
                            p.SetValue(retval, (field as ICloneable).Clone(), null);
                        }
                        else
                        {
                            p.SetValue(retval, DeepCloneWithOutSerialize<object>(field), null);
                        }
                    }
                }
            }
        }

        return (T)retval;
    }

    public static T DeepClone<T>(this T source)//使用序列化试深度拷贝
    {
        // The IsSerializable check uses the static type T and runs before the null check, so a
        // null of a non-serializable T still throws.
        if (!typeof(T).IsSerializable)
        {
            throw new ArgumentException(B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(32247355 ^ 32297813), B6YFPfRtS1hAsCAfxAkk.XSaEpiRtULsnce8VTKTU.hheRtKlwyHj(1423232281 ^ -1788620334 ^ -1044922011));
        }
        if (ReferenceEquals(source, null)) return default(T);

        var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            
        using (System.IO.Stream stream = new System.IO.MemoryStream())
        {
            formatter.Serialize(stream, source);
            // The stream is rewound to position 0 after writing so that Deserialize reads from the
            // start.
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            return (T)formatter.Deserialize(stream);
        }
    }

}
