/*
 * Declares memberBatchAddInfo, a serializable settings holder derived from NewClass with eight
 * properties. Each setter stores the value and calls NotifyPropertyChanged with the property's
 * name.
 */
using System;

namespace ZalroDex.Entity
{
    /// <summary>
    /// There is no explicit constructor, so instances start from the field initializers below and
    /// are filled by setting properties one by one.
    /// </summary>
    [Serializable]
    public class memberBatchAddInfo : NewClass
    {
        private Int32 _TypeID = 0;
        public virtual Int32 TypeID
        {
            get { return _TypeID; }
            set
            {
                _TypeID = value;
                NotifyPropertyChanged("TypeID");
            }
        }

        private Int32 _CardStatus = 0;
        public virtual Int32 CardStatus
        {
            get { return _CardStatus; }
            set
            {
                _CardStatus = value;
                NotifyPropertyChanged("CardStatus");
            }
        }

        private String _Prefix = String.Empty;
        public virtual String Prefix
        {
            get { return _Prefix; }
            set
            {
                _Prefix = value;
                NotifyPropertyChanged("Prefix");
            }
        }

        /// <summary>
        /// Length is the only property that starts nonzero, at 4. Its setter accepts any value,
        /// including zero or negatives, without a check.
        /// </summary>
        private Int32 _Length = 4;
        public virtual Int32 Length
        {
            get { return _Length; }
            set
            {
                _Length = value;
                NotifyPropertyChanged("Length");
            }
        }

        /// <summary>
        /// Start and End are stored independently, and nothing in this class keeps Start less than
        /// or equal to End.
        /// </summary>
        private Int32 _Start = 0;
        public virtual Int32 Start
        {
            get { return _Start; }
            set
            {
                _Start = value;
                NotifyPropertyChanged("Start");
            }
        }

        private Int32 _End = 0;
        public virtual Int32 End
        {
            get { return _End; }
            set
            {
                _End = value;
                NotifyPropertyChanged("End");
            }
        }

        private String _FilterString = String.Empty;
        public virtual String FilterString
        {
            get { return _FilterString; }
            set
            {
                _FilterString = value;
                NotifyPropertyChanged("FilterString");
            }
        }

        /// <summary>
        /// Num starts at 0 like Start and End and is set only from outside this class.
        /// </summary>
        private Int32 _Num = 0;
        public virtual Int32 Num
        {
            get { return _Num; }
            set
            {
                _Num = value;
                NotifyPropertyChanged("Num");
            }
        }

    }
}
