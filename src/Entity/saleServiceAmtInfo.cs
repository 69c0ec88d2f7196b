/*
 * Holds a time-based service charge for a table: start and end times, total minutes and the
 * overall amount, split into base, exceed, add and night portions, each with its own minutes and
 * amount. Every setter stores its value and calls NotifyPropertyChanged, inherited from NewClass.
 * Nothing here computes one field from another, so totals and splits stay consistent only if
 * callers set them together.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ZalroDex.Service;

namespace ZalroDex.Entity
{
    [Serializable]
    public class saleServiceAmtInfo : NewClass
    {
        public virtual long id { get { return _id; } set { _id = value; NotifyPropertyChanged("id"); } }
        private long _id = 0;
        public virtual long spid { get { return _spid; } set { _spid = value; NotifyPropertyChanged("spid"); } }
        private long _spid = 0;
        public virtual long sid { get { return _sid; } set { _sid = value; NotifyPropertyChanged("sid"); } }
        private long _sid = 0;
        public virtual long masterid { get { return _masterid; } set { _masterid = value; NotifyPropertyChanged("masterid"); } }
        private long _masterid = 0;
        /// <summary>
        /// tableid is nullable but starts at 0, so it is null only when a caller sets null
        /// explicitly.
        /// </summary>
        public virtual int? tableid { get { return _tableid; } set { _tableid = value; NotifyPropertyChanged("tableid"); } }
        private int? _tableid = 0;
        public virtual DateTime starttime { get { return _starttime; } set { _starttime = value; NotifyPropertyChanged("starttime"); } }
        /// <summary>
        /// starttime and endtime have no initializer, so they begin as DateTime.MinValue until
        /// assigned.
        /// </summary>
        private DateTime _starttime ;
        public virtual DateTime endtime { get { return _endtime; } set { _endtime = value; NotifyPropertyChanged("endtime"); } }
        private DateTime _endtime ;
        public virtual int totalminutes { get { return _totalminutes; } set { _totalminutes = value; NotifyPropertyChanged("totalminutes"); } }
        private int _totalminutes = 0;
        public virtual decimal serviceamt { get { return _serviceamt; } set { _serviceamt = value; NotifyPropertyChanged("serviceamt"); } }
        /// <summary>
        /// new decimal() is zero, like the int fields' 0, so every minutes and amount pair starts
        /// empty.
        /// </summary>
        private decimal _serviceamt = new decimal();
        public virtual int baseminutes { get { return _baseminutes; } set { _baseminutes = value; NotifyPropertyChanged("baseminutes"); } }
        private int _baseminutes = 0;
        public virtual decimal baseamt { get { return _baseamt; } set { _baseamt = value; NotifyPropertyChanged("baseamt"); } }
        private decimal _baseamt = new decimal();
        public virtual int exceedminutes { get { return _exceedminutes; } set { _exceedminutes = value; NotifyPropertyChanged("exceedminutes"); } }
        private int _exceedminutes = 0;
        public virtual decimal exceedamt { get { return _exceedamt; } set { _exceedamt = value; NotifyPropertyChanged("exceedamt"); } }
        private decimal _exceedamt = new decimal();
        public virtual int addminutes { get { return _addminutes; } set { _addminutes = value; NotifyPropertyChanged("addminutes"); } }
        private int _addminutes = 0;
        public virtual decimal addamt { get { return _addamt; } set { _addamt = value; NotifyPropertyChanged("addamt"); } }
        private decimal _addamt = new decimal();
        public virtual int nightminutes { get { return _nightminutes; } set { _nightminutes = value; NotifyPropertyChanged("nightminutes"); } }
        private int _nightminutes = 0;
        public virtual decimal nightamt { get { return _nightamt; } set { _nightamt = value; NotifyPropertyChanged("nightamt"); } }
        private decimal _nightamt = new decimal();

        public saleServiceAmtInfo()
		{
		}
        
    }
}
