/*
 * Base entity class that gives subclasses property-change notification through
 * INotifyPropertyChanged, plus a reflection-based copy of same-named public property values from
 * one object to another.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace ZalroDex.Entity
{
    [Serializable]
    public class NewClass : INotifyPropertyChanged
    {
        public NewClass() { }
        /// <summary>
        /// The event's backing field is left out of serialization, so subscribers are never carried
        /// along when a [Serializable] entity is serialized.
        /// </summary>
        [field: NonSerializedAttribute()]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached; otherwise passes the given name to every
        /// subscriber unchanged.
        /// </summary>
        protected void NotifyPropertyChanged(string info)
        { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info)); }
        /// <summary>
        /// 属性拷贝
        /// </summary>
        /// <param name="target">属性接收值，左值</param>
        /// <param name="source">取值参照，右值</param>
        public void CopyModel(object target, object source)
        {
            //获取model1 的类型
            Type type1 = target.GetType();
            Type type2 = source.GetType();
            // Properties are matched by name only, and the match is looked up on the target's
            // type; the instance it is called on is not used, and a null target or source throws
            // on GetType.
            foreach (PropertyInfo t2 in type2.GetProperties())
            {
                PropertyInfo pro1 = type1.GetProperty(t2.Name);
                if (pro1 != null)//判断model2中属性在model1中是否存在
                {
                    // Any failure, such as a read-only target property, a mismatched type or an
                    // indexer, is swallowed so the remaining properties are still copied.
                    try
                    {
                        pro1.SetValue(target, t2.GetValue(source, null), null);
                    }
                    catch
                    {
                    }

                }

            }

        }

    }
}
