/*
 * Serializable code-to-display-value pair. Both setters store the value and then call
 * NotifyPropertyChanged with the property's name.
 */
using System;

namespace ZalroDex.Entity
{
    /// <summary>
    /// 系统字典
    /// </summary>
    [Serializable()]
    public class Sys_Dictionary : NewClass
    {

        public Sys_Dictionary()
        {

        }

        private string _DicCode;
        /// <summary>
        /// Code
        /// </summary>
        public virtual string DicCode
        {
            get { return _DicCode; }
            // The string passed must match the property name exactly, or listeners keyed on that
            // name miss the change.
            set { _DicCode = value; NotifyPropertyChanged("DicCode"); }
        }

        private string _DicValue;
        /// <summary>
        /// 中文名称
        /// </summary>
        public virtual string DicValue
        {
            get { return _DicValue; }
            set { _DicValue = value; NotifyPropertyChanged("DicValue"); }
        }
    }
}
