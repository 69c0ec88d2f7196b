/*
 * Holds four integer flags, each starting at 0, in a serializable object whose setters store the
 * new value and then call NotifyPropertyChanged with the property's own name.
 */
using System;
using Dapper;

namespace ZalroDex.Entity
{
    [Serializable]
    public class RegisterDelnifo : NewClass
    {

        private int _HangDishFlag = 0;
        public virtual int HangDishFlag
        {
            get { return _HangDishFlag; }
            // NotifyPropertyChanged is called on every set, even when the new value equals the old
            // one, because the setter makes no comparison before calling it.
            set { _HangDishFlag = value; NotifyPropertyChanged("HangDishFlag"); }
        }




        private int _CallDishFlag = 0;
        public virtual int CallDishFlag
        {
            set
            {
                this._CallDishFlag = value;
                NotifyPropertyChanged("CallDishFlag");
            }
            get
            {
                return this._CallDishFlag;
            }
        }


        private int _CallPrnFlag = 0;
        public virtual int CallPrnFlag
        {
            get { return _CallPrnFlag; }
            set { _CallPrnFlag = value; NotifyPropertyChanged("CallPrnFlag"); }
        }



        private int _SqlFlag = 0;
        public virtual int SqlFlag
        {
            get { return _SqlFlag; }
            set { _SqlFlag = value; NotifyPropertyChanged("SqlFlag"); }
        }

    }
}
